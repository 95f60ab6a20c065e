using UnityEngine;


/// <summary>
/// ゲーム終了ダイアログ表示クラス.
/// </summary>
public class GameQuitDialog : MessageDialogBase
{
	/// <summary>
	/// 本文テキストID.
	/// </summary>
	private readonly string BODY_TEXT_ID = "SYS_MENU_0-1_dialog_00";

	/// <summary>
	/// Start処理.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// The button texts and click handlers are set only after the base Start has built the
		// dialog.
		SetAllButtonsText();
		SetOnClickFunctions();
	}

	/// <summary>
	/// 左ボタンクリック時の処理.
	/// </summary>
	protected override void OnLeftButtonClick() 
	{
		// The base click handler runs before the application quits.
		base.OnLeftButtonClick();
		
		// ゲーム終了
		Application.Quit();
	}

	/// <summary>
	/// 本文テキストIDを取得する.
	/// </summary>
	/// <returns>本文テキストID</returns>
	protected override string GetBodyTextId()
	{
		return BODY_TEXT_ID;
	}
}
