/*
 * Builds a scrolling button menu with one button for each MenuType from MENU_HOW_TO_PLAY_1 through
 * MENU_HOW_TO_PLAY_7, in enum order, each added with the flag false. The bottom button returns to
 * MENU_OPTION_TOP.
 */
using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------
// Description : 遊び方メニュー
//-------------------------------------------------------------
// 各説明ボタン
public class HowToPlayTopMenu : ScrollButtonMenuBase
{
    //--------------------------------
    // publicメンバ関数
    //--------------------------------
    // ボタン追加処理
    protected override void Initialize()
    {
        base.Initialize();

        // 説明メニューのID追加
        for (int i = (int)MenuCommonData.MenuType.MENU_HOW_TO_PLAY_1; i <= (int)MenuCommonData.MenuType.MENU_HOW_TO_PLAY_7; i++)
        {
            // Every enum value between the two bounds becomes a button, so these pages must stay
            // consecutive in the enum.
            var menuType = (MenuCommonData.MenuType)i;
            AddButton(menuType, false);
        }
    }

    //--------------------------------
    // privateメンバ関数
    //--------------------------------
    // ボタンクリック時の処理
    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        GoToNextMenu(MenuCommonData.MenuType.MENU_OPTION_TOP);
    }
}
