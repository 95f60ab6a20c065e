/*
 * Draws an on-screen debug overlay with IMGUI, and reads keyboard, scroll-wheel and mouse-swipe
 * input to control it. Update passes keys and swipes to the visibility flag, the action panel and
 * the mode cycle. When the overlay is visible, OnGUI stacks FPS, key help and time info above a
 * section chosen by the mode. Start must find the event scheduler before the multi and phase views
 * can draw, because both call it directly. A resume log of at most 100 timestamped lines is kept
 * in memory and mirrored to SaveData under one key.
 */
using UnityEngine;
using System.Collections.Generic;     // ジェネリック
using System.Linq;

/// <summary>
/// デバッグメニュークラス
/// </summary>
public class DebugMenu : MonoBehaviour
{
    /// <summary>
    /// Panel of action buttons that F2 and the horizontal-right and downward swipes switch on and
    /// off, so it must be assigned for those inputs to work.
    /// </summary>
    public GameObject actionPanel_;

    /// <summary>
    /// When false, OnGUI returns before drawing anything; F1 and an upward swipe toggle it.
    /// </summary>
    private bool isShow_;                           //!< デバッグ表示フラグ

    private DebugMenuMode mode_;                    //!< 現在のメニューモード
    private DateTimeObserber timeObserber_;         //!< 時間監視オブジェクト
    private EventScheduler eventScheduler_;         //!< イベントスケジュールオブジェクト

    private bool showActionPanel_;                  //!< 動作ボタンを表示してるかフラグ
    private bool showCostumePanel_;

    //!< GUI表示スタイル
    private GUIStyle style = new GUIStyle();
    /// <summary>
    /// Both styles always share one font size, which the scroll-wheel zoom keeps in step; emphasis
    /// is the red variant used for headings and FPS.
    /// </summary>
    private GUIStyle emphasis = new GUIStyle();

    //!< タッチ位置
    private Vector3 touchStart = Vector3.zero;
    /// <summary>
    /// Screen positions of the left-button press and release, which InputTouch compares to classify
    /// a swipe.
    /// </summary>
    private Vector3 touchEnd = Vector3.zero;

    //!< レジュームログ
    [SerializeField]
    private List<string> resumeLog_ = new List<string>();

    /// <summary>
    /// デバッグ表示モード
    /// </summary>
    private enum DebugMenuMode
    {
        MODE_RESUME_LOG,            //!< 介護ログ
        MODE_MULTI,                 //!< マルチ
        MODE_PHASE_LOG,             //!< フェーズ情報
        /// <summary>
        /// No key or swipe selects this mode, and NextMode and BeforeMode leave it unchanged; in it
        /// OnGUI draws only the common header.
        /// </summary>
        MODE_NONE,
    }




    /// <summary>
    /// 起動時処理
    /// </summary>
    void Awake()
    {
        // Start on the combined view.
        mode_ = DebugMenuMode.MODE_MULTI;
        // Keeps the overlay and its log alive across scene loads; Start still runs only once, so
        // the scheduler and observer found there are not looked up again.
        DontDestroyOnLoad(gameObject);

        style.normal.textColor = Color.black;
        emphasis.normal.textColor = Color.red;
        style.fontSize = 30;
        emphasis.fontSize = 30;

        
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        // ShowTimeInfo skips its section while this is null.
        timeObserber_ = FindObjectOfType<DateTimeObserber>();
        // An active object tagged GameController must exist when Start runs, since the lookup
        // result is dereferenced at once.
        eventScheduler_ = GameObject.FindGameObjectWithTag("GameController").GetComponent<EventScheduler>();
    }

    /// <summary>
    /// 毎フレーム処理
    /// </summary>
    void Update()
    {
        // Keys are handled before swipes, so F1 and an upward swipe in the same frame toggle
        // visibility twice and cancel out.
        InputKey();
        InputTouch();
    }

