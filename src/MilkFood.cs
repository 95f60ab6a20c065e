/*
 * Milk food keyed "MILK" for the stat lookup in FoodBase. At lifetime end the player plays the
 * happiness action without isSuccess_ being read.
 */
using UnityEngine;

//-----------------------------------------------------
// ミルクの制御を行うクラス(Viewと通信する)
// なおミルクでは失敗することはありません!
//-----------------------------------------------------
public class MilkFood : FoodBase
{
    private MilkFood()
    {
        identify_ = "MILK";
    }

    /// <summary>
    /// アニメコールバック(アニメ終了時)
    /// </summary>
    protected override void OnEndAnimationCallback()
    {
        MessageSender.SendWithTag<PlayerController.PlayerActionType>("Player", "PlayAction", PlayerController.PlayerActionType.ACT_HAPPINESS);
    }
}
