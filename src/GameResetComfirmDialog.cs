using UnityEngine;


/// <summary>
/// ゲーム初期化確認ダイアログ表示クラス.
/// </summary>
public class GameResetComfirmDialog : MessageDialogBase
{
	/// <summary>
	/// 本文テキストID.
	/// </summary>
	private readonly string bodyTextId_ = "SYS_MENU_0-1-2_dialog_01";

	/// <summary>
	/// Start処理.
	/// </summary>
	protected override void Start() 
	{
		base.Start();

		// Only the left button is kept, making this a single-acknowledge dialog.
		SetButtonVisible(MessageDialogBase.ButtonKind.BUTTON_RIGHT, false);
		SetOnClickFunction(MessageDialogBase.ButtonKind.BUTTON_LEFT);
	}

	/// <summary>
	/// 本文テキストIDを取得する.
	/// </summary>
	protected override string GetBodyTextId() 
	{
		return bodyTextId_;
	}
}
