/*
 * Ends the costume-get bubble. When its lifetime ends it removes the costume background, tells the
 * player either to celebrate the clear or to return to its default pose, and then lets the base
 * destroy the bubble. A direct destroy instead re-enables every main canvas button.
 */
using UnityEngine;

//-----------------------------------------------------
// コスチュームゲット時のフキダシを制御する
//-----------------------------------------------------
public class AchieveEmotion : EmotionBase
{
    protected override void OnEndStatusFlucCallback()
    {
        // ボタンを押せるようにする
        MessageSender.SendWithTag<bool>(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS), "SetAllButtonInteractive", true);
    }

    /// <summary>
    /// アニメコールバック(アニメ終了時)
    /// </summary>
    protected override void OnEndAnimationCallback()
    {
        // 背景を削除する
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_CHARACTER_BACKGROUND), "DestroyCostumeGetBackground");
        
        // ゲームクリアか
        if (SingletonMonoBehaviour<GameController>.Instance.IsGameClear ()) {
            // 喜ぶ
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "GameClearJoy");
        } else {
            // The position is reset before the default action is played.
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "ResetPosition");
            MessageSender.SendWithTag<PlayerController.PlayerActionType>(Define.GetTagName(Define.TagId.TAG_PLAYER), "PlayAction", PlayerController.PlayerActionType.ACT_DEFAULT);
        }

        // This stays last so that both player messages go out before the bubble is destroyed.
        base.OnEndAnimationCallback();
    }
}
