/// <summary>
/// 	シーン遷移を行うボタンの制御を行う
/// </summary>
public class SceneTransitionButtonController : ButtonBase {

	public Define.SceneId nextSceneType_;

	/// <summary>
	/// ボタンの初期表示用処理
	/// </summary>
	protected override void Start()	{
		base.Start();
		SetupOnClickFunction();
	}

	/// <summary>
	/// ボタン押下用処理
	/// </summary>
	protected override void OnClick() {
		base.OnClick();

		// シーン遷移リクエスト
		MessageSender.SendWithTag<Define.SceneId>("SceneController", "ChangeScene", nextSceneType_);
	}
}
