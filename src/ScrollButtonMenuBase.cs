/*
 * Base for help menus that list buttons in a scroll area. It loads the scroll controller prefab on
 * top of MenuBase's defaults. Initialize switches that controller to button mode. Derived classes
 * can then call AddButton, which needs areaController_ from Initialize; each added button is given
 * a HowToPlayCommonButton set to a menu type and icon flag.
 */
using UnityEngine;


/// <summary>
/// ヘルプ系ボタンページ基底クラス.
/// </summary>
public abstract class ScrollButtonMenuBase : MenuBase
{
	/// <summary>
	/// スクロールエリア制御コントローラー.
	/// </summary>
	private ScrollAreaController areaController_;

	/// <summary>
	/// プレハブロード.
	/// </summary>
	protected override void LoadPrefab()
	{
		// Keeps the title, message background and bottom button requests. AddPrefabLoadRequest
		// uses Dictionary.Add, so requesting the same type twice throws.
		base.LoadPrefab();

		AddPrefabLoadRequest(MenuCommonData.ChildObjectType.SCROLL_TEXT_CONTROLLER);
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	protected override void Initialize()
	{
		// 基底クラスの初期化
		base.Initialize();

		// スクロール配置コントローラー
		areaController_ = GetChildObject(MenuCommonData.ChildObjectType.SCROLL_TEXT_CONTROLLER).GetComponent<ScrollAreaController>();

		// オブジェクトの非表示設定
		areaController_.SetChildObjectActive(ScrollAreaController.ChildObjectType.SCROLL_TEXT, false);
		areaController_.SetChildObjectActive(ScrollAreaController.ChildObjectType.CHECK_BOX, false);
		// Only the button list stays visible, with the text and check box hidden.
		areaController_.SetChildObjectActive(ScrollAreaController.ChildObjectType.SCROLL_BUTTON, true);
	}

	/// <summary>
	/// ボタンの追加処理.
	/// </summary>
	protected void AddButton(MenuCommonData.MenuType menuType, bool isIconActive)
	{
		// スクロールコントローラーで管理しているボタンを追加
		GameObject areaButtonObject = areaController_.AddButton();

		// 追加したボタンにスクリプトコンポーネントを追加
		HowToPlayCommonButton howToPlayButton = areaButtonObject.AddComponent<HowToPlayCommonButton>();

		// ボタンのパラメータ設定
		howToPlayButton.SetButtonParam(menuType, isIconActive);
	}
}
