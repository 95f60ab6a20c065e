using UnityEngine;

/// <summary>
/// 	Web ページを外部ブラウザを使用して開くボタンを制御するクラス
/// </summary>
public class OpenWebButtonController : MonoBehaviour {

	/// <summary>
	/// Web ページを開く
	/// </summary>
	/// <param name="webPageUrl">Web ページ URL</param>
	public void OnClick(string webPageUrl) {
		// Null or empty URLs are logged and ignored, so no browser launch is attempted.
		if (string.IsNullOrEmpty(webPageUrl)) {
			Debug.Log("[OpenWebButtonController] Error: Need to set web page url");
			return;
		}

		Application.OpenURL(webPageUrl);
	}
}