    /// <summary>
    /// キー入力
    /// </summary>
    private void InputKey()
    {
        // F1 and the arrow keys form one else-if chain, so only the first of them pressed in a
        // frame is handled; F2, F3 and the reset check run independently.
        if (Input.GetKeyDown(KeyCode.F1))
        {
            isShow_ = !isShow_;
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            BeforeMode();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            NextMode();
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            // The flag is taken from the panel, since the swipes in InputTouch also open and close it.
            showActionPanel_ = !actionPanel_.activeSelf;
            actionPanel_.SetActive(showActionPanel_);
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            showCostumePanel_ = !showCostumePanel_;
        }

        // ESC + Deleteでゲームリセット
        if (Input.GetKey(KeyCode.Escape) && Input.GetKeyDown(KeyCode.Delete))
        {
            // Escape must already be held (GetKey) when Delete goes down (GetKeyDown);
            // FinalizeGame is sent through MessageSender using the game controller tag name.
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "FinalizeGame");
        }


        // ズーム
        float scr = Input.GetAxis("Mouse ScrollWheel");
        if (scr != 0)
        {
            // The scroll delta is scaled by 10 and truncated toward zero: 30 + 0.1*10 gives 31 and
            // 30 - 0.1*10 gives 29, while a delta of 0.05 gives 30.5 and leaves the size at 30.
            int f = (int)(style.fontSize + scr * 10);
            style.fontSize = f;
            emphasis.fontSize = f;
        }

    }

    /// <summary>
    /// タッチ入力
    /// </summary>
    private void InputTouch()
    {
        // Minimum travel in screen pixels for a release to count as a swipe; shorter drags do
        // nothing.
        float d = 50.0f;

        // タッチ動作追加
        if (Input.GetMouseButtonDown(0))
        {
            touchStart = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
        }

        if (Input.GetMouseButtonUp(0))
        {
            touchEnd = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);

            float xd = touchEnd.x - touchStart.x;
            float yd = touchEnd.y - touchStart.y;

            // The dominant axis decides the swipe, and when |xd| equals |yd| neither branch runs.
            // Example: a press at (100,100) and a release at (180,120) give xd 80 and yd 20, a
            // horizontal swipe past 50 that opens the action panel.
            if (Mathf.Abs(yd) < Mathf.Abs(xd))
            {
                if (d < xd)
                {
                    actionPanel_.SetActive(true);
                }
                else if (-d > xd)
                {
                    // A leftward swipe advances the mode, as the right arrow key does.
                    NextMode();
                }
            }
            else if (Mathf.Abs(xd) < Mathf.Abs(yd))
            {
                if (d < yd)
                {
                    // Screen y grows upward, so an upward swipe toggles the overlay and a downward
                    // one hides the action panel.
                    isShow_ = !isShow_;
                }
                else if (-d > yd)
                {
                    actionPanel_.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// デバッグ表示内容切り替え（次）
    /// </summary>
    private void NextMode()
    {
		// Cycles RESUME_LOG, MULTI, PHASE_LOG and back to RESUME_LOG; any other value, that is
		// MODE_NONE, is returned unchanged.
		mode_ = mode_ == DebugMenuMode.MODE_RESUME_LOG ? DebugMenuMode.MODE_MULTI :
			mode_ == DebugMenuMode.MODE_MULTI ? DebugMenuMode.MODE_PHASE_LOG : mode_ == DebugMenuMode.MODE_PHASE_LOG ? DebugMenuMode.MODE_RESUME_LOG : mode_;
    }

    /// <summary>
    /// デバッグ表示内容切り替え（前）
    /// </summary>
    private void BeforeMode()
    {
		// Walks the same cycle in reverse: RESUME_LOG to PHASE_LOG, MULTI to RESUME_LOG, PHASE_LOG
		// to MULTI.
		mode_ = mode_ == DebugMenuMode.MODE_RESUME_LOG ? DebugMenuMode.MODE_PHASE_LOG :
			mode_ == DebugMenuMode.MODE_MULTI ? DebugMenuMode.MODE_RESUME_LOG : mode_ == DebugMenuMode.MODE_PHASE_LOG ? DebugMenuMode.MODE_MULTI : mode_;
    }

    void SetupLog()
    {
        // Replaces the in-memory list with the one read under the same key, passing a new empty
        // list as the default.
        resumeLog_ = SaveData.GetList<string>("ResumeDebugLog", new List<string>());
    }

    void AddResumeLog(string str)
    {
        // Once 100 entries exist, further messages are dropped and nothing is saved; only
        // ClearResumeLog makes room again.
        if (resumeLog_.Count < 100)
        {
            // Each entry is prefixed with the local date and time of the call.
            string s = "[" + System.DateTime.Now.ToString() + "] : " + str;
            resumeLog_.Add(s);
            // The whole list is written back and saved on every add, so the stored copy matches
            // memory after each call.
            SaveData.SetList<string>("ResumeDebugLog", resumeLog_);
            SaveData.Save();
        }
    }

    void ClearResumeLog()
    {
        resumeLog_.Clear();
        // Writes the empty list under the same key so the cleared state is persisted too.
        SaveData.SetList<string>("ResumeDebugLog", resumeLog_);
        SaveData.Save();
    }


    /// <summary>
    /// GUI表示
    /// </summary>
    void OnGUI()
    {
        if (!isShow_)
        {
            return;
        }


        // GUILayout stacks labels top to bottom in call order, so this sequence fixes the layout:
        // FPS, key help, time info, then the mode section.
        ShowFps();
        ShowKeyHelp();
        DrawLine();
        ShowTimeInfo();
        DrawLine();

        switch (mode_)
        {
            case DebugMenuMode.MODE_RESUME_LOG:
                ShowResumeLog();
                break;
            case DebugMenuMode.MODE_MULTI:
                ShowPlayerInfo();
                DrawLine();
                ShowDayTimeInfo();
                DrawLine();
                ShowEvent();
                DrawLine();
                break;
            case DebugMenuMode.MODE_PHASE_LOG:
                ShowPhaseLog();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// FPS表示
    /// </summary>
    private void ShowFps()
    {
        // The FpsObserber is fetched from this same GameObject on every draw, so it must be
        // attached there.
        FpsObserber fps = GetComponent<FpsObserber>();
        GUILayout.Label("FPS : " + fps.FrameRate.ToString("0.00"), emphasis);
    }

    /// <summary>
    /// 経過時間表示
    /// </summary>
    private void ShowTimeInfo()
    {
        if(timeObserber_ == null)
        {
            return;
        }

        // Appends the observer's hours, minutes and seconds since game start to the raw elapsed
        // value.
        GUILayout.Label("Time Rate : " + timeObserber_.TimeRate.ToString("0.0") + " | " +
            "Elapse Time : " + timeObserber_.ElapseTime.ToString("0.00") +
            "(" + timeObserber_.GetHoursFromGameStart() + "h" +
            timeObserber_.GetMinutesFromGameStart() + "m" +
            timeObserber_.GetSecondsFromGameStart() + "s)", style);

        GUILayout.Label("Last Played Date : " + timeObserber_.LastPlayedTime, style);
        GUILayout.Label("Time Differents : " + timeObserber_.DiffLastTime.ToString(), style);
    }

    /// <summary>
    /// Key Help 表示
    /// </summary>
    private void ShowKeyHelp()
    {
        GUILayout.Label("[F1] 表示ON/OFF | [F2] コマンドON/OFF | [←][→] : 表示モード切替", style);
        GUILayout.Label("[PageUp/Down] : TimeRate変動 | [Home] : TimeRate Max | [End] : TimeRate Min", style);
    }

    /// <summary>
    /// プレイヤー情報表示
    /// </summary>
    private void ShowPlayerInfo()
    {
        GUILayout.Label("【プレイヤー情報】", emphasis);

        // Status is read through SaveData under the PlayerStatus key on every draw, with a new
        // PlayerStatus passed as the default.
        PlayerStatusManager.PlayerStatus player = SaveData.GetClass<PlayerStatusManager.PlayerStatus>("PlayerStatus", new PlayerStatusManager.PlayerStatus());

        if (player == null)
        {
            // まだ初期化されてない
        }
        else
        {
            GUILayout.Label("[性別] : " + SingletonMonoBehaviour<GameController>.Instance.GetPlayerGender().ToString(), style);
            GUILayout.Label("[キャラID] : " + player.charaId_.ToString(), style);
            GUILayout.Label("[体重] : " + player.weight_.ToString("0.00") + "kg", style);

            string s = string.Empty;
            for (int i = 0; i < 6; ++i)
            {
                // Six-pip gauge: satiety 4 renders ●●●●○○; values of 6 or more fill every pip, and
                // values of 0 or below leave all pips empty.
                s += (i < player.satiety_) ? "●" : "○";
            }

            string s2 = string.Empty;
            for (int i = 0; i < 6; ++i)
            {
                s2 += (i < player.feel_) ? "●" : "○";
            }

            GUILayout.Label("[お腹] : " + s + " | [機嫌] : " + s2, style);
            GUILayout.Label("[体力] : " + player.strength_.ToString("0.0") + " | [知力] : " + player.intelligence_.ToString("0.0") + " | [魔力] : "  + player.magic_.ToString("0.0"), style);
            GUILayout.Label("[IsSleepy] : " + player.isSleepy_.ToString() + " | [IsSleeping] : " + player.isSleeping_.ToString(), style);
        }
    }

    /// <summary>
    /// DAY情報表示
    /// </summary>
    private void ShowDayTimeInfo()
    {
        GUILayout.Label("【DAY情報】", emphasis);
        // Shows the device's wall-clock hours, minutes and seconds, not the game's elapsed time.
        GUILayout.Label("Current Day : " + System.DateTime.Now.Hour.ToString("00") + ":" + System.DateTime.Now.Minute.ToString("00") + ":" + System.DateTime.Now.Second.ToString("00"), style);
        GUILayout.Label("DAYTIME STATE : " + eventScheduler_.GetCurrentDayStateString(), style);
    }

    /// <summary>
    /// イベント情報
    /// </summary>
    private void ShowEvent()
    {
        GUILayout.Label("【イベントスケジュール】", emphasis);

        // Loaded again here for the sick and diaper flags shown further down.
        PlayerStatusManager.PlayerStatus player = SaveData.GetClass<PlayerStatusManager.PlayerStatus>("PlayerStatus", new PlayerStatusManager.PlayerStatus());

        GUILayout.Label("GAME STATE : " + SingletonMonoBehaviour<GameController>.Instance.GetGameState().ToString(), style);

        //--------------------------
        GUILayout.Label("#####################################", style);
        //--------------------------
        GUILayout.Label("Next satiety decrease is : " + eventScheduler_.GetNextSatietyEventTIme().ToString() + " [sec] later.", style);
        GUILayout.Label("Next feel decrease is : " + eventScheduler_.GetNextFeelEventTime().ToString() + " [sec] later.", style);
        GUILayout.Label("Raise sick is : " + eventScheduler_.GetNextSickedTime().ToString() + " [sec] later.", style);
        GUILayout.Label("Failure sing is : " + eventScheduler_.GetNextUnSingTime().ToString() + " [sec] later.", style);
        //--------------------------
        GUILayout.Label("#####################################", style);
        //--------------------------
        GUILayout.Label("Phaze is UnInitialized : " + (eventScheduler_.GetCurrentPhaseNew()).ToString(), style);
        GUILayout.Label("Current Phase ID : [" + eventScheduler_.GetCurrentPhaseIndex().ToString() + "]", style);
        GUILayout.Label("Current PHASE STATE : " + (eventScheduler_.GetCurrentPhaseState()).ToString(), style);
        GUILayout.Label("Sleep in Night: [" + eventScheduler_.IsNightSleeping().ToString() + "]", style);
        GUILayout.Label("ACTIVE TIME  : " + eventScheduler_.GetPhaseActiveTime().ToString() + "[sec]", style);
        GUILayout.Label("NAPABLE TIME : " + eventScheduler_.GetPhaseNapableTime().ToString() + "[sec]", style);
        GUILayout.Label("NAP TIME     : " + eventScheduler_.GetPhaseNapTime().ToString() + "[sec]", style);

        // Each judge line pairs the scheduler's countdown with the flag that gates it: cook and
        // sing come from GameController, sick and diaper from the saved status.
        GUILayout.Label("Next <COOK> judge is : " + (eventScheduler_.GetCookTime()).ToString() + " [sec] later. FLAG=[" +SingletonMonoBehaviour<GameController>.Instance.CanCook() + "]", style);
        GUILayout.Label("Next <SING> judge is : " + eventScheduler_.GetSingTime().ToString() + " [sec] later. FLAG=[" +SingletonMonoBehaviour<GameController>.Instance.CanSing() + "]", style);
        GUILayout.Label("Next <SICK> judge is : " + eventScheduler_.GetSickTime().ToString() + " [sec] later. FLAG=[" + player.isSick_.ToString() + "]", style);
        GUILayout.Label("Next <DIAPER> judge is : " + eventScheduler_.GetDiaperTime().ToString() + " [sec] later. FLAG=[" + player.isDiaper_.ToString() + "]", style);

        //--------------------------
        GUILayout.Label("#####################################", style);
        //--------------------------
        GUILayout.Label("Satiety Limit : " + eventScheduler_.GetSatietyLimit().ToString() + "[sec]", style);
        GUILayout.Label("Feel Limit : " + eventScheduler_.GetFeelLimit().ToString() + "[sec]", style);
        GUILayout.Label("Sick Limit : " + eventScheduler_.GetSickLimit().ToString() + "[sec]", style);

    }

    /// <summary>
    /// メニュー情報
    /// </summary>
    private void ShowMenuInfo()
    {
        GUILayout.Label("【メニュー情報】", emphasis);
    }

    /// <summary>
    /// ライン表示
    /// </summary>
    private void DrawLine()
    {
        GUILayout.Label("---------------------------------------------------------------------", style);
    }

    /// <summary>
    /// レジュム記録表示
    /// </summary>
    private void ShowResumeLog()
    {
        GUILayout.Label("【RESUME LOG】", emphasis);
        // Entries are shown oldest first, in the order AddResumeLog appended them.
        foreach (var l in resumeLog_)
        {
            GUILayout.Label(l, style);
        }
    }

    /// <summary>
    /// フェーズログ記録表示
    /// </summary>
    private void ShowPhaseLog()
    {
        // Only phases before the current index are listed, as finished phases: index 2 lists
        // phases 0 and 1, and an index of 0 or less lists nothing.
        for (int i = 0; i < eventScheduler_.GetCurrentPhaseIndex(); ++i)
        {
            GUILayout.Label("【フェーズ" + i.ToString() + " 終了時のパラメーター】", emphasis);

            // Keys are this prefix plus a field name, such as Phase0Weight or Phase1Hour, and a
            // key with no stored value reads as 0.
            string baseKey = "Phase" + i.ToString();

            GUILayout.Label("体重：" + SaveData.GetFloat(baseKey + "Weight", 0), style);
            GUILayout.Label("経過時間：" +
                SaveData.GetInt(baseKey + "Hour", 0).ToString() + ":" +
                SaveData.GetInt(baseKey + "Minute", 0).ToString() + ":" +
                SaveData.GetInt(baseKey + "Second", 0).ToString(), style);
            GUILayout.Label("体力：" + SaveData.GetFloat(baseKey + "Strength", 0), style);
            GUILayout.Label("知力：" + SaveData.GetFloat(baseKey + "Intelligence", 0), style);
            GUILayout.Label("魔力：" + SaveData.GetFloat(baseKey + "Magic", 0), style);

            DrawLine();
        }
    }
}
