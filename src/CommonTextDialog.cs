using UnityEngine;

// テキストのみのシンプルなダイアログ
public class CommonTextDialog : MessageDialogBase
{
	//===============================================//
	// 変数
	//===============================================//

	// 表示する文字列ID
	private string bodyTextId_;

	//===============================================//
	// 関数
	//===============================================//

	// Use this for initialization
	protected override void Start()
	{
		// 親クラスのStart関数を使用
		base.Start();

		// ボタンは表示しない
		SetButtonVisible(ButtonKind.BUTTON_LEFT, false);
		// Both buttons are hidden, so this dialog offers no button to press.
		SetButtonVisible(ButtonKind.BUTTON_RIGHT, false);
	}

	// 表示する文字の総ページ数
	protected override int GetTotalPageNum()
	{
		// 文字列IDは1つなので1ページ
		return 1;
	}

	// 表示する文字列IDを返す
	protected override string GetBodyTextId()
	{
		// Start reads this through UpdateCurrentPageContents, so set it with SetBodyTextId
		// before the first frame.
		return bodyTextId_;
	}

	// 表示する文字列IDをセットする関数
	public void SetBodyTextId(string bodyTextId)
	{
		bodyTextId_ = bodyTextId;
	}
}
