//-------------------------------------------------------------
// Description : 遊び方の各説明メニュー
//-------------------------------------------------------------
public class HowToPlayCommonMenu : SwipeTextMenuBase
{
    //--------------------------------
    // privateメンバ関数
    //--------------------------------
    // ボタンクリック時の処理
    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        // The destination depends on this menu's own type, so one class serves both the
        // how-to-play pages and the care help pages.
        GoToNextMenu(GetReturnMenuType());
    }

    // 操作ヘルプメニューの場合は、どちらのメニューに戻るかを取得
    MenuCommonData.MenuType GetReturnMenuType()
    {
        // 該当メニューの場合は戻るメニューを変更
        switch (GetMenuType())
        {
            // These six return the same menu as the fallback after the switch; only the help group
            // below changes the destination.
            case MenuCommonData.MenuType.MENU_HOW_TO_PLAY_1: // 操作ヘルプ(基)
            case MenuCommonData.MenuType.MENU_HOW_TO_PLAY_2: // 状態異常
            case MenuCommonData.MenuType.MENU_HOW_TO_PLAY_4: // ゲームオーバー
            case MenuCommonData.MenuType.MENU_HOW_TO_PLAY_5: // 各ゾーン
            case MenuCommonData.MenuType.MENU_HOW_TO_PLAY_6: // クリア条件
            case MenuCommonData.MenuType.MENU_HOW_TO_PLAY_7: // タイトル
                return MenuCommonData.MenuType.MENU_HOW_TO_PLAY_TOP;
            // The seven command help pages return to MENU_HOW_TO_CARE_COMMAND rather than the
            // how-to-play top.
            case MenuCommonData.MenuType.MENU_HELP_MEAL_COMMAND: // 操作説明
            case MenuCommonData.MenuType.MENU_HELP_PLAY_COMMAND: // 操作説明
            case MenuCommonData.MenuType.MENU_HELP_DIAPER_COMMAND: // 操作説明
            case MenuCommonData.MenuType.MENU_HELP_SLEEP_COMMAND: // 操作説明
            case MenuCommonData.MenuType.MENU_HELP_TREATMENT: // 操作説明
            case MenuCommonData.MenuType.MENU_HELP_PARAMETER: // 操作説明
            case MenuCommonData.MenuType.MENU_HELP_COSTUME: // 操作説明
                // Returning here skips the fallback, so a type must be listed in this group to
                // reach the care menu.
                return MenuCommonData.MenuType.MENU_HOW_TO_CARE_COMMAND;
        }
        // 上記以外は普通に返す
        return MenuCommonData.MenuType.MENU_HOW_TO_PLAY_TOP;
    }
}
