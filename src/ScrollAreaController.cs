/*
 * Wraps a scroll panel with three optional parts: a scrolling text view, a bottom check box and a
 * scrolling list of buttons. Each setter finds its child by path on every call instead of caching
 * it. On Awake, the text component is set to show http and https addresses in urlColor_ and pass
 * them to Application.OpenURL when clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScrollAreaController : MonoBehaviour
{
	public enum ChildObjectType
	{
		SCROLL_TEXT,
		CHECK_BOX,
		SCROLL_BUTTON
	}

	Dictionary<ChildObjectType, string> CHILD_OBJECT_NAME_LIST = new Dictionary<ChildObjectType, string> {
		{ ChildObjectType.SCROLL_TEXT,		"ScrollView"},
		{ ChildObjectType.CHECK_BOX,	"AreaBottom"},
		{ ChildObjectType.SCROLL_BUTTON,	"ScrollViewButton"}
	};

	public GameObject buttonPrefab_ = null;

	public Color urlColor_;

	readonly string TEXT_OBJECT_NAME = "ScrollView/Viewport/Content";
	readonly string CHECK_BOX_OBJECT_NAME = "AreaBottom/AreaHorizontal";
	readonly string BUTTON_PARENT_OBJECT_NAME = "ScrollViewButton/Viewport/Content";

	protected void Awake()
	{
		SetupUrlLink();
	}

	public void SetChildObjectActive(ChildObjectType objectType, bool flag)
	{
		// Shows or hides a whole part by its top-level child name.
		GameObject obj = transform.Find(CHILD_OBJECT_NAME_LIST[objectType]).gameObject;
		obj.SetActive(flag);
	}

	public void SetScrollText(string text)
	{
		GetScrollTextComponent().text = text;
	}

	public void SetScrollTextFontSize(int size)
	{
		GetScrollTextComponent().fontSize = size;
	}

	public void SetAlignment(TextAnchor anchor)
	{
		GetScrollTextComponent().alignment = anchor;
	}

	void SetupUrlLink()
	{
		// Matches http or https, one or more dotted host labels, and an optional path made of word
		// characters, spaces and URL punctuation.
		GetScrollTextComponent().SetClickableByRegex(
			@"http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?",
			urlColor_, 
			(string url) => { Application.OpenURL(url); }
		);
	}

	RegexHypertext GetScrollTextComponent()
	{
		GameObject textObject = transform.Find(TEXT_OBJECT_NAME).gameObject;
		return textObject.GetComponent<RegexHypertext>();
	}

	// チェックボックスで使用するメソッド

	// ラベルにテキストをセットする
	public void SetCheckBoxText(string text)
	{
		GetCheckBoxObject().GetComponentInChildren<Text>().text = text;
	}
	// チェックボックスと関連付けるメソッドを指定する
	public void SetOnCheckChangedFunction(UnityAction<bool> function)
	{
		var toggle = GetCheckBoxObject().GetComponent<Toggle>();
		// AddListener adds to any existing listeners, so calling this twice runs both functions on
		// each change.
		toggle.onValueChanged.AddListener(function);
	}

	GameObject GetCheckBoxObject()
	{
		return transform.Find(CHECK_BOX_OBJECT_NAME).gameObject;
	}

	// スクロールボタンで使用するメソッド

	// ボタンを追加する
	public GameObject AddButton()
	{
		GameObject buttonGroup = transform.Find(BUTTON_PARENT_OBJECT_NAME).gameObject;

		// Returns the new instance, parented under the button content, for the caller to
		// configure.
		GameObject buttonObject = Instantiate(
			buttonPrefab_,
			buttonGroup.transform
		);

		return buttonObject;
	}
}
