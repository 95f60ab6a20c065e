/*
 * Complaint bubble with no behaviour of its own: Start and Update go straight to EmotionBase.
 */
using UnityEngine;

//-----------------------------------------------------
// 文句の感情のフキダシを制御する
//-----------------------------------------------------
public class ComplainEmotion : EmotionBase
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
