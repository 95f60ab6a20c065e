/*
 * Sets up the costume change grid. It shows the costume count and the current gender, builds one
 * ordered list of character IDs, lays that list out with SetupCharacter and reports how many of
 * its costumes are unlocked out of its length. The list is built by splitting IDs by gender and
 * sorting each half with Compare. For each page it then takes up to half a page of male IDs
 * followed by the same slice of female IDs. Clicking the character already in use only plays a
 * warning sound, and any other character goes to the base handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// コスチューム変更メニュークラス
public class CostumeChangeMenu : SwipeCharacterMenuBase
{
    // 初期化
    protected override void Initialize()
    {
        base.Initialize();

        // 表示パラメータを一括設定
        SetCharacterShowParam(true, true, false, false);

        // オブジェクト表示設定
        SetGenderObjectActive(GenderSwitchObjectsController.SwitchObjectType.COSTUME_COUNT, true);
        SetGenderObjectActive(GenderSwitchObjectsController.SwitchObjectType.CURRENT_GENDER, true);
        SetGenderObjectActive(GenderSwitchObjectsController.SwitchObjectType.GENDER_SELECT_MESSAGE, false);
        SetGenderObjectActive(GenderSwitchObjectsController.SwitchObjectType.COSTUME_GET_MESSAGE, false);

        // 男女切り替えオブジェクトのセットアップ
        SetCurrentGender();

        // キャラリストの準備
        List<Define.CharaId> charaIdList = new List<Define.CharaId>();
        // The same filled list feeds both SetupCharacter and the unlocked count, so its length is
        // the total shown.
        GetCharaIdList(ref charaIdList);

        // キャラ表示のセットアップ
        SetupCharacter(charaIdList);

        // コスチューム数の設定
        SetCostumeNum(GetUnlockedCostumeNum(ref charaIdList), charaIdList.Count);
    }

    // 選択時のダイアログにスクリプトを渡す
    protected override void AddScriptToDialog(ref GameObject dialogObject, Define.CharaId charaId)
    {
        // A new CostumeChangeDialog is added to the given object and told which character was
        // picked.
        var dialog = dialogObject.AddComponent<CostumeChangeDialog>();
        dialog.SetCharaId(charaId);
    }

    // ボタンクリック時の処理
    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        CloseMenu();
    }

    // キャラクリック時の処理
    protected override void OnCharaClickFunction(Define.CharaId charaId)
    {
        // 操作できない状態ならなにもしない
        if (!MenuCommonData.CanExecuteButtonOnClick(gameObject.scene.name))
        {
            // Ignores the click while the scene's buttons may not run, before any sound is played
            // or base handling runs.
            return;
        }

        // Picking the costume already worn plays only the warning sound and skips the base
        // handler.
        if (charaId == PlayerStatusManager.Instance.GetCurrentCharaId())
        {
            // 現在のキャラデータの場合SE再生のみ
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "PlaySE", SeController.SeType.SE_WARNING);
        }
        else
        {
            base.OnCharaClickFunction(charaId);
        }
    }

    // 表示するキャラリストを取得
    void GetCharaIdList(ref List<Define.CharaId> charaIdList)
    {
        // 男女のキャラIDリストの作成
        List<Define.CharaId> maleCharaIdList = new List<Define.CharaId>();
        List<Define.CharaId> femaleCharaIdList = new List<Define.CharaId>();
        GetGenderCharaIdList(ref maleCharaIdList, ref femaleCharaIdList);

        // ID順でソート
        Comparison<Define.CharaId> comparison = new Comparison<Define.CharaId>(Compare);
        maleCharaIdList.Sort(comparison);
        femaleCharaIdList.Sort(comparison);

        // Example with a half page of 3 and five IDs per gender: pageNum is (5-1)/3+1 = 2. Page 0
        // gets males 0-2 then females 0-2, and page 1 gets males 3-4 then females 3-4, ten IDs in
        // all. A half of 0 gives no pages and an empty list.
        int pageHalfCharaNum = GetPageMaxCharacterNum() / 2;
        // Unequal gender counts add nothing to the list and only log an error, so the grid and the
        // count both come out empty.
        if (maleCharaIdList.Count == femaleCharaIdList.Count)
        {
            int pageNum = (pageHalfCharaNum != 0) ? ((maleCharaIdList.Count - 1) / pageHalfCharaNum + 1) : 0;
            for (int i = 0; i < pageNum; ++i)
            {
                AddCharacterEachPage(ref charaIdList, ref maleCharaIdList, i, pageHalfCharaNum);
                AddCharacterEachPage(ref charaIdList, ref femaleCharaIdList, i, pageHalfCharaNum);
            }
        }
        else
        {
            Debug.LogError("[" + GetType().ToString() + "] Error: male chara num and female chara num is different");
        }
    }

    // 性別ごとにキャラID情報を作成
    void GetGenderCharaIdList(ref List<Define.CharaId> maleCharaIdList, ref List<Define.CharaId> femaleCharaIdList)
    {
        // マスターを除いたキャラデータの追加
        for (int i = 0; i < (int)Define.CharaId.CHID_MAX; i++)
        {
            var charaId = (Define.CharaId)i;
            // Every ID below CHID_MAX lands in exactly one of the two lists, decided only by
            // IsMaleCharacter.
            if (Define.IsMaleCharacter(charaId))
            {
                maleCharaIdList.Add(charaId);
            }
            else
            {
                femaleCharaIdList.Add(charaId);
            }
        }
    }

    // 各ページ分のキャラIDを追加
    void AddCharacterEachPage(ref List<Define.CharaId> destAllCharaIdList, ref List<Define.CharaId> genderCharaIdList, int pageIndex, int pageHalfCharaNum)
    {
        for (int i = 0; i < pageHalfCharaNum; ++i)
        {
            int index = pageIndex * pageHalfCharaNum + i;
            // Indexes past the end are skipped, so the last page of a gender can hold fewer than
            // pageHalfCharaNum IDs.
            if (index < genderCharaIdList.Count)
            {
                // 付け加えることで、ページ別にキャラリストを生成可能
                destAllCharaIdList.Add(genderCharaIdList[index]);
            }
        }
    }

    // 解放しているコスチューム数を取得
    int GetUnlockedCostumeNum(ref List<Define.CharaId> charaIdList)
    {
        int unlockedCostumeNum = 0;
        for (int i = 0; i < charaIdList.Count; ++i)
        {
            // Master IDs count as unlocked without reading save data. Other IDs count unless their
            // saved flag is FLAG_LOCKED, and a new CostumeUnlockData is used when nothing is saved
            // under the key.
            if (Define.IsMasterId(charaIdList[i]))
            {
                // マスター枠は最初から解放
                unlockedCostumeNum += 1;
            }
            else
            {
                // セーブデータから取得
                var currentData = SaveData.GetClass<GalleryData.CostumeUnlockData>
                    (GalleryData.GetUnlockSaveDataKey(charaIdList[i]), new GalleryData.CostumeUnlockData());
                if (currentData.GetUnlockFlag() != GalleryData.UnlockFlag.FLAG_LOCKED)
                {
                    unlockedCostumeNum += 1;
                }
            }
        }
        return unlockedCostumeNum;
    }
}
