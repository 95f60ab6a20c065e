/*
 * Builds a scrolling button menu with one button for each MenuType from MENU_HELP_MEAL_COMMAND
 * through MENU_HELP_COSTUME, in enum order, each added with the flag true. Its own bottom button
 * leads back to MENU_HOW_TO_PLAY_TOP.
 */
using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------
// Description : コマンドヘルプトップメニュー
//-------------------------------------------------------------
// 各操作説明のボタン
public class CommandHelpTopMenu : ScrollButtonMenuBase
{
    //--------------------------------
    // publicメンバ関数
    //--------------------------------
    // ボタン追加処理
    protected override void Initialize()
    {
        base.Initialize();

        // 説明メニューのID追加
        for (int i = (int)MenuCommonData.MenuType.MENU_HELP_MEAL_COMMAND; i <= (int)MenuCommonData.MenuType.MENU_HELP_COSTUME; i++)
        {
            // Relies on the help types being consecutive in the enum, so any value inserted
            // between the two bounds also gets a button.
            var menuType = (MenuCommonData.MenuType)i;
            AddButton(menuType, true);
        }
    }

    //--------------------------------
    // privateメンバ関数
    //--------------------------------
    // ボタンクリック時の処理
    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        GoToNextMenu(MenuCommonData.MenuType.MENU_HOW_TO_PLAY_TOP);
    }
}
