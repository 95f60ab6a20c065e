using UnityEngine;


/// <summary>
/// プレイできるかどうかのチェックに失敗したときにでるダイアログのクラス.
/// </summary>
public class PlayableCheckErrorDialog : MessageDialogBase
{
	/// <summary>
	/// ダイアログの本文のテキストシートのID.
	/// </summary>
	private string bodyTextId_;

	/// <summary>
	/// もう一度チェックボタンのテキストID.
	/// </summary>
	private readonly string RETRY_TEXT_ID = "SYS_MENU_0_dialog_button_retry";


	/// <summary>
	/// 初期設定.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// ボタンの設定
		SetButtonVisible(ButtonKind.BUTTON_RIGHT, false);
		// The left button is relabelled as retry, and the right button is hidden.
		SetButtonText(ButtonKind.BUTTON_LEFT, RETRY_TEXT_ID);
		SetOnClickFunction(ButtonKind.BUTTON_LEFT);
	}

	/// <summary>
	/// ダイアログを閉じたときの処理.
	/// </summary>
	private void OnDestroy()
	{
		// もう一度チェック
		if (GetButtonSelectState() == ButtonSelectState.LEFT_SELECTED)
		{
			// The check restarts only when the dialog was closed with retry.
			MessageSender.SendWithTag("PlayableStateChecker", "StartPlayableStateCheck");
		}
	}

	/// <summary>
	/// ダイアログの本文のテキストシートのIDを設定する.
	/// </summary>
	public void SetBodyTextId(string textId)
	{
		bodyTextId_ = textId;
	}


	/// <summary>
	/// ダイアログの本文のテキストシートのIDを取得する.
	/// </summary>
	protected override string GetBodyTextId() 
	{
		// This stays null until SetBodyTextId is called, so the caller must set it before Start.
		return bodyTextId_;
	}

	/// <summary>
	/// もう一度チェックボタンが押されたときの処理.
	/// </summary>
	protected override void OnLeftButtonClick()
	{
		base.OnLeftButtonClick();
	}


}
