using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// メニュー基底クラス.
/// </summary>
public abstract class MenuBase : MonoBehaviour
{
	/// <summary>
	/// メニューコモンパーツ種類.
	/// </summary>
	public enum CommonResourceType
	{
		TITLE,			// 画面タイトル
		MESSAGE_BG,		// メッセージ背景
		BUTTON,			// ボタン
		MAX				// 最大
	}

	/// <summary>
	/// ボタンオブジェクト.
	/// </summary>
	MenuCommonButton button_;

	/// <summary>
	/// プレハブのリソースデータ配列.
	/// </summary>
	private Dictionary<MenuCommonData.ChildObjectType, ResourceRequest> resourceRequestList_;

	/// <summary>
	/// 子オブジェクト配列.
	/// </summary>
	private Dictionary<MenuCommonData.ChildObjectType, GameObject> objectList_;

	/// <summary>
	/// 子オブジェクト生成済みフラグ.
	/// </summary>
	private bool isCompletedChildCreate_;

	/// <summary>
	/// メニュータイプ.
	/// </summary>
	private MenuCommonData.MenuType menuType_;

	/// <summary>
	/// メニューコントローラーオブジェクト.
	/// メニューオブジェクトの親で作っていない特別なオブジェクトに処理をさせたい際に使用.
	/// </summary>
	GameObject menuController_;

	/// <summary>
	/// タイトルテキストのオブジェクトの親の名前.
	/// 後ろに_[メニューID]を結合して使用.
	/// </summary>
	private readonly string TITLE_TEXT_PARENT_OBJECT_NAME = "AreaObject/AreaTitle/BgTitle";

	/// <summary>
	/// タイトルテキストのオブジェクトの名前.
	/// </summary>
	private readonly string TITLE_TEXT_OBJECT_NAME = "LabelTitle";

	/// <summary>
	/// 初期のボタンテキストID.
	/// 基本このままメニューに戻る。
	/// </summary>
	private readonly string BUTTON_DEFAULT_TEXT_ID = "SYS_common_return";

	/// <summary>
	/// タイトルへ戻る時のボタンテキストID.
	/// </summary>
	private readonly string BUTTON_TITLE_TEXT_ID = "SYS_common_return_title";

	/// <summary>
	/// ボタンが表示されるかどうか.
	/// </summary>
	bool isButtonVisible_ = true;

	/// <summary>
	/// Update処理.
	/// </summary>
	protected void Update()
	{
		// 子オブジェクトが作られたらこちらの処理を走らせる
		if (isCompletedChildCreate_)
		{
			// UpdateMenu runs only after the child objects are created and initialized, so
			// subclasses can use GetChildObject safely.
			UpdateMenu();
		}
	}

	/// <summary>
	/// メニューの更新処理、各メニューで共通処理が必要なら実装する
	/// </summary>
	protected virtual void UpdateMenu()
	{
	}

	/// <summary>
	/// デフォルトメニューのロード.
	/// </summary>
	protected virtual void Awake() 
	{
		// メニューコントローラー保持しておく
		menuController_ = GameObject.FindWithTag(Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER));
		
		// 子オブジェクトコントロール処理
		StartCoroutine(ControlLoading());
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	public void OnDestroy()
	{
		// 子オブジェクトの終了処理
		DestroyChildrenObjects();
	}

	/// <summary>
	/// 子オブジェクトロード処理.
	/// </summary>
	/// <returns>待ち</returns>
	protected IEnumerator ControlLoading()
	{
		// 生成終了(生成する前にはfalse)
		isCompletedChildCreate_ = false;

		// プレハブロード
		LoadPrefab();

		// プレハブロードが終わるまで待機
		while (!IsCompletedLoading())
		{
			// The wait is one frame at a time until every async load reports isDone.
			yield return null;
		}

		// 子オブジェクトを生成
		CreateChildrenObjects();

		// 初期化
		Initialize();

		// 子オブジェクトを非表示にしておく
		SetAllObjectsActive(false);

		// メニューコントローラーに、トランジションを行えるように呼びますよのメッセージ送信（子オブジェクト生成完了後に送る必要がある）
		menuController_.SendMessage("SetEnableTransitionFlag", true);

		// 生成終了
		isCompletedChildCreate_ = true;
	}

