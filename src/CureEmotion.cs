/*
 * Cure bubble. When its lifetime ends the player plays the happiness action. The override does not
 * call the base, so this path leaves the bubble undestroyed.
 */
using UnityEngine;

//-----------------------------------------------------
// 回復の感情のフキダシを制御する
//-----------------------------------------------------
public class CureEmotion : EmotionBase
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
