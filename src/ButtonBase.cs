/*
 * Base behaviour for UI buttons. Start finds the sound-effect controller by tag.
 * SetupOnClickFunction routes the Button's click through a gate that asks MenuCommonData before
 * calling the overridable OnClick. Other helpers set the label text, the icon sprite and a
 * pointer-click trigger for the disabled state. Awake blanks the label, so a subclass must set its
 * text later than that.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public abstract class ButtonBase : MonoBehaviour
{
	private GameObject seControllerObject_;

	private readonly string ICON_OBJECT_NAME = "AreaHorizontal/AreaIcon";

	protected virtual void Start()
	{
		// The SE controller is looked up in Start, so PlaySelectSE and PlayWarningSE need Start to
		// have run first.
		seControllerObject_ = GameObject.FindWithTag("SeController");
	}

	protected virtual void Awake()
	{
		SetButtonMainTextDirectly(string.Empty);
	}

	protected virtual void PlaySelectSE()
	{
		// SendMessage invokes PlaySE by name on the components of the tagged object.
		seControllerObject_.SendMessage("PlaySE", SeController.SeType.SE_SELECT_BUTTON);
	}

	protected virtual void PlayWarningSE()
	{
		seControllerObject_.SendMessage("PlaySE", SeController.SeType.SE_WARNING);
	}

	protected virtual void OnClickDisable()
	{
		PlayWarningSE();
	}

	protected GameObject GetSeControllerObject()
	{
		return seControllerObject_;
	}
	protected void SetButtonMainText(string textId)
	{
		SetButtonMainTextDirectly(TextDatabaseSystem.Instance.GetText(textId));
	}

	protected void SetButtonMainTextDirectly(string text)
	{
		// Only the first Text found on this object or its children is changed; with no Text,
		// nothing happens.
		Text textObject = GetComponentInChildren<Text>();
		if (textObject != null)
		{
			textObject.text = text;
		}
	}

	private void OnClickCommon()
	{
		// Clicks are dropped when MenuCommonData refuses the current scene's name, so OnClick and
		// its overrides never see them.
		if (!MenuCommonData.CanExecuteButtonOnClick(gameObject.scene.name))
		{
			return;
		}
		OnClick();
	}

	protected virtual void OnClick()
	{
		PlaySelectSE();
	}

	protected void SetupOnClickFunction()
	{
		SetOnClickFunction(OnClickCommon);
	}

	protected void SetOnClickFunction(UnityAction function)
	{
		Button button = GetComponent<Button>();
		// Removing all listeners first makes repeated calls replace the handler instead of
		// stacking another one.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(function);
	}

	protected void SetupDisableClickEvent()
	{
		// A trigger left by an earlier setup is reused, so repeated setups do not pile up triggers
		// that ClearDisableClickEvent would miss.
		EventTrigger trigger = GetComponent<EventTrigger>();
		if (trigger == null)
		{
			trigger = gameObject.AddComponent<EventTrigger>();
		}
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerClick;
		entry.callback.AddListener((data) => { OnClickDisable(); });
		// Clearing before adding keeps exactly one PointerClick entry on the trigger.
		trigger.triggers.Clear();
		trigger.triggers.Add(entry);
	}

	protected void ClearDisableClickEvent()
	{
		EventTrigger trigger = GetComponent<EventTrigger>();
		if (trigger != null)
		{
			trigger.triggers.Clear();
		}
	}

	protected void OpenMenu(MenuCommonData.MenuType menuType)
	{
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER), "OpenMenu", menuType);
	}

	protected void SetIconActive(bool flag)
	{
		GameObject iconObject = GetIconObject();
		if (iconObject != null)
		{
			iconObject.SetActive(flag);
		}
	}

	protected void SetIcon(MenuCommonData.ButtonIconType iconType)
	{
		GameObject iconObject = GetIconObject();
		if (iconObject != null)
		{
			Image iconImage = iconObject.GetComponentInChildren<Image>();
			// The sprite loads synchronously from Resources, and the icon object or one of its
			// children must carry an Image.
			iconImage.sprite = Resources.Load<Sprite>(MenuCommonData.GetButtonIconFilename(iconType));
		}
	}

	private GameObject GetIconObject()
	{
		// The path is relative to this transform: a child AreaHorizontal that holds a child
		// AreaIcon.
		Transform iconObject = transform.Find(ICON_OBJECT_NAME);

		if(iconObject!=null)
		{
			return iconObject.gameObject;
		}
		else
		{
			Debug.LogError("[" + GetType() + "] Error: cannot get icon object");
			return null;
		}
	}
}
