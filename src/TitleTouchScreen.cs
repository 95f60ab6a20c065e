/*
 * Handles taps on the title screen while active. A tap that is not a drag, misses every collider
 * and comes when no dialog exists in this scene plays the select sound and moves on. Without
 * user-policy agreement it opens the policy menu. Otherwise a saved CurrentPhase marked new opens
 * master select, and anything else changes to the main scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleTouchScreen : MonoBehaviour {
	private readonly string TOUCH_TEXT_ID = "SYS_MENU_0-1_touch_screen";

	private DetectTouchEvent	touchEvent_;
	private bool				isActive_;

	private void Start()
	{
		GetComponentInChildren<Text>().text = SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetText(TOUCH_TEXT_ID);
	}

	private void Awake()
	{
		touchEvent_ = gameObject.AddComponent<DetectTouchEvent>();
	}

	private void Update()
	{
		if (isActive_) {
			touchEvent_.MonitorTouchEvent();

			if (!touchEvent_.IsDragging() && touchEvent_.IsReleasedNoColliderSpace()) {
				// ダイアログ表示中
				if (!DialogCommonData.ExistsDialogObject(gameObject.scene.name)) {
					GoToMainScene();
				}
			}
			// Runs after the checks above so the drag flag still applies in the release frame.
			touchEvent_.MonitorReleaseEvent();
		}
	}

	private void GoToMainScene()
	{
		MessageSender.SendWithTag<SeController.SeType>(
			Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlaySE", SeController.SeType.SE_SELECT_BUTTON);

		if (!MenuCommonData.IsAgreedUserPolicy()) {
			MessageSender.SendWithTag<MenuCommonData.MenuType>(
				Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER), "OpenMenu", MenuCommonData.MenuType.MENU_USER_POLICY);
		} else {
			bool isNewPhase = SaveData.GetClass("CurrentPhase", new EventScheduler.PhaseEventInfo()).isNew_;
			if (isNewPhase) {
				MessageSender.SendWithTag<MenuCommonData.MenuType>(
					Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER), "OpenMenu", MenuCommonData.MenuType.MENU_MASTER_SELECT);
			} else {
				MessageSender.SendWithTag<Define.SceneId>(
					Define.GetTagName(Define.TagId.TAG_SCENE_CONTROLLER), "ChangeScene", Define.SceneId.SCENE_MAIN);
			}
		}
	}

	private void SetActive(bool flag)
	{
		isActive_ = flag;

		// Clears any press begun before the state change, so it cannot complete as a tap.
		touchEvent_.ResetTouchParam();
	}
}
