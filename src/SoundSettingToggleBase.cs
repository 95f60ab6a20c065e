using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Subclasses map the shared toggle onto one mute setting; the toggle reads on when sound is not
/// muted, the inverse of the saved mute flag.
/// </summary>
public abstract class SoundSettingToggleBase : MonoBehaviour {

	// Function is return "toggle mute", not "is on toggle".
	protected abstract bool IsMuteSaveData();
	protected abstract void ReflectMuteState();
	protected abstract void SaveMuteState();

	// Setting text is not changed during the game op.
	// So I get text id instead of text and call this function only once (when Start()).
	protected abstract string GetSettingTextId();
	private readonly string TOGGLE_ANIME_TRIGGER_NAME = "ToggleIsOn";
	private readonly string TOGGLE_ON_ANIME_TRIGGER_NAME = "StayOn";
	private readonly string TOGGLE_OFF_ANIME_TRIGGER_NAME = "StayOff";
	private readonly string ON_TEXT_ID = "SYS_MENU_0-1-2_setting_on";
	private readonly string OFF_TEXT_ID = "SYS_MENU_0-1-2_setting_off";

	private readonly string SETTING_TEXT_OBJECT_NAME = "LabelBtn";
	private readonly string ON_AREA_OBJECT_NAME = "AreaOnOff/AreaOn";
	private readonly string OFF_AREA_OBJECT_NAME = "AreaOnOff/AreaOff";

	private Toggle toggle_;

	/// <summary>
	/// Runs after Awake has cached toggle_, so the initial isOn and animation reflect saved data
	/// before the listener is attached.
	/// </summary>
	protected void Start() {
		toggle_.isOn = (IsMuteSaveData() ? false : true);
		InitializeAnimation();

		// The listener is added after isOn is set, so loading saved state plays no sound and saves
		// nothing.
		toggle_.onValueChanged.AddListener(OnClick);
		// Since the setting text and on/off text is not changed during the game op,
		// I wrote these codes on Start().
		SetSettingText();
		SetOnText();
		SetOffText();
	}


	protected void Awake() {
		toggle_ = GetComponent<Toggle>();
	}

	/// <summary>
	/// Animation is updated before the state is applied and saved; all three read toggle_.isOn,
	/// which already holds the new value.
	/// </summary>
	protected void OnClick(bool flag) {
		MessageSender.SendWithTag<SeController.SeType>(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlaySE", SeController.SeType.SE_SELECT_BUTTON);
		UpdateAnimation();
		ReflectMuteState();
		SaveMuteState();
	}

	protected bool IsMuteState() {
		// ON/OFFが反転した値を返す (toggle.isOn==false -> ミュート状態 を返したいため)
		return toggle_.isOn ? false : true;
	}

	protected void UpdateAnimation() {
		var animator = GetComponent<Animator>();
		animator.SetBool(TOGGLE_ANIME_TRIGGER_NAME, toggle_.isOn);
	}

	/// <summary>
	/// The Stay trigger snaps the animator to the resting pose for the loaded state instead of
	/// animating into it.
	/// </summary>
	private void InitializeAnimation() {
		var animator = GetComponent<Animator>();
		animator.SetBool(TOGGLE_ANIME_TRIGGER_NAME, toggle_.isOn);
		animator.SetTrigger(toggle_.isOn ? TOGGLE_ON_ANIME_TRIGGER_NAME : TOGGLE_OFF_ANIME_TRIGGER_NAME);
	}

	private void SetSettingText() {
		// Expects a child named LabelBtn holding a Text; Find returns null if the hierarchy
		// differs.
		var settingText = transform.Find(SETTING_TEXT_OBJECT_NAME).gameObject;
		settingText.GetComponent<Text>().text = SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetText(GetSettingTextId());
	}

	private void SetOnText() {
		var onArea = transform.Find(ON_AREA_OBJECT_NAME).gameObject;
		onArea.GetComponentInChildren<Text>().text = SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetText(ON_TEXT_ID);
	}

	private void SetOffText() {
		var offArea = transform.Find(OFF_AREA_OBJECT_NAME).gameObject;
		offArea.GetComponentInChildren<Text>().text = SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetText(OFF_TEXT_ID);
	}
}
