/*
 * Tracks two clocks: the in-game time since Start, which follows Time.timeScale, and the real time
 * since a saved game start. At Start it loads the start time and works out how long has passed
 * since the last play, leaving out a nightly sleep window read from GrowthDatabase and capping the
 * gap at 24 hours. The last-played time is written to SaveData on quit. Update stops refreshing
 * both clocks once GameController reports clear or game over. In debug builds, keys change the
 * time scale.
 */
using UnityEngine;

public class DateTimeObserber : MonoBehaviour {

    /// <summary>
    /// The real-world moment the game began; it is loaded from the "StartGameTime" list or replaced
    /// by SetGameStartTime and ResetGame.
    /// </summary>
    private System.DateTime startRealTime_;

    /// <summary>
    /// This is the Time.time value at Start, so elapseSecond_ is scaled time and runs faster when
    /// timeRate_ raises Time.timeScale.
    /// </summary>
    private float startTime_;

    private float elapseSecond_ = 0.0f;

    private System.DateTime lastRealTime_;

    /// <summary>
    /// Holds the seconds between the last play and this launch, after the night window has been
    /// removed.
    /// </summary>
    private double diffLastTime_ = 0.0f;

    public float TimeRate
    {
        get { return timeRate_; }
    }

    public float ElapseTime
    {
        get { return elapseSecond_; }
    }

    public System.DateTime LastDateTime
    {
        get { return lastRealTime_; }
    }


    /// <summary>
    /// Formats the value with DateTime.ToString, so the text follows the current culture.
    /// </summary>
    public string LastPlayedTime
    {
        get { return lastRealTime_.ToString(); }
    }

    public double DiffLastTime
    {
        get { return diffLastTime_; }
    }

    private bool isTimePause_ = false;

    private bool isOverNight_ = false;

    private float timeRate_ = 1.0f;

    private System.TimeSpan elapseRealTimeSpan_ = default(System.TimeSpan);
    // Use this for initialization
    void Awake () {
        timeRate_ = 1.0f;
    }

    // Use this for initialization
    void Start()
    {
        startTime_ = Time.time;
        string startGameTimeKey = "StartGameTime";
        // Dates are stored as six ints in the order year, month, day, hour, minute, second, and
        // the indexes below rely on that order. The current time is passed to GetList as the
        // fallback list.
        var startGameTimeValues = new System.Collections.Generic.List<int>() { System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second };
        startGameTimeValues = SaveData.GetList<int>(startGameTimeKey, startGameTimeValues);
        startRealTime_ = new System.DateTime(startGameTimeValues[0], startGameTimeValues[1], startGameTimeValues[2], startGameTimeValues[3], startGameTimeValues[4], startGameTimeValues[5]);
        // Fills elapseRealTimeSpan_ now so the getters hold a value before the first Update.
        calcRealTime();

        GetDiffTimeFromLastPlay();
    }

    // Update is called once per frame
    void Update()
    {
        if (Debug.isDebugBuild)
        {
            input();
        }
        // Once the game is cleared or over, both elapsed values keep their last computed value.
        if (!SingletonMonoBehaviour<GameController>.Instance.IsGameClear() && !SingletonMonoBehaviour<GameController>.Instance.IsGameOver())
        {
            calcIngameTime();
            calcRealTime();
        }
    }

    void OnApplicationQuit()
    {
        WriteSaveData();
    }

    private void WriteSaveData()
    {
        string lastTimeKey = "lastTime";
        var lastTimeValues = new System.Collections.Generic.List<int>() { System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second };
        // The save uses the same six-int layout that GetDiffTimeFromLastPlay reads back.
        SaveData.SetList<int>(lastTimeKey, lastTimeValues);
        SaveData.Save();
    }

