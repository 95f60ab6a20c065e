using UnityEngine;

/// <summary>
/// おむつ替えに遷移するボタンのイベント処理
/// </summary>
public class CareDiaperButton : CareCommandButtonBase {

	/// <summary>
	/// ボタンの初期化を行う
	/// </summary>
	protected CareDiaperButton() : base(MenuCommonData.ButtonIconType.DIAPER) { }

	/// <summary>
	///  ボタン押下用処理
	/// </summary>
	protected override void OnClick() {
		// The base click runs first; DIAPER is not a dialog type, so no dialog is closed before
		// the action starts.
		base.OnClick();
		// おむつ替え演出の開始
		MessageSender.SendWithTag<PlayerController.PlayerActionType>("Player", "PlayAction", PlayerController.PlayerActionType.ACT_DIAPER);
	}
}
