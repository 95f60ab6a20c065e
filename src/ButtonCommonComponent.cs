/*
 * On Awake, gives the object a CommonButton that uses animation transitions, plus an Animator
 * running a copy of the manager's controller at buttonAnimeListIndex.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ボタンC#化.CommonButtonをattachして、Animatorを作成する
/// </summary>
[AddComponentMenu("UI/Button Common")]
public class ButtonCommonComponent : MonoBehaviour
{
	// Buttonプレハブに設定するアニメーションファイルの対応リストインデックス
	// sharedriveの絵埋め込みプレハブ準拠
	//   0:ボタン（ネコ背景）	1:ボタン（ステンド背景）	2:ボタン（オレンジ背景）
	//   3:ドロップダウンリスト（ボタン切替え）	4:アイコン
	//   5:グレーボタン
	//   101:入力欄
	public int buttonAnimeListIndex = 0;

	private void Awake() {
		SetButtonComponent();
		SetAnimatorComponent();
	}

	private void SetButtonComponent() {
		var button = gameObject.AddComponent<CommonButton>();
		button.transition = Button.Transition.Animation;
	}

	private void SetAnimatorComponent() {
		var animator = gameObject.AddComponent<Animator>();
		// Each button gets its own copy of the shared controller; the index must fall inside the
		// manager's list, so 101 needs at least 102 entries.
		animator.runtimeAnimatorController = Instantiate(ButtonAnimeManager.Instance.GetButtonAnime(buttonAnimeListIndex));
	}
}
