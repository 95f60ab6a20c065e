/*
 * Runs a virtual-pet growth loop from the wall clock and the frame clock. Each frame it counts
 * down the satiety, feel, sickness and sing timers, the current growth phase (active, then
 * napable, then nap or idle) and the per-phase queues of random events. It also tracks which band
 * of the day the clock is in: daytime, sleepable or night. Shared state is `currentPhase_`,
 * persisted whole under "CurrentPhase", plus the timers, the game-over limits and `daysState_`;
 * effects go out as `MessageSender` messages to tagged objects. On start and on resume,
 * `SetupEventData` loads saved values and replays the time spent away through
 * `CalcCostFromLastPlay` and then `CalcPhaseFromLastPlay`. On pause or quit the state is saved and
 * a local notification is scheduled for the soonest expected event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventScheduler : MonoBehaviour {
    // ////////////////////////////////////////////////////
    public enum DaysState {
        STATE_DAYTIME = 0,
        STATE_SLEEPABLE,
        STATE_NIGHT,
    };

    /// <summary>
    /// Serializable so that `SaveData.GetClass` and `SetClass` can store and restore the whole
    /// phase, including its event queues, under "CurrentPhase".
    /// </summary>
    [System.SerializableAttribute]
    public class PhaseEventInfo {
        /// <summary>
        /// `PHASE_READY` is idle: `UpdatePhase` does nothing in it, so no timer or event queue
        /// moves until `SetupPhase` or `SetNextPhase` sets `PHASE_ACTIVE_TIME` again. `OnSleep`
        /// switches any state to `PHASE_NAP_TIME`.
        /// </summary>
        public enum PhaseState : uint
        {
            PHASE_READY = 0,
            PHASE_ACTIVE_TIME,
            PHASE_NAPABLE_TIME,
            PHASE_NAP_TIME,
        };

        [System.SerializableAttribute]
        public class Matter {
            public float time_;
            public int	 probability_;

            public Matter() {
                time_ = 0;
                probability_ = 100;
            }

            public Matter(float t, int p) {
                time_ = t;
                probability_ = p;
            }
        };

        /// <summary>
        /// Stays true until `InitializePhase` has set up the first phase. While it is true,
        /// `Update` returns at once, `PushNotification` does nothing and the elapsed-time replay is
        /// skipped.
        /// </summary>
        public bool isNew_;
        public int id_;
        public PhaseState state_;
        public float activeTime_;
        public float napableTime_;
        public float napTime_;
        public bool isNightSleep_;
        /// <summary>
        /// Each list is a queue consumed from index 0. Only the head entry counts down; the others
        /// wait with their full interval until they reach the front.
        /// </summary>
        public List<Matter> cookParams_;
        public List<Matter> singParams_;
        public List<Matter> sickParams_;
        public List<Matter> diaperParams_;

        public PhaseEventInfo() {
            Initialize();
        }

        // 初期化
        public void Initialize() {
            // Resets every field and replaces the four lists with new empty ones rather than
            // clearing them. Both the constructor and `ResetGame` rely on this.
            isNew_ = true;
            id_ = 0;
            state_ = PhaseState.PHASE_READY;
            activeTime_ = 0;
            napableTime_ = 0;
            napTime_ = 0;
            isNightSleep_ = false;
            cookParams_ = new List<Matter>();
            singParams_ = new List<Matter>();
            sickParams_ = new List<Matter>();
            diaperParams_ = new List<Matter>();
        }

        // 起きてる時間かのチェック
        public bool IsActiveTime() {
            return (state_ == PhaseState.PHASE_ACTIVE_TIME);
        }

        // 寝れる時間かのチェック
        public bool IsNapableTime() {
            return (state_ == PhaseState.PHASE_NAPABLE_TIME);
        }

        // 寝ているかのチェック
        public bool IsSleepingTime() {
            return (state_ == PhaseState.PHASE_NAP_TIME);
        }

        // 夜通し寝るか設定
        public void SetNightSleep(bool b) {
            isNightSleep_ = b;
        }

        // 夜通し寝ているかのチェック
        public bool IsNightSleeping() {
            return isNightSleep_;
        }

        // 最終（ボーナス）フェーズかのチェック
        private bool IsBonusPhase() {
            // True only for the last phase index; with a total of 5 phases that is id 4.
            return (id_ == SingletonMonoBehaviour<GrowthDatabase>.Instance.GetTotalPhaseNum() - 1);
        }

        // フェーズを進める
        public void ForwardPhase() {
            // Moves to the next phase index and decides whether play goes on. With 5 phases, going
            // from 2 to 3 simply reactivates. Going from 3 to 4 enters the bonus phase, which is
            // played only if `FLAG_GET_COSTUME` is raised; otherwise the clear state is sent and
            // `state_` is left as it was. Going from 4 to 5 always sends the clear state.
            id_++;
            if (id_ < SingletonMonoBehaviour<GrowthDatabase>.Instance.GetTotalPhaseNum()) {
                // ボーナスフェーズだったら
                if (IsBonusPhase()) {
                    // フラグ立ってるかチェック
                    if (SingletonMonoBehaviour<GameController>.Instance.CheckGameFlag(GameController.GameFlag.FLAG_GET_COSTUME)) {
                        state_ = PhaseState.PHASE_ACTIVE_TIME;
                    } else {
                        // 立ってなければここでゲームクリアして停止
                        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetGameState", GameController.GameState.GAME_STATE_CLEAR);
                    }
                } else {
                    state_ = PhaseState.PHASE_ACTIVE_TIME;
                }

            } else {
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetGameState", GameController.GameState.GAME_STATE_CLEAR);
            }
        }

        // 寝た時に呼ぶ
        public void OnSleep() {
            state_ = PhaseState.PHASE_NAP_TIME;
        }

        // フェーズ更新関数
        public void UpdatePhase() {
            // An idle phase freezes the phase timer and all four event queues, not just the stage
            // timer.
            if(state_ == PhaseState.PHASE_READY) {
                return;
            }

            UpdatePhaseTime();

			UpdateCookingTime();

            UpdateSingTime();

            UpdateSickTime();

			UpdateDiaperTime();
        }

        /// <summary>
        /// Public because `EventScheduler.UpdatePhase` calls it on its own, to let a daytime nap
        /// keep running while everything else is frozen. Only the timer of the current stage is
        /// decremented.
        /// </summary>
        public void UpdatePhaseTime() {
            switch(state_) {
                case PhaseState.PHASE_ACTIVE_TIME:
                    activeTime_ -= Time.deltaTime;
                    if(activeTime_ <= 0) {
                        // When the active time runs out the phase becomes napable, and the player
                        // gets the sleepy condition that lets it be put to sleep.
                        state_ = PhaseState.PHASE_NAPABLE_TIME;
                        // 寝小便フェーズならおねしょアイコン付与
                        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPY, true);
                    }
                    break;
                case PhaseState.PHASE_NAPABLE_TIME:
					napableTime_ -= Time.deltaTime;
					// Napable time ran out without the player sleeping, so the phase goes idle.
					if(napableTime_ <= 0) {
                        state_ = PhaseState.PHASE_READY;
                        // During phase 0 in its active or napable stage, `Update` never calls
                        // `CheckDaysTime`, and `SetupEventData` never ran `InitDayState`, so
                        // `daysState_` may be stale. It is refreshed here through the
                        // `EventScheduler` found on the `GameController` object before deciding.
                        if(id_ == 0) {
                            SingletonMonoBehaviour<GameController>.Instance.GetComponent<EventScheduler>().CheckDaysTime();
                            var isNight = SingletonMonoBehaviour<GameController>.Instance.GetComponent<EventScheduler>().IsNight();
                            if (isNight)
                            {
                                // At night the phase is left idle and no next-phase request is
                                // sent; this `break` leaves the switch.
                                break;
                            }
                        }
                        // Outside that case the `GameController` is asked to advance the phase,
                        // and the sleeping condition is cleared.
                        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetNextPhase");
                        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPING, false);
                    }
                    break;
				case PhaseState.PHASE_NAP_TIME:
					napTime_ -= Time.deltaTime;
					// Waking from a nap makes the phase idle and sends "CheckEvolution"; that
					// handler decides what follows, so the state stays `PHASE_READY` until then.
					if (napTime_ <= 0) {
                        state_ = PhaseState.PHASE_READY;
                        // 起きた時間チェック
                        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "CheckEvolution");
                        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPING, false);
                    }
					break;
                default:
                    break;
            }
        }

        // 次の料理可能までの時間を進める
        private void UpdateCookingTime() {
            if (cookParams_.Count == 0) {
                return;
            }

            // Only the head entry counts down. When it reaches zero it is rolled once and removed
            // whether the roll succeeded or not, and the next entry starts from its own full
            // interval. With an active time of 300 and 2 entries of 100 each, the rolls happen at
            // about 100 and 200 seconds into the phase.
            cookParams_[0].time_ -= Time.deltaTime;
            if (cookParams_[0].time_ <= 0) {
                // 抽選
                if (Utility.SuccessRandom(cookParams_[0].probability_)) {
                    MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetCookable", true);
                    Debug.Log("special cook command is success.");
                } else {
                    Debug.Log("special cook command is failed.");
                }
                
                cookParams_.RemoveAt(0);
            }            
        }

        // 次の歌可能までの時間を進める
        private void UpdateSingTime() {
            if (singParams_.Count == 0) {
                return;
            }
            // Same queue handling as cooking. On success it also sends "ResetSingTimer" to the
            // `GameController` and asks the player to re-check its status, so the sing
            // availability shows at once.
            singParams_[0].time_ -= Time.deltaTime;
            if (singParams_[0].time_ <= 0) {
                // 抽選
                if (Utility.SuccessRandom(singParams_[0].probability_)) {
                    // 歌わせる
                    MessageSender.SendWithTag<bool>(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetSingable", true);
                    MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "ResetSingTimer");
                    MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "CheckStatus");
                    Debug.Log("sing command is success.");
                } else {
                    Debug.Log("sing command is failed.");
                }

                singParams_.RemoveAt(0);
            }
        }

        // 自動発症までの経過時間を進める
        private void UpdateSickTime() {
			if (sickParams_.Count == 0) {
				return;
			}

            // One roll per queue entry. A successful roll raises the sick condition directly,
            // separately from the diaper-driven sickness countdown in `EventScheduler.UpdateSick`.
            sickParams_[0].time_ -= Time.deltaTime;
			if (sickParams_[0].time_ <= 0) {
                // 抽選
                if (Utility.SuccessRandom(sickParams_[0].probability_)) {
                    // 病気フラグオン
                    MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SICK, true);
                    Debug.Log("player is sicked.");
                } else {
                    Debug.Log("sick event is failed.");
                }

                sickParams_.RemoveAt(0);
            }
        }

		// 自動おむつフラグまでの経過時間を進める
		private void UpdateDiaperTime() {
			if (diaperParams_.Count == 0) {
				return;
			}

			// Same head-only countdown. A successful roll raises the diaper condition, which in
			// turn lets `EventScheduler.UpdateSick` start its sickness countdown.
			diaperParams_[0].time_ -= Time.deltaTime;
			if (diaperParams_[0].time_ <= 0) {
				// 抽選
				if (Utility.SuccessRandom(diaperParams_[0].probability_)) {
					// おむつフラグオン
					MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_DIAPER, true);
					Debug.Log("diaper event is success.");
				} else {
					Debug.Log("diaper event is failed.");
				}

				diaperParams_.RemoveAt(0);
			}
		}
    };


    /// <summary>
    /// A daily window from (`hour_`, `minute_`, `second_`) up to the next rule time. Both ends are
    /// also kept as totals from `Utility.ConvertHMStoSec` so they can be compared as times of day.
    /// </summary>
    private struct RuleTime {
        public int hour_;
        public int minute_;
        public int second_;
        public int totalSec_;

        // 次の曜日ルール時刻
        public int nextHour_;
        public int nextMinute_;
        public int nextSecond_;
        public int totalNextSec_;

        public void Set(int h, int m, int s) {
            hour_ = h;
            minute_ = m;
            second_ = s;

            // `Set` and `SetNext` are called separately by `InitializeDayTimeRule`, so the window
            // is complete only after both have run.
            totalSec_ = Utility.ConvertHMStoSec(h, m, s);
        }

        public void SetNext(int h, int m, int s) {
            nextHour_ = h;
            nextMinute_ = m;
            nextSecond_ = s;

            totalNextSec_ = Utility.ConvertHMStoSec(h, m, s);
        }

        // 曜日期間内かのチェック
        public bool InnerTime(int h, int m, int s) {
            // Tests a half-open window from `totalSec_` to `totalNextSec_`. When the end is
            // earlier than the start, the window wraps past midnight and covers everything outside
            // the gap. With a window from 22:00 to 07:00, both 23:00 and 06:59 are inside, while
            // 07:00 and 12:00 are not. Equal start and end give an empty window, so the result is
            // always false.
            int totalSec = Utility.ConvertHMStoSec(h, m, s);
            if (totalNextSec_ < totalSec_) {
                if (totalSec >= totalNextSec_ && totalSec < totalSec_) {
                    return false;
                }

                return true;
            }

            if (totalSec >= totalSec_ && totalSec < totalNextSec_) {
                return true;
            }

            return false;
        }
    }
    // ////////////////////////////////////////////////////

    // ゲームオーバーになるリミット時間
    private struct GameOverLimit {
        /// <summary>
        /// `flag_` is set while the related status is empty, and it gates whether `ForwardTimer`
        /// advances `timer_`. The flags are not saved, and `SetupEventData` starts them as false.
        /// </summary>
        public bool flag_;
        public float timer_;

        public GameOverLimit(bool b, float time) {
            flag_ = b;
            timer_ = time;
        }
    };

    // イベント・フェーズ進行タイマー
    private float satietyTimer_;
    private float feelTimer_;
    private float sickTimer_;
    private float singTimer_;

    // ゲームオーバーリミット
    private GameOverLimit satietyLimit_;
    private GameOverLimit feelLimit_;
    private GameOverLimit sickLimit_;

    // 現在の曜日
    private DaysState daysState_;

    // ルール時間
    private RuleTime SLEEPABLE_TIME;
    private RuleTime FORCE_SLEEP_TIME;
    private RuleTime WAKEUP_TIME;


    // フェーズイベント情報
    private PhaseEventInfo currentPhase_ = new PhaseEventInfo();

    // 時間取得
    private DateTimeObserber dateTimeObserber_;

	// 動いてるか
	private bool isRuned;
    // セットアップフラグ
    private bool isSetup;
    // 復旧場
    private bool isResume;
    // セットアップフェーズフラグ
    private bool endSetupPhase_;

    // プッシュ通知の文言
    private string notificationTitle_;
    /// <summary>
    /// Resolved texts for the local notification, filled by `Initialize` from the two keys below
    /// through `TextDatabaseSystem`.
    /// </summary>
    private string notificationMessage_;
    private readonly string NOTIFICATION_TITLE = "SYS_game_title";
    private readonly string NOTIFICATION_MESSAGE = "SYS_MENU_10_notification_message_00";

    /// <summary>
    /// While set in a debug build, `CheckDaysTime` leaves `daysState_` as `DebugOverWriteDayState`
    /// put it.
    /// </summary>
    private bool isDebugOverWriteDayState_;

    // ////////////////////////////////////////////////////
    private void Awake() {}
    /// <summary>
    /// Order matters here: cancel any notification scheduled at the last pause or quit, find the
    /// `DateTimeObserber`, and only then run `Initialize`. Its catch-up reads
    /// `dateTimeObserber_.LastDateTime` and `DiffLastTime`.
    /// </summary>
    private void Start() {
        // DebugMenu をセットアップ
        if(Debug.isDebugBuild)
        {
            GameObject.FindObjectOfType<DebugMenu>().SendMessage("SetupLog");
            GameObject.FindObjectOfType<DebugMenu>().SendMessage("AddResumeLog", "App Booted.");
        }

        CancellNotification();
        dateTimeObserber_ = GameObject.FindWithTag(Define.GetTagName(Define.TagId.TAG_DATE_TIME_OBSERBER)).GetComponent<DateTimeObserber>();

        // If the replay or the saved state already ended the game, the player is told right after
        // setup.
        Initialize();

        if (SingletonMonoBehaviour<GameController>.Instance.IsGameOver()) {
            // ゲームオーバー発動
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "GameOvered");
        }
    }

    // 毎フレーム更新
    private void Update() {
        // Nothing ticks until the first phase has been set up, so a brand-new game has no timers
        // running.
        if (currentPhase_.isNew_) {
            return;
        }

        // Day bands are ignored during phase 0 in its active or napable stage; `CanUpdate` also
        // lets everything run in that case.
        if (!IsPhazeZero()) {
            CheckDaysTime();
        }

        // Status timers tick first, then the growth phase, then the game-over limits, which read
        // the statuses those timers lowered.
        UpdateSatiety();
        UpdateFeel();
        UpdateSick();
        UpdateSing();

        UpdatePhase();

        UpdateGameOver();

        if (Debug.isDebugBuild) {
            DebugInput();
        }
    }

    // セットアップ
    private void SetupEventData() {
        // Runs once per launch or resume; the pause handler clears `isSetup` to allow the next
        // run.
        if (isSetup) {
            return;
        }

        isRuned = true;
        isSetup = true;
        isResume = false;

        // 初期化
        if (SingletonMonoBehaviour<GrowthDatabase>.Instance != null) {
            
            // Restores the saved phase, or a new one with `isNew_` set if nothing was saved.
            currentPhase_ = SaveData.GetClass<PhaseEventInfo>("CurrentPhase", new PhaseEventInfo());

            endSetupPhase_ = true;  // 実際にプレイを始めたとみなす

            // 曜日リセット時刻準備
            InitializeDayTimeRule();

            // 現在時刻をチェックして状態をセット
            if (!IsPhazeZero()) {
                // Sets the band from the current clock without sending messages, so the replay
                // below sees the right band.
                InitDayState();
            }

			// Each timer falls back to its full `GrowthDatabase` interval when nothing was saved.
			satietyTimer_ = SaveData.GetFloat("SatietyTimer", SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSatietyDefuseInterval());
			feelTimer_ = SaveData.GetFloat("FeelTimer", SingletonMonoBehaviour<GrowthDatabase>.Instance.GetFeelDefuseInterval());
			sickTimer_ = SaveData.GetFloat("SickTimer", SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSickedInterval());
            singTimer_ = SaveData.GetFloat("SingTimer", SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSingInterval());
            
			// Limit flags start cleared; `UpdateGameOver` sets them again on the next frame if a
			// status is still empty.
			satietyLimit_.flag_ = false;
			feelLimit_.flag_ = false;
			sickLimit_.flag_ = false;

			satietyLimit_.timer_ = SaveData.GetFloat("SatietyLimit", SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSatietyGameOverLimit());
			feelLimit_.timer_ = SaveData.GetFloat("FeelLimit", SingletonMonoBehaviour<GrowthDatabase>.Instance.GetFeelGameOverLimit());
			sickLimit_.timer_ = SaveData.GetFloat("SickLimit", SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSickGameOverLimit());

            // 前回プレイ時間分進める
            if (!currentPhase_.isNew_) {
                CalcCostFromLastPlay();
                CalcPhaseFromLastPlay();
            }
            
            // 現在時刻の曜日状態を反映
            if (!IsPhazeZero()) {
                // Applies the current band again, this time with its side effects: sleepy or
                // sleeping conditions, night-sleep flag, and waking in the morning.
                SetCurrentDaysState();
            }
        } else {
            Debug.LogError("GrowthDatabase has not created yet.");
        }
    }

    // 初期化
    void Initialize() {

		// イベントデータのセットアップ
		SetupEventData();

		// 通知文言設定
		notificationTitle_ = SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetText(NOTIFICATION_TITLE);
		// Texts are looked up after setup, each time `Initialize` runs from `Start`.
		notificationMessage_ = SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetText(NOTIFICATION_MESSAGE);
	}

    // 曜日リセット時間の初期化
    void InitializeDayTimeRule() {
        // Each rule time read from the `GrowthDatabase` closes one window and opens the next, so
        // the three windows tile the day. With wake-up 07:00, sleepable 21:00 and force-sleep
        // 23:00, daytime is 07:00 to 21:00, sleepable is 21:00 to 23:00, and night is 23:00 to
        // 07:00 wrapping past midnight.
        GrowthDatabase.NightTimeInfo t = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindNightInfo("SLEEPABLE_TIME");
        WAKEUP_TIME.SetNext(t.GetHour(), t.GetMinute(), t.GetSecond());
        SLEEPABLE_TIME.Set(t.GetHour(), t.GetMinute(), t.GetSecond());

        t = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindNightInfo("FORCE_SLEEP_TIME");
        SLEEPABLE_TIME.SetNext(t.GetHour(), t.GetMinute(), t.GetSecond());
        FORCE_SLEEP_TIME.Set(t.GetHour(), t.GetMinute(), t.GetSecond());
        
        t = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindNightInfo("WAKEUP_TIME");
        FORCE_SLEEP_TIME.SetNext(t.GetHour(), t.GetMinute(), t.GetSecond());
        WAKEUP_TIME.Set(t.GetHour(), t.GetMinute(), t.GetSecond());
    }

    // ////////////////////////////////////////////////////
    // OnPause / OnResume から callされる関数
	void OnApplicationPause(bool isPause) {
        // Pausing sends save requests, schedules the notification and stops sound. A repeated
        // pause without a resume in between is ignored.
        if (isPause) {
            if (isResume) {
                return;
            }
            // 凍結
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "WriteSaveData");
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_DATE_TIME_OBSERBER), "WriteSaveData");

            // プッシュ通知準備
            PushNotification();

            // Clearing `isSetup` makes the resume branch rerun `SetupEventData`, which reloads the
            // saved values and replays the time spent paused.
            isSetup = false;
            isResume = true;

            // サウンドストップ
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_BGM_CONTROLLER), "StopBgm");
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_SE_CONTROLLER), "StopSE");

            if (Debug.isDebugBuild)
            {
                GameObject.FindObjectOfType<DebugMenu>().SendMessage("AddResumeLog", "Pause On.");
            }
        }
        else {
            // 初期化前に復旧してしまう場合
            if (!isRuned) {
                return;
            }

            // 復旧
            if (isSetup) {
                return;
            }
            // Sent before `SetupEventData`, which reads `DateTimeObserber`'s `DiffLastTime` and
            // `LastDateTime` for the catch-up.
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_DATE_TIME_OBSERBER), "GetDiffTimeFromLastPlay");

            // The notification scheduled at pause is cancelled because the app is back in the
            // foreground.
            CancellNotification();
            SetupEventData();

            isSetup = true;
            isResume = false;

            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_BGM_CONTROLLER), "StartFadeInBgm");
            // プレイヤーのステートを戻す
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "ResetReactionCount");

            if (Debug.isDebugBuild)
            {
                GameObject.FindObjectOfType<DebugMenu>().SendMessage("AddResumeLog", "Pause Off.");
            }
        }        
    }
    
    // アプリ終了時
	void OnApplicationQuit()
	{
        // 凍結扱いになってるので処理しない
        if (isResume)
        {
            return;
        }
        // セットアップフェーズを終えていれば保存する
        if (endSetupPhase_)
        {
			// Unlike the pause path, this calls this class's own `WriteSaveData` directly.
			WriteSaveData();
			PushNotification();
		}

		// Clears all three flags, so a later pause or resume callback does nothing.
		isRuned = false;
		isResume = false;
		isSetup = false;

        if (Debug.isDebugBuild)
        {
            GameObject.FindObjectOfType<DebugMenu>().SendMessage("AddResumeLog", "App Quited.");
        }
    }
    // ////////////////////////////////////////////////////

    // プッシュ通知発行
    void PushNotification() {
        // No notification without a `GameController`, after the game has ended, or before the
        // first phase exists.
        if(SingletonMonoBehaviour<GameController>.Instance != null)
        {
            if (SingletonMonoBehaviour<GameController>.Instance.IsGameClear() || SingletonMonoBehaviour<GameController>.Instance.IsGameOver())
            {
                return;
            }
        }
        else
        {
            return;
        } 
        
        // 初期ゲーム中は抜ける
        if (currentPhase_.isNew_) {
            return;
        }

        if (Debug.isDebugBuild)
        {
            GameObject.FindObjectOfType<DebugMenu>().SendMessage("AddResumeLog", "Try Push Notification.");
        }

        // 最も近い所要時間を割り出して、それに合わせて割込む
        int delay_time = FindNearCallingEvent();
        if (Debug.isDebugBuild)
        {
            GameObject.FindObjectOfType<DebugMenu>().SendMessage("AddResumeLog", "Found Delay Time ___ : " + delay_time);
        }

        if (delay_time > 0) {
            if (Debug.isDebugBuild)
            {
                GameObject.FindObjectOfType<DebugMenu>().SendMessage("AddResumeLog", "Register Notification.");
            }
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_LOCAL_PUSH), "RegisterLocalNotification", notificationTitle_, notificationMessage_, delay_time, -1);
        }
    }

    // プッシュ通知キャンセル
    void CancellNotification() {
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_LOCAL_PUSH), "CancelLocalNotification");
    }

    // 最も近い所要時間を得る
    int FindNearCallingEvent() {
        // Estimates the seconds until the player would next need attention. When sleeping, the
        // time left asleep is added to the satiety and feel estimates. When awake, only events
        // that come before the force-sleep time count. The smallest candidate is returned with 10
        // seconds added, or 0 if there are none.
        float sec = 0;

        if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsSleeping()) {
            // 起床時間からの時分秒
            TimeSpan wtime = new TimeSpan(WAKEUP_TIME.hour_, WAKEUP_TIME.minute_, WAKEUP_TIME.second_);

            TimeSpan daysec = new TimeSpan(24, 0, 0);   // 24時 = 86,400秒

            TimeSpan sNow = new TimeSpan(System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
            
            float wsec = (float)wtime.TotalSeconds;
            float dsec = (float)daysec.TotalSeconds;
            float ssec = (float)sNow.TotalSeconds;

            
            // Seconds until the next wake-up time of day. At 23:00 with wake-up at 07:00, the
            // current time is past wake-up, so 86,400 − 82,800 + 25,200 = 28,800 seconds.
            if (IsNightSleeping()) {
                // 現時刻から次の起床時刻まで
                if (ssec < wsec) {
                    sec = wsec - ssec;
                } else {
                    sec = dsec - ssec + wsec;
                }
            } else {
                // For a daytime nap, the wake time is now plus `napTime_`. If that reaches the
                // sleepable time of day, the estimate runs to the next morning's wake-up instead.
                // At 20:00 with a 2-hour nap and sleepable time 21:00, 22:00 is past 21:00, so the
                // estimate runs to the next morning.
                float naptime = currentPhase_.napTime_;
                var wakeupTime = sNow.Add(new TimeSpan(0, 0, (int)naptime));

                var sltime = new TimeSpan(SLEEPABLE_TIME.hour_, SLEEPABLE_TIME.minute_, SLEEPABLE_TIME.second_);
                
                // 次の起床時間が寝られる時間を跨ぐ場合、翌朝の起床時刻まで伸ばす
                if(wakeupTime.TotalSeconds >= sltime.TotalSeconds) {
                    sec = dsec - ssec + wsec;
                } else {
                    sec = naptime;
                }
            }

            List<float> list = new List<float>();
            // 発動時間 = 起きてる分の時間 + 寝てる分の時間
            float satietyTime = FindNextSatietyEmptyTime() + sec;
            // Only positive estimates are kept.
            if(satietyTime > 0) {
                list.Add(satietyTime);
            }

            float feelTime = FindNextFeelEmptyTime() + sec;
            if(feelTime > 0) {
                list.Add(feelTime);
            }    
            
            if(list.Count > 0) {
                // The smallest estimate is truncated to whole seconds and 10 seconds are added.
                return (int)list.Min() + 10;
            } else {
                return 0;
            }                                        
        } else {
            // 強制睡眠時刻
            TimeSpan fstime = new TimeSpan(FORCE_SLEEP_TIME.hour_, FORCE_SLEEP_TIME.minute_, FORCE_SLEEP_TIME.second_);

            TimeSpan sNow = new TimeSpan(System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
            // Seconds from now until force-sleep on the same day. If that time has passed, the
            // value is zero or negative, no candidate passes the `< sec` test, and 0 is returned.
            sec = (float)(fstime - sNow).TotalSeconds;

            List<float> list = new List<float>();
            float satietyTime = FindNextSatietyEmptyTime();
            if(satietyTime > 0 && satietyTime < sec) {
                list.Add(satietyTime);
            }
            
            float feelTime = FindNextFeelEmptyTime();
            if(feelTime > 0 && feelTime < sec) {
                list.Add(feelTime);
            }

            // The finders for the sing, diaper, nap and sleep times return `float.MaxValue` when
            // they do not apply, which always fails the `< sec` test.
            float singTime = FindNextSingTime();
            if(singTime > 0 && singTime < sec) {
                list.Add(singTime);
            }

            float diaperTime = FindNextDiaperTime();
            if(diaperTime > 0 && diaperTime < sec) {
                list.Add(diaperTime);
            }

            float napTime = FindNextNapTime();
            if(napTime > 0 && napTime < sec) {
                list.Add(napTime);
            }

            float sleepTime = FindNextSleepTime();
            if(sleepTime > 0 && sleepTime < sec) {
                list.Add(sleepTime);
            }
            
            if(list.Count > 0) {
                return (int)list.Min() + 10;
            } else {
                return 0;
            }            
        }
    }

    // 次の空腹になるまでの時間を計算
    float FindNextSatietyEmptyTime() {
        // 次の空腹まで必要な時間 = 残り＄ptsの時間
        int currentSatiety = Mathf.Max(SingletonMonoBehaviour<PlayerStatusManager>.Instance.GetSatiety() - 1, 0);
        // Remaining timer plus one full interval for each point above 1. With satiety 3, a timer
        // of 40 and an interval of 600, the result is 40 + 2 × 600 = 1,240 seconds. At satiety 0
        // or 1 it is just the timer.
        float result = satietyTimer_ + (currentSatiety * SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSatietyDefuseInterval());

        return result;
    }

    // 次のイライラまでの時間を計算
    float FindNextFeelEmptyTime() {
        int currentFeel = Mathf.Max(SingletonMonoBehaviour<PlayerStatusManager>.Instance.GetFeel() - 1, 0);
        // Same calculation as for satiety, using the feel value and the feel interval.
        float result = feelTimer_ + (currentFeel * SingletonMonoBehaviour<GrowthDatabase>.Instance.GetFeelDefuseInterval());

        return result;
    }

    /// <summary>
    /// Reads the head of the phase's sing event queue, not `singTimer_`. An empty queue returns
    /// `float.MaxValue` so the caller drops it.
    /// </summary>
    float FindNextSingTime() {
        if(currentPhase_.singParams_.Count == 0) {
            return float.MaxValue;
        }
        return currentPhase_.singParams_[0].time_;
    }

    float FindNextDiaperTime() {
        if(currentPhase_.diaperParams_.Count == 0) {
            return float.MaxValue;
        }

        return currentPhase_.diaperParams_[0].time_;
    }

    /// <summary>
    /// The active time left is when the pet can next be napped; outside the active stage this does
    /// not apply.
    /// </summary>
    float FindNextNapTime() {
        if(currentPhase_.IsActiveTime()) {
            return currentPhase_.activeTime_;
        }

        return float.MaxValue;
    }

    float FindNextSleepTime() {
        // Seconds from the current time of day to the sleepable time, with both placed on the same
        // fixed calendar day so only the time of day differs. The result is negative once
        // sleepable time has passed, and then the caller drops it.
        if(daysState_ == DaysState.STATE_DAYTIME) {
            System.DateTime startTime = new System.DateTime(2018, 6, 8, SLEEPABLE_TIME.hour_, SLEEPABLE_TIME.minute_, SLEEPABLE_TIME.second_);
            System.DateTime endTime = new System.DateTime(2018, 6, 8, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);

            var diff = startTime - endTime;
            return (float)diff.TotalSeconds;
        }

        return float.MaxValue;
    }

    // セーブデータの書き込み
    void WriteSaveData() {
        // Uses the same keys that `SetupEventData` reads. The limit flags are not saved.
        SaveData.SetFloat("SatietyTimer", satietyTimer_);
        SaveData.SetFloat("FeelTimer", feelTimer_);
        SaveData.SetFloat("SickTimer", sickTimer_);
        SaveData.SetFloat("SingTimer", singTimer_);
        
        SaveData.SetFloat("SatietyLimit", satietyLimit_.timer_);
        SaveData.SetFloat("FeelLimit", feelLimit_.timer_);
        SaveData.SetFloat("SickLimit", sickLimit_.timer_);

        SaveData.SetClass<PhaseEventInfo>("CurrentPhase", currentPhase_);
        SaveData.Save();
    }

    // 曜日状態初期化
    private void InitDayState() {
        // Checks the three windows in turn and keeps the last match, without sending any messages.
        // If none match, `daysState_` keeps its previous value.
        int hour = System.DateTime.Now.Hour;
        int minute = System.DateTime.Now.Minute;
        int second = System.DateTime.Now.Second;

        if (WAKEUP_TIME.InnerTime(hour, minute, second)) {
            daysState_ = DaysState.STATE_DAYTIME;
        }

        if (SLEEPABLE_TIME.InnerTime(hour, minute, second)) {
            daysState_ = DaysState.STATE_SLEEPABLE;
        }

        if (FORCE_SLEEP_TIME.InnerTime(hour, minute, second)) {
            daysState_ = DaysState.STATE_NIGHT;
        }
    }

    // 曜日状態初期化アップデート
    private void SetCurrentDaysState() {
        // Same window checks as `InitDayState`, but each matching band also pushes its effects to
        // the player and the phase.
        int hour = System.DateTime.Now.Hour;
        int minute = System.DateTime.Now.Minute;
        int second = System.DateTime.Now.Second;

        if (WAKEUP_TIME.InnerTime(hour, minute, second)) {
            daysState_ = DaysState.STATE_DAYTIME;

            // In the morning, a player that slept through the night is woken. The phase goes idle
            // and `CheckEvolution` picks either a costume or the next phase.
            if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsSleeping()) {
                // 現在就寝中 かつ 朝になったら起きる
                if (currentPhase_.IsNightSleeping()) {
                    currentPhase_.SetNightSleep(false);
                    currentPhase_.state_ = PhaseEventInfo.PhaseState.PHASE_READY;
                    CheckEvolution();
                    // プレイヤーステート更新
                    MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPING, false);               
                }
            }
        }

        if (SLEEPABLE_TIME.InnerTime(hour, minute, second)) {
            // The sleepy condition is raised on every call that lands in this band.
            daysState_ = DaysState.STATE_SLEEPABLE;
            // 寝れるフラグ付与
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPY, true);
        }

        if (FORCE_SLEEP_TIME.InnerTime(hour, minute, second)) {
            // At night the phase is marked as sleeping through and the player is put to sleep.
            // This freezes `CanUpdate`-gated updates until morning.
            daysState_ = DaysState.STATE_NIGHT;
            
            // 就寝フラグ
            currentPhase_.SetNightSleep(true);
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPING, true);
        }
    }

    // 現在の曜日状態をチェック
    public void CheckDaysTime() {
        // The band is evaluated again only when the clock has left the current window.
        // `SetCurrentDaysState` and its messages therefore run once per transition rather than
        // every frame.
        if(SingletonMonoBehaviour<GrowthDatabase>.Instance == null) {
            return;
        }

        if (Debug.isDebugBuild && isDebugOverWriteDayState_) {
            return;
        }

        switch (daysState_) {
            case DaysState.STATE_DAYTIME:
                if (!WAKEUP_TIME.InnerTime( System.DateTime.Now.Hour,
                                            System.DateTime.Now.Minute,
                                            System.DateTime.Now.Second)) {
                    SetCurrentDaysState();
                }
                break;
            case DaysState.STATE_SLEEPABLE:
                if(!SLEEPABLE_TIME.InnerTime(   System.DateTime.Now.Hour,
                                                System.DateTime.Now.Minute,
                                                System.DateTime.Now.Second)) {
                    SetCurrentDaysState();
                }
                break;
            case DaysState.STATE_NIGHT:
                if(!FORCE_SLEEP_TIME.InnerTime( System.DateTime.Now.Hour,
                                                System.DateTime.Now.Minute,
                                                System.DateTime.Now.Second)) {
                    SetCurrentDaysState();
                }
                break;
            default:
                break;
        }
    }

	// 満腹度を下げる
	void UpdateSatiety() {
		// Skipped at night, while napping and after the game has ended; phase 0 always runs.
		if (!CanUpdate()) {
			return;
		}

		satietyTimer_ -= Time.deltaTime;
		// At zero one point is taken and the timer restarts from the full interval; the overshoot
		// of that frame is dropped.
		if (satietyTimer_ <= 0) {
            reflectStatus(PlayerStatusManager.PlayerStatusType.TYPE_SATIETY, 1);

            // ここでチェックしないとタイミングずれる
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "CheckStatus");
        }
	}

	// 気持ちを下げる
	void UpdateFeel() {
		if (!CanUpdate()) {
			return;
		}

		feelTimer_ -= Time.deltaTime;
		// Same pattern as satiety: one point of feel is taken and `feelTimer_` restarts from the
		// full interval.
		if (feelTimer_ <= 0) {
            reflectStatus(PlayerStatusManager.PlayerStatusType.TYPE_FEEL, 1);

            // ここでチェックしないとタイミングずれる
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "CheckStatus");
		}
	}

	// 病気を進行（イベントとは別で進む、手入れされるまで）
	void UpdateSick() {
		// Sickness builds up only while the diaper condition is set, and stops once the player is
		// already sick.
		if (!CanUpdate()) {
			return;
		}

        // おむつしていない or 病気なったら抜ける
        if(!SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsDiaper() || SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsSick()) {
            return;
        }

		// On reaching zero the sick condition is raised; the timer is refilled only by
		// `ResetSickTimer`.
		sickTimer_ -= Time.deltaTime;
        if (sickTimer_ <= 0) {
            // 病気フラグを立てる
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SICK, true);

            // ここでチェックしないとタイミングずれる
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "CheckStatus");
        }
	}

    // ////////////////////////////////////////////////////

	// 病気進行までの時間をリセット
	private void ResetSickTimer() {
        // Restores the full sickness interval from the `GrowthDatabase`.
        sickTimer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSickedInterval();
    }

    // 歌える時間を進める
	void UpdateSing() {
		if (!CanUpdate()) {
			return;
		}

        // 現在歌わせられなければ抜ける
        if (!SingletonMonoBehaviour<GameController>.Instance.CanSing()) {
            return;
        }

		singTimer_ -= Time.deltaTime;
		// When time is up, singing is switched off; `ResetSingTimer` refills the timer for the
		// next time it is enabled.
		if (singTimer_ <= 0) {
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetSingable", false);
            // ここでチェックしないとタイミングずれる
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "CheckStatus");
        }
	}

    private void ResetSingTimer() {
        // Restores the full sing interval from the `GrowthDatabase`; this is what a successful
        // sing roll requests with "ResetSingTimer".
        singTimer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSingInterval();
    }

    // 成長フェーズの更新
    void UpdatePhase() {
        // When updates are blocked, a nap during daytime still counts down so the pet can wake;
        // the event queues stay frozen. In the sleepable and night bands even the nap is frozen.
        if (!CanUpdate()) {
            if (!IsNight() && !IsSleepable() && currentPhase_.IsSleepingTime()) {
                currentPhase_.UpdatePhaseTime();
            } 
            return;
        }

        currentPhase_.UpdatePhase();
    }

    // ゲームオーバー関係
    void UpdateGameOver() {
		// Limits are checked under the same conditions as the status timers, and only once
		// `PlayerStatusManager` exists.
		if (!CanUpdate()) {
			return;
		}

        if (SingletonMonoBehaviour<PlayerStatusManager>.Instance == null) {
            return;
        }

        // 各リミットチェック
        UpdateSatietyLimit();
        UpdateFeelLimit();
        UpdateSickLimit();
	}

    void UpdateSatietyLimit() {            
	    // While satiety is empty the limit counts down, and at zero the game-over request is sent.
	    // When satiety recovers, the limit is refilled only if it had started counting, so a
	    // partly used limit is restored in full.
	    if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsEmptySatiety()) {
            satietyLimit_.flag_ = true;
            satietyLimit_.timer_ -= Time.deltaTime;
            if (satietyLimit_.timer_ <= 0) {
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "OnGameEnd", GameController.GameState.GAME_STATE_GAMEOVER_BY_SATIETY);
                return;
            }
        } else {
            // フラグが立ってたら解除する
            if(satietyLimit_.flag_) {
                satietyLimit_.flag_ = false;
                satietyLimit_.timer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSatietyGameOverLimit();
            }
        }
    }

    void UpdateFeelLimit() {
	    // Same pattern for feel: an empty feel value runs the feel limit down, and recovery
	    // refills it in full.
	    if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsEmptyFeel()) {
            feelLimit_.flag_ = true;
            feelLimit_.timer_ -= Time.deltaTime;
            if (feelLimit_.timer_ <= 0) {
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "OnGameEnd", GameController.GameState.GAME_STATE_GAMEOVER_BY_FEEL);
                return;
            }
        } else {
            // フラグが立ってたら解除する
            if(feelLimit_.flag_) {
                feelLimit_.flag_ = false;
                feelLimit_.timer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetFeelGameOverLimit();
            }
        }
    }

    void UpdateSickLimit() {            
	    // The sickness limit runs for as long as the player is sick, whether or not the diaper
	    // condition is still set.
	    if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsSick()) {
            sickLimit_.flag_ = true;
            sickLimit_.timer_ -= Time.deltaTime;
            if (sickLimit_.timer_ <= 0) {
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "OnGameEnd", GameController.GameState.GAME_STATE_GAMEOVER_BY_SICK);
                return;
            }
        } else {
            // フラグが立ってたら解除する
            if(sickLimit_.flag_) {
                sickLimit_.flag_ = false;
                sickLimit_.timer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSickGameOverLimit();
            }
        }
    }

    /// <summary>
    /// Sends the drop as a negative amount to the player, then restarts the timer of that status.
    /// Only satiety and feel have a timer here; other types log an error.
    /// </summary>
    void reflectStatus(PlayerStatusManager.PlayerStatusType type, int cost) {
        // ステータスを変更してメッセージ送信
        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "AddPlayerStatus", type, -cost);
        // ゲージ減少
        ResetTimer(type);
    }

    // ////////////////////////////////////////////////////
    // セットアップ・凍結像復旧時の処理
    //--- セットアップフェーズ
    private int CalcTimeInSleepable() {
        // Looks at the time of day of the last save. If it falls in the sleepable window, the
        // result is the seconds left until force-sleep; otherwise it is 0. With sleepable 21:00,
        // force-sleep 23:00 and a save at 22:30, the result is 1,800. A window that wraps past
        // midnight gives 0 because of the plain range test.
        int diff = 0;
        int dtime = Utility.ConvertHMStoSec(	dateTimeObserber_.LastDateTime.Hour, 
                                                dateTimeObserber_.LastDateTime.Minute, 
                                                dateTimeObserber_.LastDateTime.Second);

        int stime = SLEEPABLE_TIME.totalSec_;
        int ftime = FORCE_SLEEP_TIME.totalSec_;

        if (dtime >= stime && dtime < ftime) {
            diff = ftime - dtime;
        }

        return diff;
    }

    // コストの計算
    private void CalcCostFromLastPlay() {
        // 睡眠時間
        float sleep_time = 0;

        // 寝てるなら寝てる時間分を引いた時間指定
        if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsSleeping()) {
            // Time the pet spent asleep is subtracted from the elapsed time before costs are
            // applied. A night sleep subtracts the sleepable-window seconds counted from the last
            // save, and a nap subtracts the nap time that was left.
            if (IsNightSleeping()) {
                sleep_time = CalcTimeInSleepable();
            } else {
                sleep_time = currentPhase_.napTime_;
            }
        }

		// 歌タイマー
		if (SingletonMonoBehaviour<GameController>.Instance.CanSing()) {
			// Elapsed awake time is clamped at 0. If it covers the rest of `singTimer_`, singing
			// is switched off; otherwise the timer is shortened.
			float diff = Mathf.Max((float)dateTimeObserber_.DiffLastTime - sleep_time, 0);
			// 次回歌可能になるタイミングを過ぎていたら歌コマンド抑制解除
			if (diff >= singTimer_) {
				MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetSingable", false);
			} else {
				singTimer_ -= diff;
			}
		}

        // 満腹度タイマー
        float satietyDiff = Mathf.Max((float)dateTimeObserber_.DiffLastTime - sleep_time, 0);
        // 固定値をまたいでいるか
        if (satietyDiff >= satietyTimer_) {
            // 差分計算
            int cost = GetCost(satietyDiff, satietyTimer_, SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSatietyDefuseInterval());
            // 最大値を超えない調整
            cost = Mathf.Min(cost, SingletonMonoBehaviour<PlayerStatusManager>.Instance.GetSatiety());
            // 余り時間を更新
            satietyDiff -= (satietyTimer_ + Mathf.Max(cost - 1, 0) * SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSatietyDefuseInterval());

            // Costs are replayed as whole drops. With 2,000 seconds away, a timer of 100 and an
            // interval of 600, `GetCost` gives 1 + 3 = 4. If satiety were 2, the cost is capped at
            // 2 and the leftover is 2,000 − (100 + 600) = 1,300 seconds, which the limit step
            // below counts as time spent at empty. The timer restarts from the full interval.
            reflectStatus(PlayerStatusManager.PlayerStatusType.TYPE_SATIETY, cost);
        } else {
            // Less than the time left on the timer: only the timer is shortened, and `satietyDiff`
            // stays the whole awake time for the limit check.
            satietyTimer_ -= satietyDiff;
        }

        // イライラタイマー
        float feelDiff = Mathf.Max((float)dateTimeObserber_.DiffLastTime - sleep_time, 0);
        // 固定値をまたいでいるか
        if (feelDiff >= feelTimer_) {
            // 差分計算
            int cost = GetCost(feelDiff, feelTimer_, SingletonMonoBehaviour<GrowthDatabase>.Instance.GetFeelDefuseInterval());
            // 最大値を超えない調整
            cost = Mathf.Min(cost, SingletonMonoBehaviour<PlayerStatusManager>.Instance.GetFeel());
            // 余り時間を更新
            feelDiff -= (feelTimer_ + Mathf.Max(cost - 1, 0) * SingletonMonoBehaviour<GrowthDatabase>.Instance.GetFeelDefuseInterval());

            // Same replay for feel: capped drops, a leftover time for the limit check, and a timer
            // restarted from the full interval.
            reflectStatus(PlayerStatusManager.PlayerStatusType.TYPE_FEEL, cost);
        } else {
            feelTimer_ -= feelDiff;
        }
          
        // ゲームオーバーリミット
        if(SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsEmptySatiety() && satietyDiff >= 0) {
            // The limit is replayed only when the status is empty now and the game has not already
            // ended. A status that was already empty before leaving has its limit reduced by the
            // whole awake time.
            if (!SingletonMonoBehaviour<GameController>.Instance.IsGameOver() && !SingletonMonoBehaviour<GameController>.Instance.IsGameClear()) {
                // ゲームオーバーリミット
                CalcLimitFromLastPlay(ref satietyLimit_.timer_, satietyDiff, GameController.GameState.GAME_STATE_GAMEOVER_BY_SATIETY);
                // Only a game that this limit ended skips the feel limit and the sickness check.
                if (SingletonMonoBehaviour<GameController>.Instance.IsGameOver()) {
                    return;
                }
            }
        }
        // Same replay for the feel limit, using the leftover from the feel replay.
        if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsEmptyFeel() && feelDiff >= 0) {
            if(!SingletonMonoBehaviour<GameController>.Instance.IsGameOver() && !SingletonMonoBehaviour<GameController>.Instance.IsGameClear()) {          
                // ゲームオーバーリミット
                CalcLimitFromLastPlay(ref feelLimit_.timer_, feelDiff, GameController.GameState.GAME_STATE_GAMEOVER_BY_FEEL);
                if (SingletonMonoBehaviour<GameController>.Instance.IsGameOver()) {
                    return;
                }
            }
        }

        // 病気状態のチェック
        if(SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsSick()) {
            // A sick player uses the whole awake time against the sickness limit; reaching it ends
            // the game, and otherwise the limit is shortened.
            float diff = Mathf.Max((float)dateTimeObserber_.DiffLastTime - sleep_time, 0);

			// 固定値をまたいでるかチェック
			if (diff >= sickLimit_.timer_) {
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "OnGameEnd", GameController.GameState.GAME_STATE_GAMEOVER_BY_SICK);
			} else {
				sickLimit_.timer_ -= diff;
			}
		}
    }

    // コスト差分の取得
    private int GetCost(float diff, float timer, float Interval) {
        // Counts how many drops fit in the elapsed time: one when the timer runs out, then one for
        // each full interval after it. Elapsed 2,000, timer 100 and interval 600 give 1 +
        // floor(1,900 / 600) = 4. Callers call it only when `diff >= timer`.
        int cost = 1;                       // 返り値

        float nextIntervalDiff = diff - timer;  // 次の固定値までの差分時間
        int nextBreakCount = (int)(nextIntervalDiff / Interval);          // ブレイク回数
        cost += nextBreakCount;

        return cost;
    }

    // ゲームオーバーリミットの割合計算
    private void CalcLimitFromLastPlay(ref float timer, float diff, GameController.GameState type) {
        // `timer` is passed by reference, so the struct field is updated in place and may end
        // below zero; at zero or below the game-over request is sent.
        timer = timer - diff;
        if (timer <= 0) {
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "OnGameEnd", type);
        }
    }

    // フェーズの計算
    void CalcPhaseFromLastPlay() {
        // フェーズ初期化直後は抜ける
        if(currentPhase_.isNew_) {
            // Replays elapsed time through the phase stages for a phase that has been set up; a
            // new phase has nothing to replay.
            return;
        }

        // 終了直前のロードだと動かさない
         if (SingletonMonoBehaviour<GameController>.Instance.IsGameOver() || SingletonMonoBehaviour<GameController>.Instance.IsGameClear()) {
            // Once the game has ended, phase state is left as saved.
            return;
        }

        // まずは深夜を跨いでるかチェック
        if (dateTimeObserber_.IsOverNight() && IsDaytime()) {
            // リミットをリセット
            ResetLimitTimer();
            // Away across midnight and now in daytime means the pet slept through the night.
            // Limits are refilled, the phase goes idle, and `CheckEvolution` picks either a
            // costume or the next phase before the stage replay below.
            currentPhase_.state_ = PhaseEventInfo.PhaseState.PHASE_READY;

            CheckEvolution();
            // プレイヤーステート更新
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPING, false);

            // ゲームクリアの場合はここで停滞
            if (SingletonMonoBehaviour<GameController>.Instance.IsGameClear()) {
                // A clear reached at this point stops the replay, and the pet celebrates if the
                // main scene is showing.
                if (Define.IsActiveScene(Define.SceneId.SCENE_MAIN)) {
                    // ゲームに戻ってきたタイミングで喜ぶ
                    MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "GameClearJoy");
                }
                return;
            }
        }

        // 寝ているかどうか、朝夜ゲーム終了は成長時間は止める
        bool isNightSleeping = false;
        // A night-sleep flag stops the replay only in the sleepable or night band. During daytime
        // a leftover flag does not freeze growth.
        if (IsSleepable() || IsNight()) {
            if (IsNightSleeping()) {
                isNightSleeping = true;
            }
        }
        
        if(!isNightSleeping) {
            // The elapsed seconds are spent stage by stage, and each finished stage hands its
            // overshoot to the next. With active 100, napable 50 and 130 seconds away, the active
            // stage ends with 30 left over. Napable then drops to 20 and the loop stops. Setting
            // `diffTime` to −1 is the way out once a stage outlasts the remaining time.
            float diffTime = (float)dateTimeObserber_.DiffLastTime;

            // フェーズ状態を尺取り虫で進める
            while (diffTime > 0f) {
                if (currentPhase_.state_ == PhaseEventInfo.PhaseState.PHASE_ACTIVE_TIME) {
                    currentPhase_.activeTime_ -= diffTime;
                    if (currentPhase_.activeTime_ <= 0) {
                        // 計算後の余りを引く
                        diffTime = -currentPhase_.activeTime_;
                        // Unlike the live update, no sleepy condition is sent here; the switch
                        // after the loop raises it for the final state.
                        currentPhase_.state_ = PhaseEventInfo.PhaseState.PHASE_NAPABLE_TIME;
                    } else {
                        // ループ脱出
                        diffTime = -1;
                    }

                } else
                if (currentPhase_.state_ == PhaseEventInfo.PhaseState.PHASE_NAPABLE_TIME) {
                    currentPhase_.napableTime_ -= diffTime;
                    if (currentPhase_.napableTime_ <= 0) {
                        // 計算後の余りを引く
                        diffTime = -currentPhase_.napableTime_;
                        // In the replay, napable running out moves straight on instead of going
                        // idle. `activeTime_` has already run out, so `SetNextPhase` forwards
                        // `id_` and sets up the next phase's timers and queues.
                        currentPhase_.state_ = PhaseEventInfo.PhaseState.PHASE_ACTIVE_TIME;
                        SetNextPhase();

                        // ゲームクリアの場合はここで停滞
                        if (SingletonMonoBehaviour<GameController>.Instance.IsGameClear()) {
                            if (Define.IsActiveScene(Define.SceneId.SCENE_MAIN)) {
                                // ゲームに戻ってきたタイミングで喜ぶ
                                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "GameClearJoy");
                            }
                            // Game clear ends the replay; the pet celebrates if the main scene is
                            // showing.
                            break;
                        }
                    } else {
                        // ループ脱出
                        diffTime = -1;
                    }

                } else
                if (currentPhase_.state_ == PhaseEventInfo.PhaseState.PHASE_NAP_TIME) {
                    currentPhase_.napTime_ -= diffTime;
                    if (currentPhase_.napTime_ <= 0) {
                        // 計算後の余りを引く
                        diffTime = -currentPhase_.napTime_;
                        // The nap ended while away. The phase goes idle and `CheckEvolution` runs.
                        // If it picks a costume the phase stays idle, and the next pass of the
                        // loop reaches the final `else` and stops.
                        currentPhase_.state_ = PhaseEventInfo.PhaseState.PHASE_READY;

                        CheckEvolution();
                        // プレイヤーステート更新
                        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPING, false);

                        // 何時まで寝るかフラグはリセット
                        if (currentPhase_.IsNightSleeping()) {
                            currentPhase_.SetNightSleep(false);
                        }

                        // ゲームクリアの場合はここで停滞
                        if (SingletonMonoBehaviour<GameController>.Instance.IsGameClear()) {
                            if (Define.IsActiveScene(Define.SceneId.SCENE_MAIN)) {
                                // ゲームに戻ってきたタイミングで喜ぶ
                                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "GameClearJoy");
                            }
                            // Game clear ends the replay here as well.
                            break;
                        }
                    } else {
                        // ループ脱出
                        diffTime = -1;
                    }
                } else {
                    // ターゲットが外されたのでブレイク
                    break;
                }
            }
        }

        // フェーズごとの更新
        switch (currentPhase_.state_) {
            // Sends the player the conditions that match the stage the replay ended in, since the
            // live-update messages were never sent while away.
            case PhaseEventInfo.PhaseState.PHASE_ACTIVE_TIME:
                // 起きてる
                if (IsDaytime()) {
                    MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPING, false);
                }
                break;
            case PhaseEventInfo.PhaseState.PHASE_NAPABLE_TIME:
                // おねしょアイコン付与
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPY, true);
                break;
            case PhaseEventInfo.PhaseState.PHASE_NAP_TIME:
                // 就寝フラグ
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPING, true);
                break;
            default:
                break;
        }

        // 夜通し寝ていなければイベント時間を進める
        if(!isNightSleeping) {
            // 特殊料理タイマー(0なら条件発動OK)
            if (CalcDiffTimeEvent(ref currentPhase_.cookParams_)) {
                // The event queues use the whole elapsed time, not the awake time, and only when
                // the pet was not sleeping through the night.
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetCookable", true);
            }

            // 歌タイマー
            if (CalcDiffTimeEvent(ref currentPhase_.singParams_)) {
                // A successful replayed sing roll also asks the player to re-check its status so
                // the change shows at once.
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "SetSingable", true);

                // ここでチェックしないとタイミングずれる
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "CheckStatus");
            }

            // 病気タイマー(0なら条件発動OK)
            if(CalcDiffTimeEvent(ref currentPhase_.sickParams_)) {
                // A successful replayed sickness roll raises the sick condition directly.
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SICK, true);
            }

			// おむつタイマー(0なら条件発動OK)
			if (CalcDiffTimeEvent(ref currentPhase_.diaperParams_)) {
				// A successful replayed diaper roll raises the diaper condition, which lets the
				// sickness countdown start.
				MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_DIAPER, true);
            }
		}
    }

    // ////////////////
    // 差分からのイベント時間計算
    bool CalcDiffTimeEvent(ref List<PhaseEventInfo.Matter> list) {
        // Spends the elapsed seconds through the queue: each entry that runs out is rolled and
        // removed, and its overshoot carries to the next entry. With entries of 100 and 100 and
        // 150 seconds away, the first is rolled and removed, and the second is left with 50. The
        // result is true if any roll succeeded.
        bool ret = false;

        float diffTime = (float)dateTimeObserber_.DiffLastTime;

        // 条件確定するまでループ
        while(list.Count > 0) {
            // 次の時間分計算
            list[0].time_ -= diffTime;

            // 確定してたら
            if(list[0].time_ <= 0) {
                // 抽選
                bool res = Utility.SuccessRandom(list[0].probability_);
                // Once one roll succeeds the result stays true, so several successes still trigger
                // a single message from the caller.
                ret = (res) ? res : ret;
                diffTime = -list[0].time_;

                list.RemoveAt(0);
            } else {
                return ret;
            }
        }

        return ret;
    }
    // ////////////////

    // ゲージ減少内容の変更
    void ResetTimer(PlayerStatusManager.PlayerStatusType type) {
        // Restarts the timer of the given status from its full interval. Types other than satiety
        // and feel only log an error.
        if(type == PlayerStatusManager.PlayerStatusType.TYPE_SATIETY) {
            satietyTimer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSatietyDefuseInterval();
        } else if (type == PlayerStatusManager.PlayerStatusType.TYPE_FEEL) {
            feelTimer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetFeelDefuseInterval();
        } else {
            Debug.LogError("[EventScheduler::ResetTimer] Invalid type.");
        }
    }

    // ////////////////
    // 外見変更チェック
    //コスチューム獲得チェック
    void CheckEvolution() {
        // When a costume can be earned, the costume flag is raised and the menu opens in the main
        // scene. The phase is left as it is, so it stays idle. Otherwise the next phase is set up.
        List<Define.CharaId> charaList = SingletonMonoBehaviour<GrowthDatabase>.Instance.CollectGetableCostume();

        // 取得可能なコスチュームがあった
        if(charaList.Count > 0) {
            // コスチューム演出
            MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_GAME_CONTROLLER), "RaiseGameFlag", GameController.GameFlag.FLAG_GET_COSTUME);

            // UI表示
            if (Define.IsActiveScene(Define.SceneId.SCENE_MAIN)) {
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_MENU_CONTROLLER), "OpenCostumeGetMenu", charaList);
            }
        } else {
           SetNextPhase();
        }
    }

    // 次フェーズへのセットアップ（成長後）
    void SetNextPhase() {
        // 次のフェーズへ（ただし成長期を抜けた後 = PHASE_NUMの時は列のみ止める）
        if (currentPhase_.activeTime_ > 0) {
            // Active time is still left because the pet slept before the active stage ended. The
            // pet returns to the active stage for the rest of that time, with napable and nap
            // times refilled from the phase data. A pet put to sleep with 120 active seconds left
            // wakes to 120 seconds of active time.
            GrowthDatabase.PhaseInfo pinfo = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindPhaseInfo(currentPhase_.id_);

            currentPhase_.state_ = PhaseEventInfo.PhaseState.PHASE_ACTIVE_TIME;
            currentPhase_.napableTime_ = pinfo.GetNapableTime();
            currentPhase_.napTime_ = pinfo.GetNapTime();
        } else {
            // In a debug build, the finishing phase's figures are recorded before `id_` moves on.
            if (Debug.isDebugBuild) SavePhaseFinalState();
            // `SetupPhase` does nothing once `id_` is past the last phase, so the state set by
            // `ForwardPhase` stays.
            currentPhase_.ForwardPhase();
            SetupPhase();
        }
    }

    // フェーズのセットアップ
    void SetupPhase() {
        if(SingletonMonoBehaviour<GrowthDatabase>.Instance == null) {
            return;
        }

        // There is no data for an index past the last phase.
        if (currentPhase_.id_ >= SingletonMonoBehaviour<GrowthDatabase>.Instance.GetTotalPhaseNum()) {
            return;
        }

        GrowthDatabase.PhaseInfo pinfo = SingletonMonoBehaviour<GrowthDatabase>.Instance.FindPhaseInfo(currentPhase_.id_);

        // Loads all three stage durations and spreads each event type's rolls over the active
        // time.
        currentPhase_.state_ = PhaseEventInfo.PhaseState.PHASE_ACTIVE_TIME;
        currentPhase_.activeTime_ = pinfo.GetActiveTime();
        currentPhase_.napableTime_ = pinfo.GetNapableTime();
        currentPhase_.napTime_ = pinfo.GetNapTime();

        SetEventTime(ref currentPhase_.cookParams_, pinfo.GetActiveTime(), pinfo.GetCookNum(), pinfo.GetCookProbability());
        SetEventTime(ref currentPhase_.singParams_, pinfo.GetActiveTime(), pinfo.GetSingNum(), pinfo.GetSingProbability());
        SetEventTime(ref currentPhase_.sickParams_, pinfo.GetActiveTime(), pinfo.GetSickNum(), pinfo.GetSickProbability());
        SetEventTime(ref currentPhase_.diaperParams_, pinfo.GetActiveTime(), pinfo.GetDiaperNum(), pinfo.GetDiaperProbability());
    }

    // フェーズの初期化
    void InitializePhase() {
        // Sets up the first phase only when nothing was saved, then clears `isNew_` and saves at
        // once, so the first-phase setup runs only once.
        currentPhase_ = SaveData.GetClass<PhaseEventInfo>("CurrentPhase", new PhaseEventInfo());

        if (currentPhase_.isNew_) {
            SetupPhase();
            currentPhase_.isNew_ = false;
            SaveData.SetClass<PhaseEventInfo>("CurrentPhase", currentPhase_);
        }
    }

    void SetEventTime(ref List<PhaseEventInfo.Matter> list, float activeTime, int num, int probability) {
        // Clearing first keeps old entries from a previous phase out of the new schedule.
        list.Clear();

        // Splits the active time into `num + 1` equal parts. Because only the head counts down,
        // entry k fires k parts into the phase: active 300 with 2 events gives 100 each, firing at
        // 100 and 200. With 0 events the list stays empty.
        float interval = activeTime / (num + 1);
        for (int i = 0; i < num; i++) {
            list.Add(new PhaseEventInfo.Matter(interval, probability));
        }
    }

    void OnSleep() {
        // Going to sleep refills all three game-over limits and starts the nap stage.
        ResetLimitTimer();

        currentPhase_.OnSleep();

        // 今寝る場合は寝れるゲーム時間指定と合わせる
        if (IsSleepable() || IsNight()) {
            // Sleeping during the sleepable or night band counts as sleeping through to morning.
            currentPhase_.SetNightSleep(true);
        } else {
            // 指定秒数後の時分秒を読み込み
            var wakeUp = System.DateTime.Now.AddSeconds(currentPhase_.napTime_);

            // 朝までずっと寝てるかのチェック
            if (SLEEPABLE_TIME.InnerTime(wakeUp.Hour, wakeUp.Minute, wakeUp.Second)) {
                currentPhase_.SetNightSleep(true);
            }
        }
    }
    // ////////////////////////////////////////////////////

    // 更新タイミングのチェック
    bool CanUpdate() {
        // The checks run in order and the first match decides: an ended game blocks updates, phase
        // 0 always runs, night blocks, and a nap blocks.
        if (SingletonMonoBehaviour<GameController>.Instance.IsGameClear() || SingletonMonoBehaviour<GameController>.Instance.IsGameOver() ) {
            return false;
        }

        if (IsPhazeZero()) {
            return true;
        }
        if (IsNight()) {
            return false;
        }
        
        if (currentPhase_.IsSleepingTime()) {
            return false;
        }
        return true;
    }

    bool IsPhazeZero() {
        // True only for phase 0 in its active or napable stage; phase 0 napping or idle does not
        // count.
        if (currentPhase_.id_ == 0) {
            if (currentPhase_.state_ == PhaseEventInfo.PhaseState.PHASE_ACTIVE_TIME || currentPhase_.state_ == PhaseEventInfo.PhaseState.PHASE_NAPABLE_TIME) {
                return true;
            }
        }
        return false;
    }

    // ゲームのリセット
    private void ResetGame() {
        if(SingletonMonoBehaviour<GrowthDatabase>.Instance != null) {
            // The band is reset to daytime rather than read from the clock, and every timer and
            // limit is refilled before the state is saved.
            daysState_ = DaysState.STATE_DAYTIME;

            satietyTimer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSatietyDefuseInterval();
            feelTimer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetFeelDefuseInterval();
            sickTimer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSickedInterval();
            singTimer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSingInterval();

            satietyLimit_.flag_ = false;
            satietyLimit_.timer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSatietyGameOverLimit();
            feelLimit_.flag_ = false;
            feelLimit_.timer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetFeelGameOverLimit();
            sickLimit_.flag_ = false;
            sickLimit_.timer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSickGameOverLimit();

            currentPhase_.Initialize();

            WriteSaveData();
        }
    }

    // リミットのリセット
    void ResetLimitTimer() {
        // Refills the limit timers only; the flags keep their values.
        satietyLimit_.timer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSatietyGameOverLimit();
        feelLimit_.timer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetFeelGameOverLimit();
        sickLimit_.timer_ = SingletonMonoBehaviour<GrowthDatabase>.Instance.GetSickGameOverLimit();
    }

    // ////////////////////////////////////////////////////
    // 現在のゲーム進捗を取得
    public bool IsNightSleeping() {
        return currentPhase_.IsNightSleeping();
    }

    public bool IsDaytime() {
        return (daysState_ == DaysState.STATE_DAYTIME);
    }

    public bool IsSleepable() {
        return (daysState_ == DaysState.STATE_SLEEPABLE);
    }

    public bool IsNight() {
        return (daysState_ == DaysState.STATE_NIGHT);
    }

    // 現在の情報を取得
    public string GetCurrentDayStateString() {
        return daysState_.ToString();
    }

    public bool GetCurrentPhaseNew() {
        return currentPhase_.isNew_;
    }

    public int GetCurrentPhaseIndex() {
        return currentPhase_.id_;
    }

    // 次のイベントが始まるまでの時間を返す
    public float GetNextSatietyEventTIme() {
        return satietyTimer_;
    }

    public float GetNextFeelEventTime() {
        return feelTimer_;
    }

    public float GetNextSickedTime() {
		return sickTimer_;
	}

    public float GetNextUnSingTime() {
        return singTimer_;
    }

    // リミットを返す
    public float GetSatietyLimit() {
        return satietyLimit_.timer_;
    }

    public float GetFeelLimit() {
        return feelLimit_.timer_;
    }

    public float GetSickLimit() {
        return sickLimit_.timer_;
    }

    // フェーズ情報を返す
    public PhaseEventInfo.PhaseState GetCurrentPhaseState() {
        return currentPhase_.state_;
    }

    // 現在のフェーズ情報を一括で返す
    public float GetPhaseTimer() {
        // An idle phase has no running timer, so 0 is returned.
        if (currentPhase_.state_ == PhaseEventInfo.PhaseState.PHASE_ACTIVE_TIME) {
            return currentPhase_.activeTime_;
        } else
        if (currentPhase_.state_ == PhaseEventInfo.PhaseState.PHASE_NAPABLE_TIME) {
            return currentPhase_.napableTime_;
        } else
        if (currentPhase_.state_ == PhaseEventInfo.PhaseState.PHASE_NAP_TIME) {
            return currentPhase_.napTime_;
        }

        return 0;
    }

    public float GetPhaseActiveTime() {
        return currentPhase_.activeTime_;
    }

    public float GetPhaseNapableTime() {
        return currentPhase_.napableTime_;
    }

    public float GetPhaseNapTime() {
        return currentPhase_.napTime_;
    }

    public float GetCookTime() {
        // These getters return 0 for an empty queue, whereas `FindNextSingTime` and
        // `FindNextDiaperTime` return `float.MaxValue`.
        if (currentPhase_.cookParams_.Count == 0) {
            return 0;
        }
        return currentPhase_.cookParams_[0].time_;
    }

	public float GetSingTime() {
		if (currentPhase_.singParams_.Count == 0) {
			return 0;
		}
		return currentPhase_.singParams_[0].time_;
	}

	public float GetSickTime() {
        if (currentPhase_.sickParams_.Count == 0) {
            return 0;
        }
        return currentPhase_.sickParams_[0].time_;
    }

	public float GetDiaperTime() {
		if (currentPhase_.diaperParams_.Count == 0) {
			return 0;
		}
		return currentPhase_.diaperParams_[0].time_;
	}

	// ////////////////////////////////////////////////////
	// デバッグ用
	void DebugInput() {
        // デバッグビルド以外だと動かさない
        if (!Debug.isDebugBuild)
        {
            return;
        }

		// Holding left Shift and pressing Up skips 1,000 seconds.
		if (Input.GetKey(KeyCode.LeftShift)) {
			if (Input.GetKeyDown(KeyCode.UpArrow)) {
				ForwardTimer(1000f);
			}
		}
	}

	/// <summary>
	/// Moves the same values that `Update` would move, under the same conditions: the sickness
	/// timer only with the diaper condition, the sing timer only while singing is allowed, only the
	/// current stage's timer, only each queue's head, and only the limits already counting.
	/// Crossings of zero are handled by the next `Update` frame.
	/// </summary>
	void ForwardTimer(float diff) {
		satietyTimer_ -= diff;
		feelTimer_ -= diff;

		if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsDiaper()) {
			sickTimer_ -= diff;
		}

		if (SingletonMonoBehaviour<GameController>.Instance.CanSing()) {
			singTimer_ -= diff;
		}

		if (currentPhase_.state_ == PhaseEventInfo.PhaseState.PHASE_ACTIVE_TIME) {
			currentPhase_.activeTime_ -= diff;
		} else if (currentPhase_.state_ == PhaseEventInfo.PhaseState.PHASE_NAPABLE_TIME) {
			currentPhase_.napableTime_ -= diff;
		} else if (currentPhase_.state_ == PhaseEventInfo.PhaseState.PHASE_NAP_TIME) {
			currentPhase_.napTime_ -= diff;
		}

		if (currentPhase_.cookParams_.Count > 0) {
			currentPhase_.cookParams_[0].time_ -= diff;
		}

		if (currentPhase_.singParams_.Count > 0) {
			currentPhase_.singParams_[0].time_ -= diff;
		}

		if (currentPhase_.sickParams_.Count > 0) {
			currentPhase_.sickParams_[0].time_ -= diff;
		}

		if (currentPhase_.diaperParams_.Count > 0) {
			currentPhase_.diaperParams_[0].time_ -= diff;
		}

		if (satietyLimit_.flag_) {
			satietyLimit_.timer_ -= diff;
		}

		if (feelLimit_.flag_) {
			feelLimit_.timer_ -= diff;
		}

		if (sickLimit_.flag_) {
			sickLimit_.timer_ -= diff;
		}
	}

    /// <summary>
    /// Forces a band with its side effects, and stops `CheckDaysTime` from replacing it until
    /// `EndOverWriteDayState` is called.
    /// </summary>
    void DebugOverWriteDayState(DaysState ds) {
        // デバッグビルド以外だと動かさない
        if (!Debug.isDebugBuild)
        {
            return;
        }

        OverWriteCurrentDaysState(ds);

        isDebugOverWriteDayState_ = true;
    }

    void EndOverWriteDayState() {
        isDebugOverWriteDayState_ = false;
    }
    void OverWriteCurrentDaysState(DaysState ds) {
        // Applies the same per-band effects as `SetCurrentDaysState` for a given band, without
        // reading the clock.
        daysState_ = ds;

        switch(ds) {

            case DaysState.STATE_DAYTIME:
                if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsSleeping()) {
                    // 現在就寝中 かつ 朝になったら起きる
                    if (currentPhase_.IsNightSleeping()) {
                        currentPhase_.SetNightSleep(false);
                        currentPhase_.state_ = PhaseEventInfo.PhaseState.PHASE_READY;

                        CheckEvolution();
                        // プレイヤーステート更新
                        MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPING, false);
                    }
                }
                break;

            case DaysState.STATE_SLEEPABLE:
                // 寝れるフラグ付与
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPY, true);
                break;

            case DaysState.STATE_NIGHT:
                // 就寝フラグ
                currentPhase_.SetNightSleep(true);
                MessageSender.SendWithTag(Define.GetTagName(Define.TagId.TAG_PLAYER), "RaiseCondition", PlayerStatusManager.PlayerConditionState.TYPE_SLEEPING, true);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Records, under keys that start with "Phase" and the phase index, the saved player status and
    /// the time since the game started. `SetNextPhase` calls it before `ForwardPhase`, so the index
    /// is that of the phase that is ending.
    /// </summary>
    void SavePhaseFinalState() {
        // デバッグビルド以外だと動かさない
        if (!Debug.isDebugBuild)
        {
            return;
        }

        // セーブしてある値を中心に割り出す
        PlayerStatusManager.PlayerStatus pstatus = SaveData.GetClass<PlayerStatusManager.PlayerStatus>("PlayerStatus", new PlayerStatusManager.PlayerStatus());
        DateTimeObserber dtimeo = FindObjectOfType<DateTimeObserber>();

        string baseStr = "Phase" + currentPhase_.id_;

        SaveData.SetFloat(baseStr + "Weight",       pstatus.weight_);

        SaveData.SetInt(baseStr + "Hour",           dtimeo.GetHoursFromGameStart());
        SaveData.SetInt(baseStr + "Minute",         dtimeo.GetMinutesFromGameStart());
        SaveData.SetInt(baseStr + "Second",         dtimeo.GetSecondsFromGameStart());

        SaveData.SetFloat(baseStr + "Strength",     pstatus.strength_);
        SaveData.SetFloat(baseStr + "Intelligence", pstatus.intelligence_);
        SaveData.SetFloat(baseStr + "Magic",        pstatus.magic_);
    }
}
