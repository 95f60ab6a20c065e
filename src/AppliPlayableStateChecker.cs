/*
 * Decides at startup whether the app may be played, using a locally cached record and, when that
 * is not enough, a small binary record downloaded from a server. CheckAppliPlayableState reads the
 * cache into one PlayableData, may download into a second, and keeps the outcome in resultType_,
 * which the download steps change only on failure, so NONE means carry on. The downloaded record
 * is written back to the cache file, so once its flag is true later runs succeed without the
 * network. The final result either fades the loading screen into the title or user policy screen,
 * or opens an error dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class AppliPlayableStateChecker : MonoBehaviour
{
    /// <summary>
    /// One playable record: the date from which play is allowed and a flag saying play is already
    /// allowed; DateTime.MinValue marks that no date is known.
    /// </summary>
    public class PlayableData
    {
        private DateTime time_;
        private bool flag_;

        public PlayableData()
        {
            clear();
        }

        private void clear()
        {
            time_ = DateTime.MinValue;
            flag_ = false;
        }

        public DateTime GetTime() { return this.time_; }
        public bool GetFlag() { return this.flag_; }
        public void SetTime(DateTime time) { this.time_ = time; }
        public void SetFlag(bool flag) { this.flag_ = flag; }
    }

    /// <summary>
    /// Outcome of one check; NONE means no decision yet.
    /// </summary>
    private enum CheckResultType
    {
        NONE = 0,
        BEFORE_PLAYABLE_TIME,   // プレイ可能時間前
        CONNECTION_ERROR,       // 接続エラー
        DOWNLOAD_ERROR,         // ダウンロードエラー
        SUCCESS,                // 成功
    }

    /// <summary>
    /// Fields of the downloaded record in file order; DATA_MAX has no entry in
    /// DOWNLOAD_BINARY_SIZE, so it is never read.
    /// </summary>
    private enum DownloadDataType
    {
        YEAR = 0,           // 年
        MONTH,              // 月
        DAY,                // 日
        HOUR,               // 時
        MINUTE,             // 分
        PLAYABLE_FLAG,      // フラグ
        DATA_MAX,
    }

    // ダウンロードデータ種別とバイナリ容量を紐付けるディクショナリ
    private readonly Dictionary<DownloadDataType, int> DOWNLOAD_BINARY_SIZE = new Dictionary<DownloadDataType, int>() {
        { DownloadDataType.YEAR, 2 }, { DownloadDataType.MONTH, 1 },
        { DownloadDataType.DAY, 1 }, { DownloadDataType.HOUR, 1 },
        { DownloadDataType.MINUTE, 1 }, { DownloadDataType.PLAYABLE_FLAG, 1 }
    };
    // エラーの種類と表示されるエラーテキストIDを紐付けるディクショナリ
    private readonly Dictionary<CheckResultType, string> ERROR_TEXT_ID = new Dictionary<CheckResultType, string>() {
        { CheckResultType.BEFORE_PLAYABLE_TIME, "SYS_MENU_0_dialog_date_error" },
        { CheckResultType.CONNECTION_ERROR, "SYS_MENU_0_dialog_connection_error" },
        { CheckResultType.DOWNLOAD_ERROR, "SYS_MENU_0_dialog_download_error" }
    };
    private readonly string ENCODE_UTF_8 = "utf-8";
    private readonly int DIALOG_OPEN_WAIT_FRAME_NUM = 3;
    private readonly string DOWNLOAD_FILE_URL = "https://api.game-service.example/api/ixt/play/ixtella_playable_data.bin";
    private readonly string CACHE_FILE_NAME = "playable_data.bin";
    private string cacheFilePath_;
    /// <summary>
    /// Filled by AnalyzeDownloadData and saved to the cache by WriteCachePlayableData.
    /// </summary>
    private PlayableData officialPlayableData_ = new PlayableData();
    /// <summary>
    /// Filled by ReadCachePlayableData; its time drives both the cache decision and the debug URL
    /// choice in DownloadUnlockDataFile.
    /// </summary>
    private PlayableData cachePlayableData_ = new PlayableData();
    private CheckResultType resultType_;

    // DEBUG
    private readonly string DOWNLOAD_FILE_URL_DEBUG = "https://api.game-service.example/api/ixt/play/ixtella_playable_data_debug.bin";

    private void Awake()
    {
        // Set in Awake so the path exists before any check coroutine reads or writes the cache.
        cacheFilePath_ = Application.temporaryCachePath + "\\" + CACHE_FILE_NAME;
    }

    private void StartPlayableStateCheck()
    {
        // Run as a coroutine so the check can wait on the download across frames.
        StartCoroutine(CheckAppliPlayableState());
    }

    /// <summary>
    /// アプリケーションのプレイ可能状態を取得する関数
    /// キャッシュデータが無ければサーバから取得してくるようにやる
    /// </summary>
    private IEnumerator CheckAppliPlayableState()
    {
        // Reset first, because the download steps treat anything other than NONE as a failure that
        // ends the check.
        resultType_ = CheckResultType.NONE;

        ReadCachePlayableData();

        // キャッシュデータ上プレイ可能ならそのまま返して良い
        if (GetPlayableFlagOnCache())
        {
            // A cached true flag decides the check with no network request.
            resultType_ = CheckResultType.SUCCESS;
        }
        // キャッシュデータ上プレイ可能でないがプレイ可能時間は存在する時
        else if (ExistsPlayableDateOnCache())
        {
            // 現在時刻がプレイ可能時間を過ぎている 
            if (IsPassedPlayableDate())
            {
                // サーバから取得してプレイ可能判定する
                Coroutine coroutine = StartCoroutine(CheckOfficialPlayableFlag());
                // Waiting here keeps ReflectCheckResult from running before the download has set a
                // result.
                yield return coroutine;
            }
            else
            {
                // A cached date still in the future fails the check without contacting the server.
                resultType_ = CheckResultType.BEFORE_PLAYABLE_TIME;
            }
        }
        else
        {
            // サーバから取得してプレイ可能判定する
            Coroutine coroutine = StartCoroutine(CheckOfficialPlayableFlag());
            yield return coroutine;
        }

        // Runs on every path, once resultType_ holds the decision.
        ReflectCheckResult();
    }

    private IEnumerator CheckOfficialPlayableFlag()
    {
        // Switches the loading fader's message to connecting before the request is sent.
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_FADE_CONTROLLER),
            "SetMessageType", LoadingFader.LoadMessageType.CONNECTING);

        Coroutine coroutine = StartCoroutine(DownloadUnlockDataFile());
        yield return coroutine;
        // DownloadUnlockDataFile only sets resultType_ on failure, so a non-NONE value here is
        // already the final error.
        if (resultType_ != CheckResultType.NONE)
        {
            yield break;
        }

        // ダウンロードしたデータをキャッシュファイルに保存して判定結果を設定
        if (officialPlayableData_.GetFlag())
        {
            // The record is cached in both branches, so a false flag still saves its date and the
            // next run can answer BEFORE_PLAYABLE_TIME offline until that date passes.
            WriteCachePlayableData();
            resultType_ = CheckResultType.SUCCESS;
        }
        else
        {
            WriteCachePlayableData();
            resultType_ = CheckResultType.BEFORE_PLAYABLE_TIME;
        }
    }

    private IEnumerator DownloadUnlockDataFile()
    {
        UnityWebRequest www = UnityWebRequest.Get(DOWNLOAD_FILE_URL);
        // In a debug build with the debug flag saved, the debug file is fetched while the cached
        // date has not passed, including when no date is cached.
        if (IsDebugCheck() && !IsPassedPlayableDate())
        {
            www = UnityWebRequest.Get(DOWNLOAD_FILE_URL_DEBUG);
        }

        yield return www.SendWebRequest();

        // HTTP and network failures both count as CONNECTION_ERROR.
        if (www.isHttpError || www.isNetworkError)
        {
            Debug.LogError(www.error);
            resultType_ = CheckResultType.CONNECTION_ERROR;
        }
        else if (www.downloadHandler.data.Length == GetExpectedBinaryFileSize())
        {
            // Only a body of exactly GetExpectedBinaryFileSize bytes, 7 with the current sizes, is
            // parsed; any other length is a DOWNLOAD_ERROR.
            AnalyzeDownloadData(www.downloadHandler.data);
        }
        else
        {
            resultType_ = CheckResultType.DOWNLOAD_ERROR;
        }
    }

    private void ReflectCheckResult()
    {
        if (resultType_ == CheckResultType.NONE)
        {
            Debug.LogError("[" + GetType().ToString() + "] Error: check is failed");
        }

        // プレイ可能判定成功
        if (resultType_ == CheckResultType.SUCCESS)
        {
            // Only SUCCESS moves on to the fade; every other result opens the error dialog.
            Debug.Log("Time Check is succeed");

            StartCoroutine(ControlFadeIn());
        }
        // プレイ可能判定失敗
        else
        {
            OpenErrorDialog(resultType_);
        }
    }

    private IEnumerator ControlFadeIn()
    {
        // Needs an object tagged Fader carrying a LoadingFader component.
        GameObject fader = GameObject.FindWithTag("Fader");
        LoadingFader fadeController = fader.GetComponent<LoadingFader>();

        // Polls once per frame until the fader reports it can fade out.
        while (!fadeController.EnablesFadeOut())
        {
            yield return null;
        }

        fader.SendMessage("StartFadeOut", LoadingFader.LoadMessageType.LOADING);

        // A user who has not agreed to the user policy is sent to that menu instead of the title
        // screen.
        if (MenuCommonData.IsAgreedUserPolicy())
        {
            // タイトル画面・背景フェードイン開始
            MessageSender.SendWithTag<uint>(Define.GetTagName(Define.TagId.TAG_MAIN_CANVAS),
                "StartFadeIn", 7u);
            MessageSender.SendWithTagMulti(Define.GetTagName(Define.TagId.TAG_TITLE_BG_CANVAS), "StartFadeIn");
        }
        else
        {
            // 利用規約画面開始
            MessageSender.SendWithTag<MenuCommonData.MenuType>(Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER),
                "OpenMenu", MenuCommonData.MenuType.MENU_USER_POLICY);
        }
    }

    private bool GetPlayableFlagOnCache()
    {
        return cachePlayableData_.GetFlag();
    }

    /// <summary>
    /// MinValue is the no date marker, both from the PlayableData constructor and when no cache
    /// file exists.
    /// </summary>
    private bool ExistsPlayableDateOnCache()
    {
        return !cachePlayableData_.GetTime().Equals(DateTime.MinValue);
    }

    private bool IsPassedPlayableDate()
    {
        // With no cached date the date counts as not passed.
        if (cachePlayableData_.GetTime().Equals(DateTime.MinValue))
        {
            return false;
        }

        // Local current time equal to or later than the cached date counts as passed.
        return DateTime.Now.CompareTo(cachePlayableData_.GetTime()) >= 0;
    }

    private void OpenErrorDialog(CheckResultType errorType)
    {
        Debug.Log("Open " + errorType.ToString() + " dialog");
        StartCoroutine(ControlOpenErrorDialog(errorType));
    }

    private IEnumerator ControlOpenErrorDialog(CheckResultType errorType)
    {
        // ダイアログ用のCanvasをアクティブ化
        DialogCommonData.SetCanvasComponentActive(gameObject.scene.name, true);
        // フレーム数待たないとダイアログがCanvas上に出なくてエラーになる
        yield return DIALOG_OPEN_WAIT_FRAME_NUM;

        // Loads the message dialog prefab asynchronously and polls isDone each frame.
        var prefabAsync = Resources.LoadAsync(DialogCommonData.GetDialogPrefabName(DialogCommonData.DialogType.DIALOG_MESSAGE));
        while (!prefabAsync.isDone)
        {
            yield return null;
        }

        GameObject dialogObject = DialogCommonData.InstantiateDialog(prefabAsync, gameObject.scene.name);
        dialogObject.SetActive(true);
        // The error component gets its text id before the animation trigger is set, so the dialog
        // shows the right message when it appears.
        PlayableCheckErrorDialog errorDialog = dialogObject.AddComponent<PlayableCheckErrorDialog>();
        errorDialog.SetBodyTextId(ERROR_TEXT_ID[errorType]);

        // ダイアログを表示するトリガーをセット
        DialogCommonData.SetAnimeTriggerFlag(gameObject.scene.name, true);
    }

    private int GetExpectedBinaryFileSize()
    {
        int binarySize = 0;
        // Sums the per-field sizes: 2 for the year plus 1 each for month, day, hour, minute and
        // flag gives 7.
        foreach (int size in DOWNLOAD_BINARY_SIZE.Values)
        {
            binarySize += size;
        }

        return binarySize;
    }

    private void WriteCachePlayableData()
    {
        // A MinValue time means no record was parsed, so the existing cache is left as it is.
        if (officialPlayableData_.GetTime().Equals(DateTime.MinValue))
        {
            return;
        }

        // Cache layout is the 8-byte Int64 from DateTime.ToBinary followed by a 1-byte bool;
        // ReadCachePlayableData reads them back in the same order.
        using (BinaryWriter writer = new BinaryWriter(File.OpenWrite(cacheFilePath_), Encoding.GetEncoding(ENCODE_UTF_8)))
        {
            writer.Write(officialPlayableData_.GetTime().ToBinary());
            writer.Write(officialPlayableData_.GetFlag());

            Debug.Log("Save Cache Data: " + officialPlayableData_.GetTime() + ", " + officialPlayableData_.GetFlag());

            writer.Close();
        }
    }

    private void ReadCachePlayableData()
    {
        if (File.Exists(cacheFilePath_))
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(cacheFilePath_)))
            {
                // A file shorter than 9 bytes makes ReadInt64 or ReadBoolean throw
                // EndOfStreamException.
                DateTime time = DateTime.FromBinary(reader.ReadInt64());
                cachePlayableData_.SetTime(time);

                bool flag = reader.ReadBoolean();
                cachePlayableData_.SetFlag(flag);

                Debug.Log("Read Cache Data: " + cachePlayableData_.GetTime() + ", " + cachePlayableData_.GetFlag());

                reader.Close();
            }
        }
        else
        {
            // キャッシュファイルが存在しない時は有効フラグをfalse
            cachePlayableData_.SetFlag(false);
        }
    }

    private void AnalyzeDownloadData(byte[] downloadFile)
    {                
        // ダウンロードデータからバイト配列種別を取得する
        Dictionary<DownloadDataType, int> playableTime = new Dictionary<DownloadDataType, int>();
        // Byte offset into the downloaded record; with the entries as listed the year sits at 0
        // and 1, month at 2, day at 3, hour at 4, minute at 5 and the flag at 6.
        int array_pos = 0;
        foreach (DownloadDataType dataType in DOWNLOAD_BINARY_SIZE.Keys)
        {
            switch (dataType)
            {
                case DownloadDataType.YEAR:
                    // The year is two bytes read by BitConverter in the platform's byte order.
                    playableTime.Add(dataType, (int)BitConverter.ToInt16(downloadFile, array_pos));
                    break;
                case DownloadDataType.MONTH:
                case DownloadDataType.DAY:
                case DownloadDataType.HOUR:
                case DownloadDataType.MINUTE:
                    playableTime.Add(dataType, (int)downloadFile[array_pos]);
                    break;
                case DownloadDataType.PLAYABLE_FLAG:
                    // Any nonzero byte reads as true.
                    officialPlayableData_.SetFlag(BitConverter.ToBoolean(downloadFile, array_pos));
                    break;
                default:
                    break;
            }

            // Advances by the field's size from DOWNLOAD_BINARY_SIZE, whichever branch ran.
            array_pos += DOWNLOAD_BINARY_SIZE[dataType];
        }
        // Seconds are zero; a field out of range, such as month 0 or 13, makes the DateTime
        // constructor throw.
        officialPlayableData_.SetTime(new DateTime(playableTime[DownloadDataType.YEAR],
                                                    playableTime[DownloadDataType.MONTH],
                                                    playableTime[DownloadDataType.DAY],
                                                    playableTime[DownloadDataType.HOUR],
                                                    playableTime[DownloadDataType.MINUTE], 0, 0));

        Debug.Log("Read Official Data: PlayableTime = " + officialPlayableData_.GetTime().ToString()
                    + " PlayableFlag = " + officialPlayableData_.GetFlag().ToString());
    }


    // 以下、デバッグ用関数

    private bool GetDebugTimeCheckFlag()
    {
        // The saved value must be exactly 1; when nothing is saved the default 0 gives false.
        return ((SaveData.GetInt("DebugPlayableTimeCheckFlag", 0) == 1) ? true : false);
    }

    private bool IsDebugCheck()
    {
        // Debug checks apply only in development builds, whatever is saved.
        return (Debug.isDebugBuild && GetDebugTimeCheckFlag());
    }
}
