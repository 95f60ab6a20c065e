using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CommonButton : Button {

	private readonly string RELEASE_ANIME_NAME = "Released";
	private readonly string NORMAL_ANIME_NAME = "Normal";

	private bool useWarningSEFlag_ = true;

	/// <summary>
	/// The base call runs first; for an interactable button it invokes onClick, then the release
	/// animation is triggered.
	/// </summary>
	public override void OnPointerClick(PointerEventData eventData) {
		base.OnPointerClick(eventData);

		if (IsInteractable()) {
			// The trigger is skipped when the animator is disabled, so no queued trigger fires
			// later when it is enabled.
			if (animator.isActiveAndEnabled) {
				animator.SetTrigger(RELEASE_ANIME_NAME);
			}
			// base.OnPointerClick() is calling UnityEvent function internally when the button is interactable.
		} else if (useWarningSEFlag_) {
			// 押せないけど普通に押した時のエラー音(を特定条件で変更できるように).
			MessageSender.SendWithTag<SeController.SeType>(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlaySE",
					SeController.SeType.SE_WARNING);
		}
	}

	/// <summary>
	/// OnPointerExitイベントハンドラー <br />
	/// （通常アニメーションに移行する処理を補足）
	/// </summary>
	public override void OnPointerExit(PointerEventData eventData) {
		base.OnPointerExit(eventData);

		// Check if button was dragged and has successfully triggered a click event.
		if (IsInteractable() && animator.isActiveAndEnabled && eventData.eligibleForClick) {
			animator.SetTrigger(NORMAL_ANIME_NAME);
		}
	}

	/// <summary>
	/// OnPointerUpイベントハンドラー <br />
	/// （通常アニメーションに移行する処理を補足）
	/// </summary>
	public override void OnPointerUp(PointerEventData eventData) {
		base.OnPointerUp(eventData);

		// Check if button was dragged off, cancel out of click trigger when this occurs
		//	this is using the Unity 5.2 - Canvas Scene Raycaster (Graphic Raycaster) (Non multi-touch)
		if (IsInteractable() && animator.isActiveAndEnabled && eventData.dragging) {
			animator.SetTrigger(NORMAL_ANIME_NAME);
		}
	}

	/// <summary>
	/// リリースアニメーションを強制的に通常アニメーションに戻す
	///   リリースアニメーションを再生中にPointerExitやPointerUpが呼ばれずにアニメが残ることに対策
	/// </summary>
	public void SetAnimeNormal() {
		if (IsInteractable() && animator.isActiveAndEnabled) {
			animator.SetTrigger(NORMAL_ANIME_NAME);
		}
	}

	/// <summary>
	/// Passing false silences the warning sound for non-interactable clicks on this button.
	/// </summary>
	public void SetUseWarningSEFlag(bool flag) { useWarningSEFlag_ = flag; }
}
