/*
 * Diaper tool. At lifetime end it makes the player play the happiness action. It replaces the base
 * callback without calling it, so the object is not destroyed on this path.
 */
using UnityEngine;

//-----------------------------------------------------
// おむつ替えのオブジェクトの制御を行うクラス(Viewと通信する)
//-----------------------------------------------------
public class DiaperTool : ToolBase
{
    /// <summary>
    /// アニメコールバック(アニメ終了時)
    /// </summary>
    protected override void OnEndAnimationCallback()
    {
        // ハピ行動をとる
        PlayerController.PlayerActionType act = PlayerController.PlayerActionType.ACT_HAPPINESS;
        MessageSender.SendWithTag<PlayerController.PlayerActionType>("Player", "PlayAction", act);
    }
}
