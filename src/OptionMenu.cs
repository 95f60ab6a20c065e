/*
 * Requests the back button and option buttons prefabs without calling base.LoadPrefab, and closes
 * itself when the back button is clicked.
 */
using UnityEngine;

//-------------------------------------------------------------
// Description : オプションメニュー
//-------------------------------------------------------------
public class OptionMenu : MenuBase
{
    // プレハブのリクエストを追加し、読み込みを開始
    protected override void LoadPrefab()
    {
        // ボタンと一緒に読み込みを開始する
        AddPrefabLoadRequest(MenuCommonData.ChildObjectType.BOTTOM_BUTTON);   // 戻るボタン
        AddPrefabLoadRequest(MenuCommonData.ChildObjectType.OPTION_BUTTONS);  // オプションボタン
    }

    // ボタンクリック時の処理
    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        CloseMenu();
    }
}
