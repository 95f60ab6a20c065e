/*
 * Drives every menu screen change as one coroutine: it fades out the screen being left, attaches
 * the next menu's script to the menu screen object, and waits until that menu reports it is ready
 * and until both the menu and main canvas faders finish. It then destroys the old menu component
 * and fades in again. State for a transition lives in the fields, and isChangingMenu_ stays true
 * from the first step to the last so other code can poll it. Which canvases fade depends on
 * whether either side of the change is MENU_NONE and on the active scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuController : SingletonMonoBehaviour<MenuController>
{
	/// <summary>
	/// The menu script currently attached; it is replaced in CreateMenuComponent and destroyed as
	/// prevMenu on the next transition.
	/// </summary>
	MenuBase currentMenu_;
	/// <summary>
	/// Readiness handshake: it is cleared before the next menu script is added and set through
	/// SetEnableTransitionFlag. ControlTransition waits frame by frame until it is true, so a menu
	/// that never sets it keeps the transition waiting.
	/// </summary>
	private bool enablesTransition_;
	MenuCommonData.MenuType currentMenuType_;
	/// <summary>
	/// Holds the caller's own list reference rather than a copy, so the Clear in ControlTransition
	/// empties the caller's list too.
	/// </summary>
	List<Define.CharaId> getCostumeList_;
	bool isChangingMenu_;

	private void Awake()
	{
		// メニュー操作は MenuController に統一しているので、他に MenuController があったら削除
		if (this != Instance)
		{
			Destroy(gameObject);
        }
	}

	public MenuCommonData.MenuType GetCurrentMenuType()
	{
		return currentMenuType_;
	}

	public bool IsChangingMenu()
	{
		return isChangingMenu_;
	}

	void OpenMenu(MenuCommonData.MenuType menuType)
	{
        StartCoroutine(ControlTransition(menuType));
	}

	void OpenCostumeGetMenu(List<Define.CharaId> costumeList)
	{
		// Stored before the transition starts because SetupCharacter is only sent once the new
		// menu exists and the fades have finished.
		getCostumeList_ = costumeList;
		OpenMenu(MenuCommonData.MenuType.MENU_GET_COSTUME);
	}

	IEnumerator ControlTransition(MenuCommonData.MenuType nextMenuType)
	{
		isChangingMenu_ = true;

        Debug.Log("[" + this.GetType() + "] change menu " + currentMenuType_ + " -> " + nextMenuType);
		
        // 次のメニューが存在するかをチェック
		bool isValidNextMenu = MenuCommonData.IsValidMenu(nextMenuType);

		// それぞれ定義の都合でこの時点で取っておく
		MenuCommonData.MenuType prevMenuType = currentMenuType_;
		MenuBase prevMenu = currentMenu_;

		// 前画面のフェードアウト開始
		StartFadeOut(currentMenuType_, nextMenuType);

		// If the next type is not valid, no script is added and there is no readiness wait; the
		// transition only fades and removes the old menu.
		if (isValidNextMenu)
		{
			enablesTransition_ = false;

			// メニュー画面作成
			CreateMenuComponent(nextMenuType);

			// 次のメニューのAwakeで、enablesTransition_ フラグを true にしてもらう
			while (enablesTransition_ == false)
			{
				yield return null;
			}
		}

        // フェード完了待ち

		MenuScreenFader menuFader = GameObject.FindWithTag(
			Define.GetTagName(Define.TagId.TAG_MENU_CANVAS)
		).GetComponent<MenuScreenFader>();

		// Faders are looked up by tag each time rather than cached. This waits for the fade-out
		// started above, first on the menu canvas and then on the main canvas.
		while (menuFader.IsFading())
		{
			yield return null;
		}


		MainScreenFader mainFader = GameObject.FindWithTag(
			Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS)
		).GetComponent<MainScreenFader>();

		while (mainFader.IsFading())
		{
			yield return null;
		}

		// 前画面の明示的な終了
		if (prevMenu != null)
		{
			// Destroys only the old MenuBase component, not the GameObject it sits on.
			Destroy(prevMenu);
		}

		if (isValidNextMenu)
		{
			// MenuScreenEnter で非表示化したオブジェクトを表示状態に戻す
			currentMenu_.SetAllObjectsActive(true);

			if (nextMenuType == MenuCommonData.MenuType.MENU_GET_COSTUME)
			{
				// GetCostumeメニューの初期化が完了したら、主人公の表示をセットする
				currentMenu_.SendMessage("SetupCharacter", getCostumeList_);
				// Because the field references the caller's list, this also empties the list that
				// was passed to OpenCostumeGetMenu.
				getCostumeList_.Clear();
			}
		}

		// Updated only now, so GetCurrentMenuType reports the old menu for the whole fade-out and
		// loading phase.
		currentMenuType_ = nextMenuType;

		// Fade-in is given both the previous and the new type so it can choose which canvases to
		// show.
		StartFadeIn(prevMenuType, currentMenuType_);

		menuFader = GameObject.FindWithTag(
			Define.GetTagName(Define.TagId.TAG_MENU_CANVAS)
		).GetComponent<MenuScreenFader>();

		while (menuFader.IsFading())
		{
			yield return null;
		}

		mainFader = GameObject.FindWithTag(
			Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS)
		).GetComponent<MainScreenFader>();

		while (mainFader.IsFading())
		{
			yield return null;
		}

		// Cleared only after both fade-ins have finished.
		isChangingMenu_ = false;
	}

	void CloseMenu()
	{
		// 空メニューに遷移
		StartCoroutine(ControlTransition(MenuCommonData.MenuType.MENU_NONE));
	}

	void CreateMenuComponent(MenuCommonData.MenuType menuType)
	{
		// This assignment is what ControlTransition reads as currentMenu_ once the readiness wait
		// ends.
		currentMenu_ = AddMenuScriptToObject(menuType);
        currentMenu_.SetMenuType(menuType);
	}

	MenuBase AddMenuScriptToObject(MenuCommonData.MenuType menuType)
	{
		GameObject obj = MenuCommonData.GetMenuScreenObject();

		// Each menu type maps to one MenuBase subclass. The thirteen how-to-play and help types
		// all get HowToPlayCommonMenu, and CreateMenuComponent then passes the specific type on
		// through SetMenuType.
		switch (menuType)
		{
			case MenuCommonData.MenuType.MENU_OPTION_TOP:
			{
				return obj.AddComponent<OptionMenu>();
			}
			case MenuCommonData.MenuType.MENU_MASTER_SELECT:
			{
				return obj.AddComponent<MasterSelectMenu>();
			}
			case MenuCommonData.MenuType.MENU_HOW_TO_PLAY_TOP:
			{
				return obj.AddComponent<HowToPlayTopMenu>();
			}
			case MenuCommonData.MenuType.MENU_HOW_TO_PLAY_1:
			case MenuCommonData.MenuType.MENU_HOW_TO_PLAY_2:
			case MenuCommonData.MenuType.MENU_HOW_TO_PLAY_4:
			case MenuCommonData.MenuType.MENU_HOW_TO_PLAY_5:
			case MenuCommonData.MenuType.MENU_HOW_TO_PLAY_6:
			case MenuCommonData.MenuType.MENU_HOW_TO_PLAY_7:
			case MenuCommonData.MenuType.MENU_HELP_MEAL_COMMAND:
			case MenuCommonData.MenuType.MENU_HELP_PLAY_COMMAND:
			case MenuCommonData.MenuType.MENU_HELP_DIAPER_COMMAND:
			case MenuCommonData.MenuType.MENU_HELP_SLEEP_COMMAND:
			case MenuCommonData.MenuType.MENU_HELP_TREATMENT:
			case MenuCommonData.MenuType.MENU_HELP_PARAMETER:
			case MenuCommonData.MenuType.MENU_HELP_COSTUME:
			{
				return obj.AddComponent<HowToPlayCommonMenu>();
			}
			case MenuCommonData.MenuType.MENU_HOW_TO_CARE_COMMAND:
			{
				return obj.AddComponent<CommandHelpTopMenu>();
			}
			case MenuCommonData.MenuType.MENU_USER_POLICY:
			{
				return obj.AddComponent<UserPolicyMenu>();
			}
			case MenuCommonData.MenuType.MENU_CREDIT:
			{
				return obj.AddComponent<CreditMenu>();
			}
			case MenuCommonData.MenuType.MENU_PARAMETER_CHECK:
			{
				return obj.AddComponent<ParameterCheckMenu>();
			}
			case MenuCommonData.MenuType.MENU_GALLERY:
			{
				return obj.AddComponent<CostumeChangeMenu>();
			}
			case MenuCommonData.MenuType.MENU_GET_COSTUME:
			{
				return obj.AddComponent<CostumeGetMenu>();
			}
			case MenuCommonData.MenuType.MENU_GAME_OVER:
			{
				return obj.AddComponent<GameOverMenu>();
			}
			case MenuCommonData.MenuType.MENU_GAME_CLEAR:
			{
				return obj.AddComponent<GameClearMenu>();
			}
			default:
			{
				// Unknown types log an error and reach the null return below.
				Debug.LogError("[" + this.GetType() + "] AddScriptToMenu() Error: invaid menuType" + menuType);
				break;
			}
		}

		return null;
	}

	/// <summary>
	/// Readiness callback for the menu being created; ControlTransition polls the flag it sets.
	/// </summary>
	void SetEnableTransitionFlag(bool flag)
	{
		enablesTransition_ = flag;
	}

	Canvas GetCanvas(Define.TagId tagId)
	{
		return GameObject.FindWithTag(Define.GetTagName(tagId)).GetComponent<Canvas>();
	}

	void StartFadeIn(MenuCommonData.MenuType prevMenuType, MenuCommonData.MenuType currentMenuType)
	{
		// Arriving at MENU_NONE means no menu remains, so the base screens fade back in. That is
		// the main canvas with an area flag, plus the title background canvases in the title scene
		// or both player canvases in the main scene. Any other target only fades the menu canvas
		// in.
		if (currentMenuType == MenuCommonData.MenuType.MENU_NONE)
		{
			MessageSender.SendWithTag<uint>(
				Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS),
				"StartFadeIn",
				GetFadeFlag(prevMenuType, currentMenuType)
			);

			if (Define.IsActiveScene(Define.SceneId.SCENE_TITLE))
			{
				MessageSender.SendWithTagMulti(
					Define.GetTagName(Define.TagId.TAG_TITLE_BG_CANVAS),
					"StartFadeIn"
				);

			}
			else if (Define.IsActiveScene(Define.SceneId.SCENE_MAIN))
			{
				MessageSender.SendWithTag(
					Define.GetTagName(Define.TagId.TAG_PLAYER_CANVAS),
					"StartFadeIn"
				);
				MessageSender.SendWithTag(
					Define.GetTagName(Define.TagId.TAG_PLAYER_BG_CANVAS),
					"StartFadeIn"
				);
			}
		}
		else
		{
			MessageSender.SendWithTag(
				Define.GetTagName(Define.TagId.TAG_MENU_CANVAS),
				"StartFadeIn"
			);
		}
	}

	void StartFadeOut(MenuCommonData.MenuType currentMenuType, MenuCommonData.MenuType nextMenuType)
	{
		// Leaving MENU_NONE means a menu is opening over the base screens, so those fade out; this
		// mirrors StartFadeIn.
		if (currentMenuType == MenuCommonData.MenuType.MENU_NONE)
		{
			MessageSender.SendWithTag<uint>(
				Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS),
				"StartFadeOut",
				GetFadeFlag(currentMenuType, nextMenuType)
			);

			if (Define.IsActiveScene(Define.SceneId.SCENE_TITLE))
			{
				MessageSender.SendWithTagMulti(
					Define.GetTagName(Define.TagId.TAG_TITLE_BG_CANVAS),
					"StartFadeOut"
				);
			}
			else if (Define.IsActiveScene(Define.SceneId.SCENE_MAIN))
			{
				MessageSender.SendWithTag(
					Define.GetTagName(Define.TagId.TAG_PLAYER_CANVAS),
					"StartFadeOut"
				);
				MessageSender.SendWithTag(
					Define.GetTagName(Define.TagId.TAG_PLAYER_BG_CANVAS),
					"StartFadeOut"
				);
			}
		}
		else
		{
			MessageSender.SendWithTag(
				Define.GetTagName(Define.TagId.TAG_MENU_CANVAS),
				"StartFadeOut"
			);
		}
	}

	uint GetFadeFlag(MenuCommonData.MenuType prevMenuType, MenuCommonData.MenuType nextMenuType)
	{
		// Example: opening MENU_GALLERY from MENU_NONE in the main scene is true for both, so 6 is
		// returned. The same change in the title scene fails on MENU_NONE and gives the ALL area
		// value.
		if (ExistsStatus(prevMenuType) && ExistsStatus(nextMenuType))
		{
			return 6u;
		}

		return (uint)MainScreenFader.AreaType.ALL;
	}

	/// <summary>
	/// True for the three menus listed below, and for MENU_NONE only while the main scene is
	/// active.
	/// </summary>
	bool ExistsStatus(MenuCommonData.MenuType menuType)
	{
		switch (menuType)
		{
			case MenuCommonData.MenuType.MENU_NONE:
			{
				return Define.IsActiveScene(Define.SceneId.SCENE_MAIN);
			}
			case MenuCommonData.MenuType.MENU_PARAMETER_CHECK:
			case MenuCommonData.MenuType.MENU_GALLERY:
			case MenuCommonData.MenuType.MENU_GET_COSTUME:
			{
				return true;
			}
		}

		return false;
	}

	void ClearMenuType()
	{
		// Resets the type only, with no transition, no fade and no destroying of currentMenu_.
		currentMenuType_ = MenuCommonData.MenuType.MENU_NONE;
	}
}
