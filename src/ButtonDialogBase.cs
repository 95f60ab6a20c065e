/*
 * Base for dialogs with a fixed number of button slots per page. Start first builds
 * buttonDataList_ from GetTotalButtonNum and GetButtonShowState, then fills the slots, so the list
 * exists before UpdateCurrentPageContents reads it. Buttons that are not hidden get consecutive
 * display indices in list order. Slot i shows the button with display index i and gets its
 * page-specific script through the abstract AddScriptToButton. Subclasses set the slot count and
 * the total count.
 */
using UnityEngine;
using System.Collections.Generic;

// 汎用的なボタンが多くあるダイアログの基底クラス
public abstract class ButtonDialogBase : DialogBase {
	/// <summary>
	/// RegisterGameObjects appends 1-based numbers to this prefix, so three slots are looked up as
	/// AreaVertical/BtnCommon_1 to BtnCommon_3.
	/// </summary>
	private readonly string BUTTON_OBJECT_NAME_COMMON = "AreaVertical/BtnCommon_";

	public enum ButtonShowState {
		STATE_NORMAL,
		STATE_HIDDEN,
		STATE_UNSELECTABLE,
	}

	// すべてのボタンのうち表示状態とそのボタンが属する
	// buttonObjectListの位置のインデックスを保持するデータ
	private class ButtonData {
		private int showTotalIndex_;
		private ButtonShowState state_;

		public ButtonData(int showTotalIndex, ButtonShowState state)
		{
			showTotalIndex_ = showTotalIndex;
			state_ = state;
		}

		public int GetShowTotalIndex()
		{
			return showTotalIndex_;
		}

		public ButtonShowState GetButtonState()
		{
			return state_;
		}
	}

	// ページで使うボタンをすべて持つ
	private GameObject[] buttonObjectList_;
	// ページで使うボタンを同じ順番で表示状態のみを保持する
	private List<ButtonData> buttonDataList_;

	// 表示されるボタンの数
	private int displayButtonNum_;

	protected override void Start()
	{
		base.Start();
		SetAllButtonData();
		UpdateCurrentPageContents();
	}

	protected override void RegisterGameObjects()
	{
		base.RegisterGameObjects();
		buttonObjectList_ = new GameObject[GetPageMaxButtonNum()];
		for (int index = 0; index < buttonObjectList_.Length; index++) {
			string path = BUTTON_OBJECT_NAME_COMMON + (index + 1);
			buttonObjectList_[index] = GetChildObject(path);
		}
	}

	protected override void UpdateCurrentPageContents()
	{
		base.UpdateCurrentPageContents();

		for (int pageButtonIndex = 0; pageButtonIndex < GetPageMaxButtonNum(); pageButtonIndex++) {
			// With states NORMAL, HIDDEN, UNSELECTABLE the display indices are 0, -1, 1. Slot 0
			// shows button 0 and slot 1 shows button 2. Slot 2 matches nothing, gets -1, and is
			// hidden.
			int buttonDataIndex = GetButtonDataIndex(pageButtonIndex);
			if (buttonDataIndex < 0 || buttonDataIndex >= buttonDataList_.Count
				|| buttonDataList_[buttonDataIndex].GetButtonState() == ButtonShowState.STATE_HIDDEN) {
				SetButtonVisible(pageButtonIndex, false);
			} else {
				SetButtonVisible(pageButtonIndex, true);
				AddScriptToButton(pageButtonIndex, buttonDataIndex);
			}
		}
	}
		
	protected void SetButtonVisible(int buttonObjectIndex, bool flag)
	{
		// IsValidButtonObjectIndex logs an out-of-range slot, which is then ignored instead of
		// throwing.
		if (!IsValidButtonObjectIndex(buttonObjectIndex)) {
			return;
		}
		buttonObjectList_[buttonObjectIndex].SetActive(flag);
	}

	protected void SetAllButtonData()
	{
		// The list is rebuilt from scratch on every call, so this method can be run again after
		// show states change.
		buttonDataList_ = new List<ButtonData>();
		int totalNum = GetTotalButtonNum();
		int showTotalNum = 0;
		for (int index = 0; index < totalNum; index++) {
			ButtonShowState state = GetButtonShowState(index);
			switch (state) {
			case ButtonShowState.STATE_NORMAL:
			case ButtonShowState.STATE_UNSELECTABLE:
				buttonDataList_.Add(new ButtonData(showTotalNum, state));
				showTotalNum++;
				break;
			case ButtonShowState.STATE_HIDDEN:
				buttonDataList_.Add(new ButtonData(-1, state));
				break;
			}
		}

		CalculateShowButtonNum();
	}

	// ボタンを表示するかどうか
	protected virtual ButtonShowState GetButtonShowState(int buttonDataIndex)
	{
		return ButtonShowState.STATE_NORMAL;
	}

	// ボタンにスクリプトをアタッチしてパラメータを渡す
	private void AddScriptToButton(int buttonObjectIndex, int buttonDataIndex)
	{
		// The array element is passed by ref, so an override that assigns a new object replaces
		// that slot's entry.
		AddScriptToButton(ref buttonObjectList_[buttonObjectIndex], buttonDataIndex);
	}

	// 通常ボタンの画像を設定する
	protected virtual Sprite GetButtonSprite(int buttonDataIndex)
	{
		// デフォを使う
		return null;
	}

	// GetComponent等を使う必要があるため毎フレームではなく積極的に使う
	// AreaVertical/BtnCommon_1～3(Area/Btn_1～3)の下に
	// 各ページにあったスクリプトを追加しパラメータを渡す
	protected abstract void AddScriptToButton(ref GameObject buttonObject, int buttonDataIndex);

	// 1dialog/pageあたりのボタン数を返す
	protected abstract int GetPageMaxButtonNum();

	// ダイアログ(全ての)のボタン数を返す
	protected abstract int GetTotalButtonNum();

	private bool IsValidButtonObjectIndex(int buttonIndex)
	{
		if (0 <= buttonIndex && buttonIndex < buttonObjectList_.Length) {
			return true;
		}

		Debug.LogError("buttonIndex " + buttonIndex + " is invalid");
		return false;
	}

	private void CalculateShowButtonNum()
	{
		// Counts every button that is not hidden, unselectable ones included.
		displayButtonNum_ = 0;
		for (int dataIndex = 0; dataIndex < buttonDataList_.Count; dataIndex++) {
			if (buttonDataList_[dataIndex].GetButtonState() != ButtonShowState.STATE_HIDDEN) {
				displayButtonNum_++;
			}
		}
	}

	private int GetButtonDataIndex(int showTotalIndex)
	{
		for (int dataIndex = 0; dataIndex < buttonDataList_.Count; dataIndex++) {
			if (buttonDataList_[dataIndex].GetShowTotalIndex() == showTotalIndex) {
				return dataIndex;
			}
		}

		return -1;
	}
}
