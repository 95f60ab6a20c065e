using UnityEngine;

/// <summary>
/// デバッグ・プレイヤー行動送信用クラス
/// </summary>
public class DebugPlayerActionSender : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
	
	}

    // Update is called once per frame
    void Update()
    {
     
    }

    /// <summary>
    /// プレイヤーのアニメーションを直接再生
    /// </summary>
    /// <param name="anim"></param>
    public void PlayAnimation(string anim)
    {
        // Enum.Parse is case-sensitive and throws on names not in the enum. Button strings must
        // match member names exactly.
        PlayerController.PlayerAnimationType t = (PlayerController.PlayerAnimationType)System.Enum.Parse(typeof(PlayerController.PlayerAnimationType), anim);
        MessageSender.SendWithTag<PlayerController.PlayerAnimationType>("Player", "PlayAnimation", t);
    }

    /// <summary>
    /// プレイヤーの感情を直接再生
    /// </summary>
    /// <param name="emote"></param>
    public void PlayeEmotion(string emote)
    {
        PlayerController.EmoteIconType t = (PlayerController.EmoteIconType)System.Enum.Parse(typeof(PlayerController.EmoteIconType), emote);
        SingletonMonoBehaviour<PlayerController>.Instance.PlayEmotion(t);
    }

    /// <summary>
    /// プレイヤーのアイテム表示を直接再生
    /// </summary>
    /// <param name="item"></param>
    public void PlayItem(string item)
    {
        PlayerController.ItemIconType t = (PlayerController.ItemIconType)System.Enum.Parse(typeof(PlayerController.ItemIconType), item);
        MessageSender.SendWithTag<PlayerController.ItemIconType>("Player", "PlayItem", t);
    }

    /// <summary>
    /// プレイヤーの行動を直接再生
    /// </summary>
    public void PlayAction(string action)
    {
        PlayerController.PlayerActionType t = (PlayerController.PlayerActionType)System.Enum.Parse(typeof(PlayerController.PlayerActionType), action);
        MessageSender.SendWithTag<PlayerController.PlayerActionType>("Player", "DebugPlayAction", t);
    }


    /// <summary>
    /// タイムレートを増減する
    /// </summary>
    /// <param name="diff">調整値</param>
    public void AddTimeRate(float diff)
    {
        float current = Time.timeScale;
        // The rate is kept within 1 to 100. For example, 95 plus 10 gives 100 and 1 minus 5 gives
        // 1.
        current = Mathf.Clamp(current + diff, 1.0f, 100.0f);
        Time.timeScale = current;
    }

    /// <summary>
    /// 最大TimeRateにする
    /// </summary>
    public void MaxTimeRate()
    {
        // This is the same bound as the clamp in AddTimeRate.
        Time.timeScale = 100.0f;
    }

    /// <summary>
    /// 最小TimeRateにする
    /// </summary>
    public void MinTimeRate()
    {
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// 指定秒数だけ時間を進める
    /// </summary>
    /// <param name="sec"></param>
    public void ForwadTimeSec(float sec)
    {
        // This uses Send with the tag name, unlike the SendWithTag calls elsewhere, so the
        // receiver is looked up by object name.
        MessageSender.Send<float>(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "ForwardTimer", sec);
    }

    /// <summary>
    /// DAYSを指定の値で上書き
    /// </summary>
    /// <param name="s"></param>
    public void OverWriteDayState(string s)
    {
        EventScheduler.DaysState ds = (EventScheduler.DaysState)System.Enum.Parse(typeof(EventScheduler.DaysState), s);
        MessageSender.SendWithTag<EventScheduler.DaysState>(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "DebugOverWriteDayState", ds);
    }

    /// <summary>
    /// 現在の日を、通常の計算に戻す
    /// </summary>
    public void EndOverWriteDayState()
    {
        // This undoes DebugOverWriteDayState and returns the day to the normal calculation.
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "EndOverWriteDayState");
    }



    #region ステータス系
    /// <summary>
    /// 指定ステータスを1加算
    /// </summary>
    /// <param name="status"></param>
    public void AddStatus(string status)
    {
        PlayerStatusManager.PlayerStatusType t = (PlayerStatusManager.PlayerStatusType)System.Enum.Parse(typeof(PlayerStatusManager.PlayerStatusType), status);
        // Satiety and feel are read as int by AddPlayerStatus, the other types as float.
        object d = ((t == PlayerStatusManager.PlayerStatusType.TYPE_FEEL || t == PlayerStatusManager.PlayerStatusType.TYPE_SATIETY) ? (object)1 : 1.0f);
        MessageSender.SendWithTag("Player", "AddPlayerStatus", t, d);
    }

    /// <summary>
    /// 指定ステータスを1減算
    /// </summary>
    /// <param name="status"></param>
    public void SubStatus(string status)
    {
        PlayerStatusManager.PlayerStatusType t = (PlayerStatusManager.PlayerStatusType)System.Enum.Parse(typeof(PlayerStatusManager.PlayerStatusType), status);
        // The step is -1 for every type, int or float as in AddStatus.
        object d = ((t == PlayerStatusManager.PlayerStatusType.TYPE_FEEL || t == PlayerStatusManager.PlayerStatusType.TYPE_SATIETY) ? (object)-1 : -1.0f);
        MessageSender.SendWithTag("Player", "AddPlayerStatus", t, d);
    }
    #endregion


    #region 着せ替え系
    /// <summary>
    /// 指定の着せ替えに変更(変更後のIDEL状態)
    /// </summary>
    /// <param name="cosId">着せ替え時に指定するID</param>
    public void ChangeCostume(string cosId)
    {
        Define.CharaId t = (Define.CharaId)System.Enum.Parse(typeof(Define.CharaId), cosId);
        MessageSender.SendWithTag<Define.CharaId>("Player", "ChangeCostume", t);
    }
    #endregion


    /// <summary>
    /// キャラクター背景変更
    /// </summary>
    /// <param name="isMale">男の場合はTRUE</param>
    public void SetCharacterBackground(bool isMale)
    {
        MessageSender.SendWithTag<PlayerStatusManager.Gender>(Define.GetTagName(Define.TagId.TAG_CHARACTER_BACKGROUND), "ChangeBackground", 
            (isMale ? PlayerStatusManager.Gender.GENDER_MALE : PlayerStatusManager.Gender.GENDER_FEMALE));
    }

    /// <summary>
    /// すべてのマスター衣装以外をロックする
    /// </summary>
    public void LockAllCostume()
    {
        // This walks the CharaId values 0 through 11. Ids at 12 or above are never touched.
        for (int i = 0; i < (int)Define.CharaId.CHID_MAX; ++i)
        {
            Define.CharaId key = (Define.CharaId)i;
            // Master ids are skipped and keep whatever unlock state they have.
            if (Define.IsMasterId(key))          // マスタ以外
            {
                continue;
            }

            // The entry is only written into SaveData. Nothing here calls SaveData.Save.
            GalleryData.CostumeUnlockData unlockData = new GalleryData.CostumeUnlockData(key, GalleryData.UnlockFlag.FLAG_LOCKED);
            SaveData.SetClass<GalleryData.CostumeUnlockData>(GalleryData.GetUnlockSaveDataKey(key), unlockData);
        }
    }


    /// <summary>
    /// すべてのマスター衣装以外をアンロックする
    /// </summary>
    public void UnlockAllCostume()
    {
        for (int i = 0; i < (int)Define.CharaId.CHID_MAX; ++i)
        {
            Define.CharaId key = (Define.CharaId)i;
            if (Define.IsMasterId(key))          // マスタ以外
            {
                continue;
            }

            // As with LockAllCostume, only non-master ids 0 through 11 are written, and nothing is
            // saved to disk here.
            GalleryData.CostumeUnlockData unlockData = new GalleryData.CostumeUnlockData(key, GalleryData.UnlockFlag.FLAG_UNLOCKED);
            SaveData.SetClass<GalleryData.CostumeUnlockData>(GalleryData.GetUnlockSaveDataKey(key), unlockData);

            Debug.Log("[" + GetType().ToString() + "] Unlock costume " + key.ToString());
        }
    }


    /// <summary>
    /// おすわり後可能条件フラグを立てる
    /// </summary>
    public void RaiseCookableFlag()
    {
        MessageSender.SendWithTag<bool>(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetCookable", true);
    }

    /// <summary>
    /// ゲームリセット
    /// </summary>
    public void GameReset()
    {
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "FinalizeGame");
    }

    /// <summary>
    /// レジュームログ初期化
    /// </summary>
    public void ClearLog()
    {
        DebugMenu dm = FindObjectOfType<DebugMenu>();
        if(dm != null)
        {
            // ClearResumeLog is private, so this goes through SendMessage by name. Renaming that
            // method breaks this call without a compile error.
            dm.SendMessage("ClearResumeLog");
        }
    }
}
