/*
 * Shared base for the emotion bubbles. It adds nothing and passes Start and Update to
 * OneshotObjectBase.
 */
using UnityEngine;

//-----------------------------------------------------
// 感情のフキダシの基底クラス
//-----------------------------------------------------
public class EmotionBase : OneshotObjectBase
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
