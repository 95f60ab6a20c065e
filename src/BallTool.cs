/*
 * Ball toy keyed "BALL" for the stat lookup in ToyBase. At lifetime end it makes the player play
 * the good-feel action and skips the base destroy step.
 */
using UnityEngine;

public class BallTool : ToyBase
{
    private BallTool()
    {
        identify_ = "BALL";
    }

    /// <summary>
    /// アニメコールバック(アニメ終了時)
    /// </summary>
    protected override void OnEndAnimationCallback()
    {
        // お気に入り行動をとる
        PlayerController.PlayerActionType act = PlayerController.PlayerActionType.ACT_GOOD_FEEL;
        MessageSender.SendWithTag<PlayerController.PlayerActionType>("Player", "PlayAction", act);
    }
}
