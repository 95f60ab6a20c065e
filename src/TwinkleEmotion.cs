/*
 * Twinkle bubble with no behaviour of its own: Start and Update go straight to EmotionBase.
 */
using UnityEngine;

//-----------------------------------------------------
// 瞬きのフキダシを制御する
//-----------------------------------------------------
public class TwinkleEmotion : EmotionBase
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
