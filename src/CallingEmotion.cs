/*
 * Calling bubble that passes Start and Update straight to EmotionBase, so it behaves like any
 * one-shot object.
 */
using UnityEngine;

//-----------------------------------------------------
// 歌いに来てくれたら出現の感情のフキダシを制御する
//-----------------------------------------------------
public class CallingEmotion : EmotionBase
{
    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }
}
