using UnityEngine;


/// <summary>
/// 給餌選択ダイアログ表示クラス.
/// </summary>
public class MealSelectDialog : ButtonListDialogBase
{
	/// <summary>
	/// ボタン種類.
	/// </summary>
	private enum ButtonType
	{
		BUTTON_MILK,	// ミルクボタン
		BUTTON_SWEET,	// おやつボタン
		BUTTON_SPECIAL,	// 手料理ボタン
		BUTTON_MAX		// ボタン数
	}

	/// <summary>
	/// Start処理.
	/// </summary>
	protected override void Start()
	{
		// This only forwards to the base, kept as an explicit override.
		base.Start();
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
		// The touch controller is set up in Awake so that MonitorOutsideTouchEvent can be called
		// from the first Update.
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
		// BUTTON_MAX is the button count: three buttons, with indices 0 to 2.
		return (int)ButtonType.BUTTON_MAX;
	}

	/// <summary>
	/// ボタンオブジェクトにスクリプトを追加する.
	/// </summary>
	/// <param name="buttonObject">ボタンオブジェクト</param>
	/// <param name="buttonDataIndex">ボタンデータ配列内で使用しているインデックス</param>
	protected override void AddScriptToButton(ref GameObject buttonObject, int buttonDataIndex)
	{
		// The index is cast straight to ButtonType, so the button data order must match the enum
		// order.
		switch ((ButtonType)buttonDataIndex)
		{
			case ButtonType.BUTTON_MILK:
				buttonObject.AddComponent<MealMilkButton>();
				break;

			case ButtonType.BUTTON_SWEET:
				buttonObject.AddComponent<MealSweetButton>();
				break;

			case ButtonType.BUTTON_SPECIAL:
				buttonObject.AddComponent<MealSpecialButton>();
				break;
		}
	}

	/// <summary>
	/// 判別対象のボタンの表示状態を取得する.
	/// </summary>
	/// <param name="buttonDataIndex">ボタンデータ配列内で使用しているインデックス</param>
	/// <returns>表示状態</returns>
	protected override ButtonShowState GetButtonShowState(int buttonDataIndex)
	{
		switch((ButtonType)buttonDataIndex)
		{
			case ButtonType.BUTTON_MILK:
			case ButtonType.BUTTON_SWEET:
				return ButtonShowState.STATE_NORMAL;

			// The home-cooked meal button is hidden whenever GameController says cooking is not
			// possible right now.
			case ButtonType.BUTTON_SPECIAL:
				return IsExecutableSpecialMeal() ?
					ButtonShowState.STATE_NORMAL :
					ButtonShowState.STATE_HIDDEN;
		}

		// Indices outside the enum fall back to normal display.
		return ButtonShowState.STATE_NORMAL;
	}

	/// <summary>
	/// 手料理のボタンが実行可能な状態かどうか.
	/// </summary>
	private bool IsExecutableSpecialMeal()
	{
		return SingletonMonoBehaviour<GameController>.Instance.CanCook();
	}
}