	/// <summary>
	/// プレハブロードが終了したかどうか.
	/// </summary>
	/// <returns>プレハブロードが終了したかどうかのフラグ.終了(true), 未終了(false)</returns>
	protected virtual bool IsCompletedLoading()
	{
		// プレハブロード終了したか
		foreach (ResourceRequest resource in resourceRequestList_.Values)
		{
			// If no load request was added, the dictionary is null and this throws, so LoadPrefab
			// must add at least one request.
			if (resource.isDone == false)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// プレハブロードを設定する.
	/// </summary>
	protected virtual void LoadPrefab()
	{
		// 必要なプレハブ追加ロード
		AddPrefabLoadRequest(MenuCommonData.ChildObjectType.PAGE_TITLE);
		AddPrefabLoadRequest(MenuCommonData.ChildObjectType.MESSAGE_BG);
		AddPrefabLoadRequest(MenuCommonData.ChildObjectType.BOTTOM_BUTTON);
	}

	/// <summary>
	/// プレハブロードリクエストの設定.
	/// objectAreaType...抽象メニューのクラス内で定義しているオブジェクトエリアタイプ.
	/// </summary>
	/// <param name="objectType">ObjectAreaType</param>
	protected void AddPrefabLoadRequest(MenuCommonData.ChildObjectType objectType)
	{
		if (resourceRequestList_ == null)
		{
			resourceRequestList_ = new Dictionary<MenuCommonData.ChildObjectType, ResourceRequest>();
		}

		// Each child type may be requested only once. Dictionary.Add throws on a duplicate key.
		resourceRequestList_.Add(objectType, Resources.LoadAsync(MenuCommonData.GetPrefabName(objectType)));
	}

	/// <summary>
	/// 子オブジェクトの生成.
	/// </summary>
	protected virtual void CreateChildrenObjects()
	{
		// ロードしたリソースを配置していく処理を行う(シーン上に配置してはならない)
		foreach (MenuCommonData.ChildObjectType objectType in resourceRequestList_.Keys)
		{
			// One child object is created for each requested prefab, placed under the area given
			// for its type.
			AddChildObject(objectType);
		}
	}

	/// <summary>
	/// 子オブジェクトの追加.
	/// objectAreaType...抽象メニューのクラス内で定義しているオブジェクトエリアタイプ.
	/// </summary>
	/// <param name="objectType">ObjectAreaType</param>
	protected void AddChildObject(MenuCommonData.ChildObjectType objectType)
	{
		if (objectList_ == null)
		{
			objectList_ = new Dictionary<MenuCommonData.ChildObjectType, GameObject>();
		}

		// 指定の親オブジェクトの下を指定して子オブジェクトを生成する
		objectList_.Add(objectType,
			Instantiate((GameObject)resourceRequestList_[objectType].asset, MenuCommonData.GetAreaObjectTransform(MenuCommonData.GetObjectCreateArea(objectType))));

		// 子オブジェクト名を「オブジェクト名_[メニューID]」にして衝突しないようにする
		objectList_[objectType].name = resourceRequestList_[objectType].asset.name + "_" + MenuCommonData.GetMenuId(menuType_);
	}

	/// <summary>
	/// 子オブジェクトの初期化処理.
	/// 継承先で別途定義するのが望ましい場合もあるのでメソッドがvirtual.
	/// </summary>
	protected virtual void Initialize()
	{
		// メインテキストの設定
		if(objectList_.ContainsKey(MenuCommonData.ChildObjectType.PAGE_TITLE))
		{
			// メニューのタイトルテキストをセット
			SetMainTitleText(GetTitleTextId());
		}

		// ボタンの設定
		button_ = objectList_[MenuCommonData.ChildObjectType.BOTTOM_BUTTON].AddComponent<MenuCommonButton>();

		SetButtonText(GetButtonTextId());
		SetButtonOnClickFunction();
	}

	/// <summary>
	/// 子オブジェクトの終了処理.
	/// 継承先で別途定義するのが望ましい場合もあるのでメソッドがvirtual.
	/// </summary>
	protected virtual void DestroyChildrenObjects()
	{
		// This runs from OnDestroy. If the menu is destroyed before loading finishes, objectList_
		// is still null and there is nothing to destroy.
		if (objectList_ == null)
		{
			return;
		}
		foreach (GameObject obj in objectList_.Values)
		{
			Destroy(obj);
		}
	}

	/// <summary>
	/// メニューのタイトルテキストIDを取得する.
	/// </summary>
	/// <param name="index">どの表示するテキストかインデックス</param>
	/// <returns>テキストID</returns>
	protected virtual string GetTitleTextId(int index = 0)
	{
		// 指定のメニュータイプからテキストIDを取得する
		return MenuCommonData.GetMenuTitleTextId(menuType_, index);
	}

	/// <summary>
	/// メインテキストのテキストIDを取得する.
	/// </summary>
	/// <param name="index">どの表示するテキストかインデックス</param>
	/// <returns>テキストID</returns>
	protected virtual string GetMainTextId(int index = 0)
	{
		// 指定のメニュータイプからテキストIDを取得する
		return MenuCommonData.GetMenuMainTextId(menuType_, index);
	}

	/// <summary>
	/// ボタンのテキストIDを取得する.
	/// </summary>
	/// <returns>テキストID</returns>
	protected virtual string GetButtonTextId()
	{
		return BUTTON_DEFAULT_TEXT_ID;
	}

	/// <summary>
	/// ボタンが押された時の処理.
	/// </summary>
	private void OnButtonClickCommon()
	{
		// 押せない状態だったら処理しない
		if (!MenuCommonData.CanExecuteButtonOnClick(gameObject.scene.name))
		{
			// Clicks made while the scene forbids button input are dropped before reaching
			// subclasses.
			return;
		}

		// メニューが行うボタン処理
		OnButtonClick();
	}

	/// <summary>
	/// 継承先が行うボタン押した際の処理(継承先での処理が必要になったらオーバーライドして呼んでくだい).
	/// </summary>
	protected virtual void OnButtonClick()
	{
		// Overrides must call the base so that the select SE still plays.
		button_.PlaySelectSE();
	}

	/// <summary>
	/// メインタイトルテキストの設定.
	/// </summary>
	/// <param name="textId">テキストID</param>
	protected void SetMainTitleText(string textId)
	{
		// A null or empty ID leaves the title untouched.
		if (string.IsNullOrEmpty(textId))
		{
			return;
		}

		// テキストを設定する親のオブジェクトを取得
		GameObject parentObject = transform.Find(TITLE_TEXT_PARENT_OBJECT_NAME + "_" + MenuCommonData.GetMenuId(menuType_)).gameObject;

		// テキストを設定するオブジェクトを取得
		GameObject labelObject = parentObject.transform.Find(TITLE_TEXT_OBJECT_NAME).gameObject;

		// テキストを取得し設定
		labelObject.GetComponent<Text>().text = SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetText(textId);
	}

	/// <summary>
	/// ボタンのテキストを設定する.
	/// </summary>
	/// <param name="textId">テキストID</param>
	protected void SetButtonText(string textId)
	{
		button_.SetButtonMainText(textId);
	}

	/// <summary>
	/// タイトルへ戻るボタンのテキストIDを取得する.
	/// </summary>
	protected string GetGoToTitleTextId()
	{
		return BUTTON_TITLE_TEXT_ID;
	}

	/// <summary>
	/// ボタンの押した際の処理を設定する.
	/// </summary>
	private void SetButtonOnClickFunction()
	{
		button_.SetOnClickFunction(OnButtonClickCommon);
	}

	/// <summary>
	/// ボタンの表示することを設定する.
	/// 注：ボタンの表示・非表示は子オブジェクトの生成完了後に行う必要が有る為、それより後に呼ぶこと
	/// </summary>
	/// <param name="flag">表示フラグ(するかどうか true : 表示, false : 非表示)</param>
	protected void SetButtonVisible(bool flag)
	{
		// This only stores the flag. It takes effect on the next SetAllObjectsActive(true).
		isButtonVisible_ = flag;
	}

	/// <summary>
	/// ボタンを押せるか設定する.
	/// </summary>
	/// <param name="flag">ボタンを押せるかのフラグ（押せる：true 押せない:false）</param>
	protected void SetButtonInteractive(bool flag)
	{
		button_.SetInteractable(flag);
	}

	/// <summary>
	/// 次のメニューへ遷移する.
	/// </summary>
	/// <param name="nextMenuType">次のメニューのメニュータイプ</param>
	protected void GoToNextMenu(MenuCommonData.MenuType nextMenuType)
	{
		// 新しいメニューを開くメッセージを送る
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER), "OpenMenu", nextMenuType);
	}

