/*
 * Base for dialogs with body text, up to two buttons and an optional character image.
 * RegisterGameObjects adds the button objects and the image area to the base lookups. Start loads
 * the body from the subclass's GetBodyTextId, shows or hides the image through IsCharaImageActive
 * and resets the selection state. Buttons get listeners only when a subclass calls
 * SetOnClickFunctions. Each click first passes a guard that ignores input once a side has been
 * chosen or while MenuCommonData blocks clicks. The virtual handler then plays a sound, starts
 * closing and records the chosen side.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public abstract class MessageDialogBase : DialogBase
{
	protected enum ButtonKind
	{
		BUTTON_LEFT		= 0,	// 左側のボタン
		BUTTON_RIGHT	= 1,	// 右側のボタン
	}

	public enum ButtonSelectState
	{
		NONE			= 0,
		LEFT_SELECTED	= 1,
		RIGHT_SELECTED	= 2,
	}

	private Dictionary<ButtonKind, GameObject> buttonObjectList_;	// ボタンオブジェクトリスト
	private GameObject charaImageObject_;							// キャラの画像オブジェクトのアタッチされているオブジェクト
	/// <summary>
	/// Once this is not NONE, every later click is ignored; subclasses read it through
	/// GetButtonSelectState.
	/// </summary>
	private ButtonSelectState buttonSelectState_;					// どのボタンを選択したかの状態

	// 親オブジェクトの名前
	private readonly string BUTTON_PARENT_OBJECT_NAME = "AreaVertical/AreaButton/AreaHorizontal";

	// 兄弟を持つボタンオブジェクトの共通名
	private readonly string BUTTON_OBJECT_NAME = "BtnCommon_";
	/// <summary>
	/// These are text database IDs for the button labels, looked up through SetButtonText.
	/// </summary>
	private readonly string YES_TEXT_ID = "SYS_dialog_button_yes";
	private readonly string NO_TEXT_ID = "SYS_dialog_button_no";
	private readonly string OK_TEXT_ID = "SYS_dialog_button_ok";	// 「はい」だけ表示の時に入る文字

	// キャラの画像オブジェクトを取得するためのオブジェクト名
	private readonly string CHARA_IMAGE_OBJECT_NAME = "AreaVertical/AreaChara";


	// 表示する文字列を返す関数
	protected abstract string GetBodyTextId();

	protected override void Start()
	{
		base.Start();

		// テキスト類の表示更新
		UpdateCurrentPageContents();

		// キャラ情報が必要なかったら非アクティブにしておく
		SetCharaImageActive(IsCharaImageActive());

		// Reset after the body and image are set up, so clicks are accepted from the first frame.
		buttonSelectState_ = ButtonSelectState.NONE;
	}

	// テキスト類の表示更新
	protected override void UpdateCurrentPageContents()
	{
		base.UpdateCurrentPageContents();

		SetBodyText(GetBodyTextId());
	}

	// ページ数を数える
	protected virtual int GetTotalPageNum() { return 1; }

	// ダイアログのオブジェクトのアタッチされているオブジェクトをもとに
	// 必要な処理を行っておく
	protected override void RegisterGameObjects()
	{
		base.RegisterGameObjects();

		// 左右選択肢のボタンを親オブジェクトを得る
		var buttonSideWayParent = this.transform.Find(BUTTON_PARENT_OBJECT_NAME).gameObject;

		// Built again on each registration, with one entry per child of the button area.
		buttonObjectList_ = new Dictionary<ButtonKind, GameObject>();

		// 左右ボタンのオブジェクトを登録
		for (int i = 0; i < buttonSideWayParent.transform.childCount; i++)
		{
			// Child index i becomes ButtonKind i and looks up "BtnCommon_" + (i + 1); for example
			// i = 0 gives BUTTON_LEFT and "BtnCommon_1".
			buttonObjectList_.Add((ButtonKind)i,
				buttonSideWayParent.transform.Find(BUTTON_OBJECT_NAME + (i + 1)).gameObject);
		}

		// キャライメージオブジェクトをセット
		charaImageObject_ = GetChildObject(CHARA_IMAGE_OBJECT_NAME);
	}

	// 左側のボタンをタッチした時の処理
	private void OnLeftButtonClickCommon()
	{

		// 選択状態なら何もしない
		if(buttonSelectState_ != ButtonSelectState.NONE) { return; }

		// 動かない状態ならボタンを押しても何もしない
		if(!MenuCommonData.CanExecuteButtonOnClick(this.gameObject.scene.name)) { return; }

		// Reached only after both guards have passed, so overrides of OnLeftButtonClick see at
		// most one accepted click.
		OnLeftButtonClick();
	}

	// 右側のボタンをタッチした時の処理
	private void OnRightButtonClickCommon()
	{
		// 選択状態なら何もしない
		if(buttonSelectState_ != ButtonSelectState.NONE) { return; }

		// 動かない状態ならボタンを押しても何もしない
		if(!MenuCommonData.CanExecuteButtonOnClick(this.gameObject.scene.name)) { return; }

		OnRightButtonClick();
	}

	// 左側のボタンをタッチした時の処理
	protected virtual void OnLeftButtonClick()
	{
		PlaySelectSE();
		CloseDialog();
		// CloseDialog only starts a coroutine, so the state is recorded in the same frame and
		// blocks further clicks at once.
		buttonSelectState_ = ButtonSelectState.LEFT_SELECTED;
	}

	// 右側のボタンをタッチした時の処理
	protected virtual void OnRightButtonClick()
	{
		PlaySelectSE();
		CloseDialog();
		buttonSelectState_ = ButtonSelectState.RIGHT_SELECTED;
	}

	// ボタンに表示する文字列の設定
	protected virtual void SetAllButtonsText()
	{
		SetButtonText(ButtonKind.BUTTON_LEFT, YES_TEXT_ID);
		SetButtonText(ButtonKind.BUTTON_RIGHT, NO_TEXT_ID);
	}

	// OKのボタンに表示する文字列IDを返す
	protected string GetOkTextId()
	{
		return OK_TEXT_ID;
	}

	// ボタンに表示する文字列を設定
	protected void SetButtonText(ButtonKind buttonPosition, string textId)
	{
		buttonObjectList_[buttonPosition].GetComponentInChildren<Text>().text =
			SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetText(textId);
	}

	// ボタンの関数を登録
	protected void SetOnClickFunctions()
	{
		// Indices 0 and 1 cast to the left and right kinds, matching the order used when the list
		// was filled.
		for (int i = 0; i < buttonObjectList_.Count; i++)
		{
			ButtonKind buttonPosition = (ButtonKind)i;
			SetOnClickFunction(buttonPosition);
		}
	}

	// ボタンのクリック関数を装着
	protected void SetOnClickFunction(ButtonKind buttonKind)
	{
		// AddListener appends, so each call on the same button adds one more listener.
		buttonObjectList_[buttonKind].GetComponent<Button>().onClick.AddListener(GetOnClickFunction(buttonKind));
	}

	// ボタンを表示
	protected void SetButtonVisible(ButtonKind buttonPosition, bool flag)
	{
		buttonObjectList_[buttonPosition].SetActive(flag);
	}

	// ボタンの状態を返す
	protected ButtonSelectState GetButtonSelectState()
	{
		return buttonSelectState_;
	}

	// ボタンの関数名をゲットする関数
	private UnityAction GetOnClickFunction(ButtonKind buttonPosition)
	{
		switch (buttonPosition)
		{
			case ButtonKind.BUTTON_LEFT:
				return OnLeftButtonClickCommon;
			case ButtonKind.BUTTON_RIGHT:
				return OnRightButtonClickCommon;
		}

		// Reached only for values other than the two defined kinds.
		return null;
	}

	// キャラ画像部分を表示するかどうかの設定をする
	protected void SetCharaImageActive(bool flag)
	{
		charaImageObject_.SetActive(flag);
	}

	// 選択したキャラを表示する
	protected void SetDisplaytCharaId(Define.CharaId charaId)
	{
		// イメージ情報を設定
		Image spriteImage = charaImageObject_.GetComponentInChildren<Image>();

		// The sprite path comes from MenuCommonData and is loaded synchronously from Resources
		// into the first Image under the character area.
		spriteImage.sprite = Resources.Load<Sprite>(MenuCommonData.GetCharaSpriteFilename(charaId));
	}

	// キャラのイメージを表示するかしないか
	protected virtual bool IsCharaImageActive() { return false; }
}
