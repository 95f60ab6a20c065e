/*
 * Shows the costume-change confirmation for one character and allows the change only when the
 * costume's gender matches the player's gender. Start decides this once and stores it in
 * canChangeCostume_. That flag then picks the body text, the button labels, whether the right
 * button is shown, and what the left button does. An allowed change sends ChangeCostume to the
 * Player-tagged object and SetFrame to the menu screen, while a refused one just closes the
 * dialog.
 */
using UnityEngine;


/// <summary>
/// 衣装変更ダイアログ表示クラス.
/// </summary>
public class CostumeChangeDialog : ContainingServantNameDialogBase
{
	/// <summary>
	/// 本文テキストID(変更OK).
	/// </summary>
	private readonly string BODY_SUCCESS_TEXT_ID = "SYS_MENU_4_dialog_00";

	/// <summary>
	/// 本文テキストID(変更NG).
	/// </summary>
	private readonly string BODY_FAILUAR_TEXT_ID = "SYS_MENU_4_dialog_01";

	/// <summary>
	/// 初期衣装テキストID.
	/// </summary>
	private readonly string DEFAULT_COSTUME_TEXT_ID = "SYS_MENU_4_default_costume";

	/// <summary>
	/// 衣装ごとに性別が違い、変更できないかのフラグ.
	/// </summary>
	private bool canChangeCostume_;

	/// <summary>
	/// Start処理.
	/// </summary>
	protected override void Start()
	{
		PlayerStatusManager.Gender costumeGender = Define.IsMaleCharacter(GetCharaId()) ?
			PlayerStatusManager.Gender.GENDER_MALE :
			PlayerStatusManager.Gender.GENDER_FEMALE;

		// A male character under a female player, or the reverse, leaves this false.
		canChangeCostume_ = costumeGender == SingletonMonoBehaviour<GameController>.Instance.GetPlayerGender();

		base.Start();

		if (!canChangeCostume_)
		{
			// When the change is refused, only the left button remains, labelled OK by
			// SetAllButtonsText.
			SetButtonVisible(ButtonKind.BUTTON_RIGHT, false);
		}
	}

	/// <summary>
	/// 本文テキストIDを取得する.
	/// </summary>
	/// <returns>本文テキストID</returns>
	protected override string GetBodyTextId()
	{
		return canChangeCostume_ ? BODY_SUCCESS_TEXT_ID : BODY_FAILUAR_TEXT_ID;
	}

	/// <summary>
	/// 全てのボタンのテキストを設定する.
	/// </summary>
	protected override void SetAllButtonsText()
	{
		if (canChangeCostume_)
		{
			base.SetAllButtonsText();
		}
		else
		{
			// 変更できないのでOKのみ
			SetButtonText(ButtonKind.BUTTON_LEFT, GetOkTextId());
		}
	}

	/// <summary>
	/// 左ボタンクリック時の処理.
	/// </summary>
	protected override void OnLeftButtonClick()
	{
		base.OnLeftButtonClick();

		// The left click's own base behaviour runs first in both cases.
		if (canChangeCostume_)
		{
			// 衣装変更のメッセージ送信
			MessageSender.SendWithTag<Define.CharaId>("Player", "ChangeCostume", GetCharaId());

			// ページ更新のメッセージ送信
			MessageSender.SendWithObject<Define.CharaId>(MenuCommonData.GetMenuScreenObject(), "SetFrame", GetCharaId());
		}
		else
		{
			// ダイアログを閉じる
			CloseDialog();
		}
	}

	/// <summary>
	/// 置き換え文字列を取得する.
	/// </summary>
	/// <returns>置き換え文字列</returns>
	protected override string GetServantNameReplaceText()
	{
		// Master characters show the default-costume text in place of a servant name.
		if (Define.IsMasterId(GetCharaId()))
		{
			return SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetText(DEFAULT_COSTUME_TEXT_ID);
		}
		else
		{
			return base.GetServantNameReplaceText();
		}
	}
}
