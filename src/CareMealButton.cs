/// <summary>
/// 食事ボタン制御
/// </summary>
public class CareMealButton : OpenDialogButtonBase {

	/// <summary>
	/// ボタンの初期化処理
	/// </summary>
	protected override void Start() {
		base.Start();
		SetDialogType(DialogCommonData.DialogType.DIALOG_BUTTON);
	}

	/// <summary>
	/// サブスクリプトのアタッチ処理
	/// </summary>
	/// <param name="dialogObject">ダイアログオブジェクト</param>
	protected override void AddScriptToDialog(ref UnityEngine.GameObject dialogObject) {
		base.AddScriptToDialog(ref dialogObject);
		// The base setup runs before MealSelectDialog is attached to the dialog object.
		dialogObject.AddComponent<MealSelectDialog>();
	}
}