    private void GetDiffTimeFromLastPlay()
    {
        string lastTimeKey = "lastTime";
        var lastTimeValues = new System.Collections.Generic.List<int>() { System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second };
        lastTimeValues = SaveData.GetList<int>(lastTimeKey, lastTimeValues);
        lastRealTime_ = new System.DateTime(lastTimeValues[0], lastTimeValues[1], lastTimeValues[2], lastTimeValues[3], lastTimeValues[4], lastTimeValues[5]);

        // The raw gap from the last play to now, before the sleep hours are removed.
        System.TimeSpan diffTimeSpan = System.DateTime.Now - lastRealTime_;

        // A gap of a whole day or more is fixed at 24 hours with no night removed, and
        // isOverNight_ keeps its current value.
        if (diffTimeSpan.Days >= 1)
        {
            diffTimeSpan = new System.TimeSpan(24, 0, 0);
        }
        else
        {
            System.TimeSpan offsetTime = new System.TimeSpan();
            GrowthDatabase.NightTimeInfo sleepTime = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindNightInfo("FORCE_SLEEP_TIME");
            GrowthDatabase.NightTimeInfo wakeUpTime = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindNightInfo("WAKEUP_TIME");

            // The date changed, so midnight was crossed. Remove the time from the later of
            // last play or sleep time up to midnight, then from midnight to the earlier of now or
            // wake-up. For example, with sleep at 23:00, wake at 7:00, last play at 22:00 and now
            // 8:00: 10h - 1h - 7h = 2h.
            if (System.DateTime.Now.Date != lastRealTime_.Date)
            {
                // The pair of DateTimes on a fixed day and the following midnight is used only to
                // get a time-of-day difference. If play ended after sleep time, the span removed
                // runs from the last play to midnight; for example, 23:30 removes 30 minutes.
                // Otherwise the span runs from sleep time to midnight.
                if (lastRealTime_.TimeOfDay > new System.TimeSpan(sleepTime.GetHour(), sleepTime.GetMinute(), sleepTime.GetSecond()))
                {
                    var beforeDate = new System.DateTime(2018, 6, 8, lastRealTime_.Hour, lastRealTime_.Minute, lastRealTime_.Second);
                    var tomorrowDate = new System.DateTime(2018, 6, 9, 0, 0, 0);
                    offsetTime = tomorrowDate - beforeDate;
                    diffTimeSpan = diffTimeSpan - offsetTime;
                }
                else
                {
                    var beforeDate = new System.DateTime(2018, 6, 8, sleepTime.GetHour(), sleepTime.GetMinute(), sleepTime.GetSecond());
                    var tomorrowDate = new System.DateTime(2018, 6, 9, 0, 0, 0);
                    offsetTime = tomorrowDate - beforeDate;
                    diffTimeSpan = diffTimeSpan - offsetTime;
                }
                // After wake-up, the whole span from midnight to wake is removed. Before wake-up,
                // the span from midnight to now is removed instead; for example, now 5:00 with
                // wake at 7:00 removes 5 hours.
                if (System.DateTime.Now.TimeOfDay > new System.TimeSpan(wakeUpTime.GetHour(), wakeUpTime.GetMinute(), wakeUpTime.GetSecond()))
                {
                    var beforeDate = new System.DateTime(2018, 6, 8, 0, 0, 0);
                    var tomorrowDate = new System.DateTime(2018, 6, 8, wakeUpTime.GetHour(), wakeUpTime.GetMinute(), wakeUpTime.GetSecond());
                    offsetTime = tomorrowDate - beforeDate;
                    diffTimeSpan = diffTimeSpan - offsetTime;
                }
                else
                {
                    var beforeDate = new System.DateTime(2018, 6, 8, 0, 0, 0);
                    var tomorrowDate = new System.DateTime(2018, 6, 8, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
                    offsetTime = tomorrowDate - beforeDate;
                    diffTimeSpan = diffTimeSpan - offsetTime;
                }
                isOverNight_ = true;
            }
            else 
            {
                // On the same day only the hours are compared. If the last play was in or after
                // the sleep hour, no time counts; for example, with sleep at 23:00, last 23:10 and
                // now 23:50 gives zero.
                if (lastRealTime_.Hour >= sleepTime.GetHour())
                {
                    diffTimeSpan = System.TimeSpan.Zero;
                }
                else if (System.DateTime.Now.Hour < wakeUpTime.GetHour())
                {
                    diffTimeSpan = System.TimeSpan.Zero;
                }
                else
                {
                    // If now has passed the sleep hour, the time spent asleep tonight is removed:
                    // with sleep at 23:00, last 20:00 and now 23:30, the result is 3.5h - 0.5h =
                    // 3h.
                    if (System.DateTime.Now.Hour >= sleepTime.GetHour())
                    {
                        var beforeDate = new System.DateTime(2018, 6, 8, sleepTime.GetHour(), sleepTime.GetMinute(), sleepTime.GetSecond());
                        var tomorrowDate = new System.DateTime(2018, 6, 8, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
                        offsetTime = tomorrowDate - beforeDate;
                        diffTimeSpan = diffTimeSpan - offsetTime;
                    }

                    // If the last play was before wake-up, the span up to wake is removed: with
                    // wake at 7:00, last 5:00 and now 9:00, the result is 4h - 2h = 2h.
                    if (lastRealTime_.Hour < wakeUpTime.GetHour())
                    {
                        var beforeDate = new System.DateTime(2018, 6, 8, lastRealTime_.Hour, lastRealTime_.Minute, lastRealTime_.Second);
                        var tomorrowDate = new System.DateTime(2018, 6, 8, wakeUpTime.GetHour(), wakeUpTime.GetMinute(), wakeUpTime.GetSecond());
                        offsetTime = tomorrowDate - beforeDate;
                        diffTimeSpan = diffTimeSpan - offsetTime;
                    }
                }

                isOverNight_ = false;
            }
        }

        // TotalSeconds keeps the fractional part; a negative result is not clamped.
        diffLastTime_ = diffTimeSpan.TotalSeconds;
    }

    private void calcIngameTime()
    {
        // Time.time is scaled, so with a timeScale of 5 this value grows five times faster than
        // wall time.
        elapseSecond_ = Time.time - startTime_;
    }

    private void calcRealTime()
    {
        elapseRealTimeSpan_ = System.DateTime.Now - startRealTime_;
    }

    /// <summary>
    /// Resets every tracked time to now and rewrites both saved lists, but it does not call
    /// SaveData.Save, so the lists are only written when the next save happens.
    /// </summary>
    private void ResetGame()
    {
        timeRate_ = 1.0f;
        elapseSecond_ = 0.0f;
        startRealTime_ = System.DateTime.Now;
        lastRealTime_ = System.DateTime.Now;
        startTime_ = Time.time;
        diffLastTime_ = 0.0f;
        elapseRealTimeSpan_ = System.TimeSpan.Zero;
        isTimePause_ = false;

        string lastTimeKey = "lastTime";
        var lastTimeValues = new System.Collections.Generic.List<int>() { System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second };
        SaveData.SetList<int>(lastTimeKey, lastTimeValues);

        string startGameTimeKey = "StartGameTime";
        var startGameTimeValues = new System.Collections.Generic.List<int>() { startRealTime_.Year, startRealTime_.Month, startRealTime_.Day, startRealTime_.Hour, startRealTime_.Minute, startRealTime_.Second };
        SaveData.SetList<int>(startGameTimeKey, startGameTimeValues);
    }

    public void SetGameStartTime(System.DateTime time)
    {
        // Only the field and the saved list change; elapseRealTimeSpan_ catches up on the next
        // calcRealTime call.
        startRealTime_ = time;
        string startGameTimeKey = "StartGameTime";
        var startGameTimeValues = new System.Collections.Generic.List<int>() { startRealTime_.Year, startRealTime_.Month, startRealTime_.Day, startRealTime_.Hour, startRealTime_.Minute, startRealTime_.Second };
        SaveData.SetList<int>(startGameTimeKey, startGameTimeValues);
    }

    public System.TimeSpan GetElapseRealTimeSpan()
    {
        return elapseRealTimeSpan_;
    }

    public int GetHoursFromGameStart()
    {
        // Whole days are folded into the hours, so 1 day 3 hours returns 27.
        int hour = elapseRealTimeSpan_.Days * 24 + elapseRealTimeSpan_.Hours;
        return hour;
    }

    public int GetMinutesFromGameStart()
    {
        // These are components from 0 to 59, not totals; combine them with GetHoursFromGameStart.
        return elapseRealTimeSpan_.Minutes;
    }

    public int GetSecondsFromGameStart()
    {
        return elapseRealTimeSpan_.Seconds;
    }
    public bool IsOverNight()
    {
        // This is true only when the last computed gap crossed a date change and was shorter than
        // a day.
        return isOverNight_;
    }

    private void input()
    {
        if (Input.GetKeyDown (KeyCode.PageUp)) {
            // Each press adds 5 up to a cap of 100: 1, 6, 11 and so on.
            timeRate_ = Mathf.Min(timeRate_ + 5, 100.0f);
			Time.timeScale = timeRate_;
		} else if (Input.GetKeyDown (KeyCode.PageDown)) {
            timeRate_ = Mathf.Max(timeRate_ - 5, 1.0f);
			Time.timeScale = timeRate_;
		} else if (Input.GetKeyDown (KeyCode.Home)) {
            timeRate_ = 100.0f;
			Time.timeScale = timeRate_;
		} else if (Input.GetKeyDown (KeyCode.End)) {
            timeRate_ = 1.0f;
			Time.timeScale = timeRate_;
		} else if (Input.GetKeyDown (KeyCode.Pause)) {
			isTimePause_ = !isTimePause_;
            // Resuming sets the scale to 1 whatever timeRate_ holds, while timeRate_ itself stays
            // unchanged.
            Time.timeScale = isTimePause_ ? 0.0f: 1.0f;
        }
    }
}
