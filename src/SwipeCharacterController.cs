/*
 * Fills the pages of a swipe object with character buttons, six per page. SetTotalCharacterNum
 * sets the page count. Each AddCharacter call then places the next character on page characterNum_
 * / 6 under that page's AreaGrid child, wires its click to the callback with the ID and sets its
 * portrait and gender background. The display flags are read when each button is created, so they
 * must be set before characters are added. SetShowSelectingFrameFlag(true) must come first for a
 * frame to exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//-------------------------------------------------------------
// Description : メニュー用スワイプオブジェクトクラス（キャラクター表示用）
//-------------------------------------------------------------
public class SwipeCharacterController : SwipeObjectBase
{
    //--------------------------------
    // メンバ変数
    //--------------------------------
    // プレハブオブジェクト
    public GameObject charaPrefab_;
    public GameObject framePrefab_;
    public GameObject newIconPrefab_;
    public Sprite maleBgSprite_;
    public Sprite femaleBgSprite_;
    public Sprite maleQuestionSprite_;
    public Sprite femaleQuestionSprite_;
    // ゲームオブジェクトリスト
    private Dictionary<Define.CharaId, GameObject> charaObjectList_;
    private Dictionary<Define.CharaId, GameObject> newIconObjectList_;
    // ゲームオブジェクトキャッシュ
    private GameObject frameObject_;
    // 未解放キャラを非表示にするか
    private bool isHiddenLockedChara_ = false;
    // 選択中枠を表示するか
    private bool isShownSelectingFrame_ = false;
    // ニューアイコンを表示するか
    private bool isShownNewIcon_ = false;
    // キャラ数
    private int characterNum_ = 0;
    /// <summary>
    /// Child names looked up with Transform.Find; renaming them in the prefabs breaks the lookups.
    /// </summary>
    private readonly string CHARA_PARENT_OBJECT_NAME = "AreaGrid";
    private readonly string CHARA_BG_OBJECT_NAME = "BgChara";
    private readonly string CHARA_IMAGE_OBJECT_NAME = "ImgChara";
    /// <summary>
    /// Characters per page, used both for the page count and for page placement.
    /// </summary>
    private readonly int PAGE_MAX_CHARA_NUM = 6;

    // 選択できるキャラを解放済みのキャラに限定するか
    private bool isSelectableLlockedChara_ = true;

    //--------------------------------
    // privateメンバ関数
    //--------------------------------
    // 起動時
    protected override void Awake()
    {
        base.Awake();
        charaObjectList_ = new Dictionary<Define.CharaId, GameObject>();
        newIconObjectList_ = new Dictionary<Define.CharaId, GameObject>();
    }

    // 破棄時
    void OnDestroy()
    {
        foreach (GameObject charaObject in charaObjectList_.Values)
        {
            Destroy(charaObject);
        }

        foreach (GameObject newIconObject in newIconObjectList_.Values)
        {
            Destroy(newIconObject);
        }
        if (frameObject_ != null)
        {
            Destroy(frameObject_);
        }
    }

    // トータルキャラ数のセット（ページ数を算出）
    public void SetTotalCharacterNum(int num)
    {
        // Rounds up: 12 characters give 11/6+1 = 2 pages, 13 give 3, and 0 gives 1 because C#
        // integer division truncates -1/6 to 0.
        int totalPageNum = (num - 1) / PAGE_MAX_CHARA_NUM + 1; // 端数切り上げ
        SetTotalPageNum(totalPageNum);
    }

    // キャラクターの追加
    public void AddCharacter(Define.CharaId charaId, UnityAction<Define.CharaId> onClickFunction)
    {
        // The page comes from the count of earlier calls, so the seventh character (count 6) goes
        // to page 1.
        int pageIndex = characterNum_ / PAGE_MAX_CHARA_NUM;
        if (0 <= pageIndex && pageIndex < GetPageObjectList().Count)
        {
            // ページを指定して生成
            GameObject parentObject = GetPageObjectList()[pageIndex].transform.Find(CHARA_PARENT_OBJECT_NAME).gameObject;
            GameObject charaObject = Instantiate(charaPrefab_, parentObject.transform);
            // Dictionary.Add throws ArgumentException if the same ID is added twice.
            charaObjectList_.Add(charaId, charaObject);

            // ボタンコンポーネントのセットアップ
            CommonButton buttonComponent = charaObject.GetComponent<CommonButton>();
            // The lambda captures this call's charaId, so each button reports its own character.
            buttonComponent.onClick.AddListener(() => { onClickFunction(charaId); });
            buttonComponent.SetUseWarningSEFlag(false); // 警告音は不要
            // With the flag true every button is clickable; with it false, locked characters get
            // non-interactive buttons.
            buttonComponent.interactable = isSelectableLlockedChara_ ? true : !isLockedChara(charaId);

            // アクティブ状態に
            charaObject.SetActive(true);

            // キャラアイコン設定
            SetCharacterIcons(ref charaObject, charaId);

            // 新規アイコン生成
            if (isShownNewIcon_ && isLockedChara(charaId))
            {
                // The icon is made only for locked characters while the flag is set, so
                // SetNewActive throws KeyNotFoundException for any other ID.
                GameObject newIconObject = Instantiate(newIconPrefab_, charaObject.transform);
                newIconObjectList_.Add(charaId, newIconObject);
                SetNewActive(charaId, true);
            }
            // 選択中枠生成
            if (isShownSelectingFrame_ && charaId == PlayerStatusManager.Instance.GetCurrentCharaId())
            {
                // Needs the frame from SetShowSelectingFrameFlag(true). SetFrame moves that single
                // object, so only the current player character ends up framed.
                SetFrame(charaId);
            }
        }
        else
        {
            // An index past the page list is only logged; no object or dictionary entry is
            // created.
            Debug.LogError("[" + GetType().ToString() + "] Error: invalid page Index " + pageIndex);
        }

        // Counted even when placement failed, so later characters keep the page they would
        // otherwise have had.
        ++characterNum_; // キャラ数を加算
    }

    // キャラクターアイコンの設定
    protected void SetCharacterIcons(ref GameObject charaObject, Define.CharaId charaId)
    {
        // キャラ画像の設定
        SetCharacterImage(charaObject, charaId);
        // キャラの背景の設定
        SetCharacterBgImage(ref charaObject, charaId);
    }

    // キャラ画像を設定
    void SetCharacterImage(GameObject charaObject, Define.CharaId charaId)
    {
        // The question sprite replaces the portrait only when hiding is on and the character is
        // locked; masters always show their portrait.
        GameObject charaImageObject = charaObject.transform.Find(CHARA_IMAGE_OBJECT_NAME).gameObject;
        Image charaImageComponent = charaImageObject.GetComponent<Image>();

        // 解除状況により画像を分ける
        if (isHiddenLockedChara_ && !Define.IsMasterId(charaId) && isLockedChara(charaId))
        {
            // 解除されていないので「?」を表示
            charaImageComponent.sprite = Define.IsMaleCharacter(charaId) ? maleQuestionSprite_ : femaleQuestionSprite_;
        }
        else
        {
            // キャラのアイコンを再生成
            charaImageComponent.sprite = Resources.Load<Sprite>(MenuCommonData.GetCharaSpriteFilename(charaId));
        }
    }

    // キャラの背景を設定
    void SetCharacterBgImage(ref GameObject charaObject, Define.CharaId charaId)
    {
        GameObject charaBgObject = charaObject.transform.Find(CHARA_BG_OBJECT_NAME).gameObject;
        Image charaBgImageComponent = charaBgObject.GetComponent<Image>();
        // The background follows gender only, not lock state.
        if (Define.IsMaleCharacter(charaId))
        {
            charaBgImageComponent.sprite = maleBgSprite_;
        }
        else
        {
            charaBgImageComponent.sprite = femaleBgSprite_;
        }
    }

    // 1ページの最大キャラ数を取得
    public int GetPageMaxCharacterNum()
    {
        return PAGE_MAX_CHARA_NUM;
    }

    // 未解放キャラを非表示にするフラグを変更
    public void SetHideLockedCharaFlag(bool flag)
    {
        isHiddenLockedChara_ = flag;
    }

    // 選択中枠を表示するフラグを変更
    public void SetShowSelectingFrameFlag(bool flag)
    {
        isShownSelectingFrame_ = flag;
        // The frame is created inactive and stays hidden until SetFrame moves it under a
        // character.
        if (isShownSelectingFrame_)
        {
            // プレハブから選択中枠を生成
            frameObject_ = Instantiate(framePrefab_);
            frameObject_.SetActive(false);
        }

    }

    // ニューアイコンを表示するフラグを変更
    public void SetShowNewIconFlag(bool flag)
    {
        isShownNewIcon_ = flag;
    }

    // 選択できるキャラを解放済みのキャラに限定するフラグを変更
    public void SetLockedCharaSelectableFlag(bool flag)
    {
        isSelectableLlockedChara_ = flag;
    }

    // 選択中枠を設定
    public void SetFrame(Define.CharaId charaId)
    {
        // 親オブジェクトを変更
        frameObject_.transform.SetParent(charaObjectList_[charaId].transform, false);
        // 表示
        frameObject_.SetActive(true);
    }

    // ニューの表示・非表示
    public void SetNewActive(Define.CharaId charaId, bool flag)
    {
        newIconObjectList_[charaId].SetActive(flag);
    }

    // キャラが解放されていないか
    bool isLockedChara(Define.CharaId charaId)
    {
        // マスター枠はセーブデータ数と直接関わらないので、特別な処理を加える
        if (Define.IsMasterId(charaId))
        {
            // Masters have no unlock record, so they always count as unlocked.
            return false;
        }

        // Read fresh on every call. With nothing saved under the key a new CostumeUnlockData is
        // used, and only FLAG_LOCKED counts as locked.
        var unlockData = SaveData.GetClass<GalleryData.CostumeUnlockData>
            (GalleryData.GetUnlockSaveDataKey(charaId), new GalleryData.CostumeUnlockData());
        return (unlockData.GetUnlockFlag() == GalleryData.UnlockFlag.FLAG_LOCKED);
    }
}