	/// <summary>
	/// メニューを閉じる.
	/// </summary>
	protected void CloseMenu()
	{
		// メニューを閉じる
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER), "CloseMenu");
	}

	/// <summary>
	/// 次のシーンへ遷移する.
	/// </summary>
	/// <param name="sceneId">次のシーンID</param>
	protected void GoToNextScene(Define.SceneId sceneId)
	{
		// シーン遷移のメッセージを送る
		MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SCENE_CONTROLLER), "ChangeScene", sceneId);
	}

	/// <summary>
	/// 現在の性別を取得する.
	/// </summary>
	/// <returns>プレイヤーの性別</returns>
	protected PlayerStatusManager.Gender GetCurrentGender()
	{
		// ゲーム状態クラスにアクセスして、現在の性別を取得する
		return SingletonMonoBehaviour<GameController>.Instance.GetPlayerGender();
	}

	/// <summary>
	/// 指定オブジェクトを取得する.
	/// </summary>
	/// <param name="objectType">オブジェクトタイプ</param>
	/// <returns>ゲームオブジェクト</returns>
	protected GameObject GetChildObject(MenuCommonData.ChildObjectType objectType)
	{
		// This throws if the type was never requested in LoadPrefab.
		return objectList_[objectType];
	}

	/// <summary>
	/// メニュータイプを設定する.
	/// </summary>
	/// <param name="menuType">メニュータイプ</param>
	public void SetMenuType(MenuCommonData.MenuType menuType)
	{
		menuType_ = menuType;
	}

	/// <summary>
	/// メニュータイプを取得する.
	/// </summary>
	/// <returns>メニュータイプ</returns>
	protected MenuCommonData.MenuType GetMenuType()
	{
		return menuType_;
	}

	/// <summary>
	/// 子オブジェクトのアクティブ状態を設定する.
	/// </summary>
	/// <param name="flag">アクティブフラグ(アクティブ状態 : true, 非アクティブ状態 : false)</param>
	public void SetAllObjectsActive(bool flag)
	{
		// 全オブジェクト設定する
		foreach (KeyValuePair<MenuCommonData.ChildObjectType, GameObject> objData in objectList_)
		{
			// ボタンが非表示に設定されているなら、有効化しない
			if (objData.Key == MenuCommonData.ChildObjectType.BOTTOM_BUTTON && isButtonVisible_ == false && flag == true)
			{
				continue;
			}

			objData.Value.SetActive(flag);
		}
	}
}
