/// <summary>
/// よくつかうコマンドボタンの表示を管理する
/// </summary>
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base for care command buttons: a subclass passes its icon type and optional text ID to the
/// constructor, and Start uses them to label the button and wire up its click handler.
/// </summary>
public abstract class CareCommandButtonBase : ButtonBase {

	private readonly MenuCommonData.ButtonIconType buttonType_;
	private readonly string buttonTextId_;

	/// <summary>
	/// コマンドボタンの表示や押下時の挙動を制御する
	/// </summary>
	/// <param name="buttonType">ボタンの種類</param>
	/// <param name="buttonTextId">ボタンの名前表示のテキストID</param>
	protected CareCommandButtonBase(MenuCommonData.ButtonIconType buttonType, string buttonTextId = "") {
		buttonType_ = buttonType;
		buttonTextId_ = buttonTextId;
	}

	protected override void Start() {
		// ボタン名の表示
		base.Start();
		// An empty or omitted text ID leaves the main text as ButtonBase set it.
		if (!string.IsNullOrEmpty(buttonTextId_)) SetButtonMainText(buttonTextId_);

		// Only the meal and play types count as dialog buttons; they show their icon, and a click
		// sends CloseDialog to the button's grandparent object.
		if (IsDialogButton()) {
			SetIconActive(true);
			SetIcon(buttonType_);
		}
		SetupOnClickFunction();
	}

	/// <summary>
	/// ボタン押下用処理
	/// </summary>
	protected override void OnClick() {
		base.OnClick();
		// おかわりと食べさせるボタンが押されたら、ダイアログを閉じるため、Dialogのコンポーネントにメッセージを送る
		if (IsDialogButton()) this.gameObject.transform.parent.parent.gameObject.SendMessage("CloseDialog");
	}

	protected PlayerStatusManager.PlayerStatus GetPlayerStatus() {
		// Reads the saved PlayerStatus, passing a fresh instance as the default.
		return SaveData.GetClass("PlayerStatus", new PlayerStatusManager.PlayerStatus());
	}

	private bool IsDialogButton() {
		switch (buttonType_) {
			case MenuCommonData.ButtonIconType.MEAL_MILK:
			case MenuCommonData.ButtonIconType.MEAL_SWEET:
			case MenuCommonData.ButtonIconType.MEAL_SPECIAL:
			case MenuCommonData.ButtonIconType.PLAY_BALL:
			case MenuCommonData.ButtonIconType.PLAY_BOOK:
			case MenuCommonData.ButtonIconType.PLAY_SONG:
				return true;
			default:
				return false;
		}
	}
}
