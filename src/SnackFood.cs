/*
 * Snack food keyed "SNACK" for the stat lookup in FoodBase. At lifetime end the player plays the
 * good-feel action, and the base destroy is not called from this override.
 */
using UnityEngine;

//-----------------------------------------------------
// スナック菓子の制御を行うクラス(Viewと通信する)
//-----------------------------------------------------
public class SnackFood : FoodBase
{
    private SnackFood()
    {
        identify_ = "SNACK";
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
