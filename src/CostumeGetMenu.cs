/*
 * Shows the costume-unlock grid with the bottom button hidden and only the unlock message visible,
 * its text taken from main text index 0. It also makes the TITLE main button non-interactive by
 * sending a message to the main canvas. Character IDs are sorted with Compare before the base lays
 * them out.
 */
using System.Collections.Generic;
using UnityEngine;

// コスチューム解放メニュークラス
public class CostumeGetMenu : SwipeCharacterMenuBase
{
    // 初期化
    protected override void Initialize()
    {
        base.Initialize();

        // 表示パラメータを一括設定
        SetCharacterShowParam(false, false, true, true);

        // ボタン非表示
        SetButtonVisible(false);

        // オブジェクト表示設定
        SetGenderObjectActive(GenderSwitchObjectsController.SwitchObjectType.COSTUME_COUNT, false);
        SetGenderObjectActive(GenderSwitchObjectsController.SwitchObjectType.CURRENT_GENDER, false);
        SetGenderObjectActive(GenderSwitchObjectsController.SwitchObjectType.GENDER_SELECT_MESSAGE, false);
        SetGenderObjectActive(GenderSwitchObjectsController.SwitchObjectType.COSTUME_GET_MESSAGE, true);

        // メッセージをセット
        SetCostumeGetMessage(TextDatabaseSystem.Instance.GetText(GetMainTextId(0)));

        // メニューキャンセルボタン消去
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS), "SetButtonInteractive", new object[] { (int)MainButtonsController.MainButtonType.TITLE, false });
    }

    // 選択時のダイアログにスクリプトを渡す
    protected override void AddScriptToDialog(ref GameObject dialogObject, Define.CharaId charaId)
    {
        // Adds a new CostumeGetDialog to the dialog object and gives it the chosen character ID.
        var dialog = dialogObject.AddComponent<CostumeGetDialog>();
        dialog.SetCharaId(charaId);
    }

    // キャラ表示のセットアップ
    protected override void SetupCharacter(List<Define.CharaId> charaIdList)
    {
        // ID順でソート
        // The sort changes the caller's list in place before the base class lays it out.
        charaIdList.Sort(Compare);
        base.SetupCharacter(charaIdList);
    }
}
