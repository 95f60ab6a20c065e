using UnityEngine;


/// <summary>
/// 遊び選択ダイアログ表示クラス.
/// </summary>
public class PlaySelectDialog : ButtonListDialogBase
{
	/// <summary>
	/// ボタン種類.
	/// </summary>
	private enum ButtonType
	{
		BUTTON_BALL,	// ボタン：ボールボタン
		BUTTON_BOOK,	// ボタン：本を読む
		BUTTON_SONG,	// ボタン：歌ボタン
		BUTTON_MAX		// ボタン数
	}

	/// <summary>
	/// Update処理.
	/// </summary>
	protected override void Update()
	{
		base.Update();

		// 外部からタッチしている場合は処理しない。
		// Updateのrunningストップと違いAwakeが生成された後ならいつでもタッチチェック処理を共通化する関数を呼べるので使用。
		MonitorOutsideTouchEvent();
	}

	/// <summary>
	/// Awake処理.
	/// </summary>
	protected override void Awake()
	{
		// This mirrors MealSelectDialog. The touch controller is ready before the first Update.
		base.Awake();

		// タッチイベント管理コントローラー初期化
		InitializeTouchEventController();
	}

	/// <summary>
	/// 削除.
	/// </summary>
	private void OnDestroy()
	{
		// On close, a pending costume-get menu or game clear follows.
		CheckClearState();
	}

	/// <summary>
	/// ボタン総数を取得する.
	/// </summary>
	/// <returns>ボタン総数</returns>
	protected override int GetTotalButtonNum()
	{
		return (int)ButtonType.BUTTON_MAX;
	}

	/// <summary>
	/// ボタンオブジェクトにスクリプトを追加する.
	/// </summary>
	/// <param name="buttonObject">ボタンオブジェクト</param>
	/// <param name="buttonDataIndex">ボタンデータ配列内で使用しているインデックス</param>
	protected override void AddScriptToButton(ref GameObject buttonObject, int buttonDataIndex)
	{
		// Each button index maps to one enum value, so the button data order must follow
		// BUTTON_BALL, BUTTON_BOOK, BUTTON_SONG.
		switch ((ButtonType)buttonDataIndex)
		{
			case ButtonType.BUTTON_BALL:
				buttonObject.AddComponent<PlayBallButton>();
				break;

			case ButtonType.BUTTON_BOOK:
				buttonObject.AddComponent<PlayBookButton>();
				break;

			case ButtonType.BUTTON_SONG:
				buttonObject.AddComponent<PlaySongButton>();
				break;
		}
	}
}
