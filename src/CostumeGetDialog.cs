/*
 * Handles confirming a newly obtained costume. The left button moves the game to its next phase,
 * registers the costume and equips it on the player, and marks it unlocked in gallery save data if
 * it was still locked. It then plays the achieve action, drops the costume-get flag and closes the
 * menu, all by tagged messages.
 */
using UnityEngine;


/// <summary>
/// 衣装獲得ダイアログ表示クラス.
/// </summary>
public class CostumeGetDialog : ContainingServantNameDialogBase
{
	/// <summary>
	/// 本文テキストID.
	/// </summary>
	private readonly string BODY_TEXT_ID = "SYS_MENU_7-1_dialog_00";

	/// <summary>
	/// 本文テキストIDを取得する.
	/// </summary>
	/// <returns>本文テキストID</returns>
	protected override string GetBodyTextId()
	{
		return BODY_TEXT_ID;
	}

	/// <summary>
	/// 左ボタンが選ばれたときの処理.
	/// </summary>
	protected override void OnLeftButtonClick()
	{
		base.OnLeftButtonClick();

		// フェーズ更新のメッセージ送信
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetNextPhase");

		// 収集した衣装を登録のメッセージ送信
		MessageSender.SendWithTag<Define.CharaId>(Define.GetTagName(Define.TagId.TAG_PLAYER), "RegisterCollectCostumeCharacter", GetCharaId());

		// 登録した衣装へ変更のメッセージ送信
		MessageSender.SendWithTag<Define.CharaId>(Define.GetTagName(Define.TagId.TAG_PLAYER), "ChangeCostume", GetCharaId());

		// 未解放状態なら解放
		GalleryData.CostumeUnlockData unlockData = SaveData.GetClass(
			GalleryData.GetUnlockSaveDataKey(GetCharaId()),
			new GalleryData.CostumeUnlockData());

		// Only a locked entry is rewritten, so an already unlocked costume is not saved again.
		if (unlockData.GetUnlockFlag() == GalleryData.UnlockFlag.FLAG_LOCKED)
		{
			GalleryData.CostumeUnlockData saveData = new GalleryData.CostumeUnlockData(
				GetCharaId(),
				GalleryData.UnlockFlag.FLAG_UNLOCKED);

			// The entry is written under the same per-character key it was read from.
			SaveData.SetClass(GalleryData.GetUnlockSaveDataKey(GetCharaId()), saveData);

			// Debug
			Debug.Log("[" + GetType().ToString() + "] Get costume " + GetCharaId().ToString());
		}

		// 獲得アニメ再生のメッセージ送信
		MessageSender.SendWithTag<PlayerController.PlayerActionType>(
			Define.GetTagName(Define.TagId.TAG_PLAYER),
			"PlayAction",
			PlayerController.PlayerActionType.ACT_ACHIEVE);

		// フラグを立てる(先に行う。ゲーム終了後時にフラグが立っていないと再開処理が走ってしまうため)
		MessageSender.SendWithTag<GameController.GameFlag>(
			Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER),
			"DropGameFlag",
			GameController.GameFlag.FLAG_GET_COSTUME);

		// メニューを閉じる
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER), "CloseMenu");
	}
}
