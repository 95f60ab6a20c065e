/*
 * Special food keyed "SPECIAL_NERO". At lifetime end it reads isSuccess_, which is true by default
 * and is changed through FoodBase.SetSeccess, to choose between happiness and the one-shot
 * complaint.
 */
using UnityEngine;

//-----------------------------------------------------
// 怪しいもの(特別な食べ物)の制御を行うクラス(Viewと通信する)
//-----------------------------------------------------
public class SpecialFood : FoodBase
{
    private SpecialFood()
    {
        identify_ = "SPECIAL_NERO";
    }
        
    /// <summary>
    /// アニメコールバック(アニメ終了時)
    /// </summary>
    protected override void OnEndAnimationCallback()
    {
        // 料理が成功していたらハピる行動をとる
        // 料理が失敗していたら怒る行動をとる
        PlayerController.PlayerActionType act = isSuccess_ ? PlayerController.PlayerActionType.ACT_HAPPINESS : PlayerController.PlayerActionType.ACT_COMPLAIN_1SHOT;
        MessageSender.SendWithTag<PlayerController.PlayerActionType>("Player", "PlayAction", act);
    }
}
