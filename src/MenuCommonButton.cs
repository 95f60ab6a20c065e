/*
 * Makes ButtonBase's text, click and select-sound helpers public, and adds switches for the
 * object's active state and the attached Button's interactable flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCommonButton : ButtonBase {

	public void SetButtonMainText(string textId) {
		base.SetButtonMainText(textId);
	}

	public void SetOnClickFunction(UnityEngine.Events.UnityAction function) {
		base.SetOnClickFunction(function);
	}

	public void SetVisible(bool flag){
		gameObject.SetActive(flag);
	}

	public void PlaySelectSE(){
		base.PlaySelectSE();
	}

	public void SetInteractable(bool flag){
		var button = GetComponent<Button>();
		button.interactable = flag;
	}
}
