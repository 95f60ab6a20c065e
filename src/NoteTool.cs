/*
 * Song toy keyed "SING". A direct destroy restarts the BGM before ToyBase applies the SING stat
 * changes. At lifetime end the player plays the good-feel action, and the base destroy is not
 * called.
 */
using UnityEngine;

public class NoteTool : ToyBase
{
    private NoteTool()
    {
        identify_ = "SING";
    }

    // オブジェクトが消えたときに呼ばれる
    protected override void OnEndStatusFlucCallback()
    {
        // BGMを再生する
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_BGM_CONTROLLER), "StartBgm");

        base.OnEndStatusFlucCallback();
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
