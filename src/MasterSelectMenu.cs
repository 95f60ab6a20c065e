/*
 * Lets the player pick the master's gender from two characters, CHID_MASTER_M then CHID_MASTER_F.
 * Only the gender-select message is shown, with its text taken from main text index 0. UpdateMenu
 * is overridden empty, so no per-frame update runs for this menu. The chosen ID is turned into a
 * gender for a MasterSelectDialog, and the bottom button closes the menu.
 */
using System.Collections.Generic;
using UnityEngine;

// マスター性別選択メニュークラス
public class MasterSelectMenu : SwipeCharacterMenuBase
{
    // 更新処理（何もしない）
    protected override void UpdateMenu()
    {
    }

    // 初期化
    protected override void Initialize()
    {
        base.Initialize();

        // 表示パラメータを一括設定
        SetCharacterShowParam(false, false, false, true);

        // 各種表示をセットアップ
        List<Define.CharaId> charaIdList = new List<Define.CharaId>
        {
            Define.CharaId.CHID_MASTER_M,
            Define.CharaId.CHID_MASTER_F,
        };
        SetupCharacter(charaIdList);

        // オブジェクト表示設定
        SetGenderObjectActive(GenderSwitchObjectsController.SwitchObjectType.COSTUME_COUNT, false);
        SetGenderObjectActive(GenderSwitchObjectsController.SwitchObjectType.CURRENT_GENDER, false);
        SetGenderObjectActive(GenderSwitchObjectsController.SwitchObjectType.GENDER_SELECT_MESSAGE, true);
        SetGenderObjectActive(GenderSwitchObjectsController.SwitchObjectType.COSTUME_GET_MESSAGE, false);

        // メッセージをセット
        SetGenderSelectMessage(TextDatabaseSystem.Instance.GetText(GetMainTextId(0)));
    }

    // 選択時のダイアログにスクリプトを渡す
    protected override void AddScriptToDialog(ref GameObject dialogObject, Define.CharaId charaId)
    {
        var dialog = dialogObject.AddComponent<MasterSelectDialog>();
        // Any ID other than CHID_MASTER_M maps to female.
        PlayerStatusManager.Gender gender = (charaId == Define.CharaId.CHID_MASTER_M) ?
            PlayerStatusManager.Gender.GENDER_MALE : PlayerStatusManager.Gender.GENDER_FEMALE;
        dialog.SetMasterGender(gender);
    }

    // ボタンクリック時の処理
    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        CloseMenu();
    }
}
