// Growth over time (issue 6): events, phases and costumes, day and night, time away, game over
// and its letter, game clear, reminders. The scripts read the wall clock, so a test either keeps
// to the first phase's waking time (which runs whatever the hour), or pins the time of day with
// the scripts' own override (a debug build's); time away comes from the saved last time.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

public class GrowthTests
{
	/// <summary>
	/// Letter is the letter object under the player canvas; Bottom is the path prefix of the main
	/// screen's bottom buttons.
	/// </summary>
	const string Letter = "StaticObjectsManager/PlayerCanvas/Letter(Clone)";
	const string Bottom = "MainCanvas/ScreenMain/AreaObject/AreaBottom/";

	static PlayerStatusManager.PlayerStatus Status()
	{
		return SaveData.GetClass("PlayerStatus", new PlayerStatusManager.PlayerStatus());
	}

	/// <summary>Changes the saved game while the program is not running.</summary>
	static void Edit(Action<PlayerStatusManager.PlayerStatus> status, TimeSpan away = default(TimeSpan), GameController.GameState? state = null)
	{
		// The status is read from SaveData, changed by the optional action and written back.
		var s = Status();
		status?.Invoke(s);
		SaveData.SetClass("PlayerStatus", s);
		// With the default away of zero the saved last time is now; TimeSpan.FromDays(2) writes a
		// time two days earlier, stored as six ints from year to second.
		DateTime last = DateTime.Now - away;
		SaveData.SetList("lastTime", new List<int> { last.Year, last.Month, last.Day, last.Hour, last.Minute, last.Second });
		if (state != null) SaveData.SetInt("GameState", (int)state);
		// Flushes the edits so the next start reads them.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// From the title screen, a tap on its touch area, with waits on both sides, brings the main
	/// screen.
	/// </summary>
	static void ToMain(Game game)
	{
		game.Wait(3);
		game.Tap("MainCanvas/ScreenMain/TouchScreen");
		game.Wait(3);
	}

	[Fact]
	public void FirstPhaseEventsComeByTheirCountsAndTheBabyCallsAndNeedsChanging()
	{
		using (var game = new Game())
		{
			game.NewGame();
			// At 20 seconds singing is not yet allowed; by 41 seconds singing and the special meal
			// are available, a diaper is needed and the baby calls.
			game.Wait(20);
			Assert.False(GameController.Instance.CanSing());
			game.Wait(21);
			// phase 0: 90 s awake, two songs, one special meal, one diaper, evenly spread
			Assert.True(GameController.Instance.CanSing());
			Assert.True(GameController.Instance.CanCook());
			Assert.True(Status().isDiaper_);
			Assert.Contains("Player/CallingEmotion(Clone)", game.Screen());
			// By 81 seconds the log holds each event exactly as often as planned, and phase 0 has
			// drawn no sickness.
			game.Wait(40);
			Assert.Equal(2, game.Log.Count(l => l == "sing command is success."));
			Assert.Equal(1, game.Log.Count(l => l == "special cook command is success."));
			Assert.Equal(1, game.Log.Count(l => l == "diaper event is success."));
			Assert.DoesNotContain(game.Log, l => l.StartsWith("player is sicked") || l.StartsWith("sick event"));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void SickTooLongAGirlLeavesALetterThatOpensHerPagesAndTheButtonStartsANewGame()
	{
		using (var game = new Game())
		{
			game.NewGame(girl: true);
			// The sickness flag is written while the program is stopped, so the baby is sick from
			// the start.
			game.Restart(() => Edit(s => s.isSick_ = true));
			ToMain(game);
			Assert.DoesNotContain(Letter, game.Screen());
			// After 60 seconds sick the letter replaces the player and the meal button is off; the
			// NewLine after "button" shows that the parameter and title buttons have no "(off)".
			game.Wait(60);
			string screen = game.Screen();
			Assert.Contains(Letter + ": sprite letter", screen);
			Assert.DoesNotContain("PlayerCanvas/Player:", screen);
			Assert.Contains(Bottom + "BtnMeal: image icon_meal, button (off)", screen);
			Assert.Contains(Bottom + "BtnParameter: image icon_parameter, button" + Environment.NewLine, screen);
			Assert.Contains("AreaTop/BtnTitle: image icon_title, button" + Environment.NewLine, screen);
			Assert.Equal(GameController.GameState.GAME_STATE_GAMEOVER_BY_SICK, GameController.Instance.GetGameState());

			// The letter's pages show her text, and their button starts a new game: GameState goes
			// back to 0 and the saved phase is marked new, which the isNew_ = false fallback makes
			// sure was really written.
			game.Tap(Letter);
			game.Wait(3);
			Assert.True(game.Shows("She left a letter and went to the doctor's house to rest."), game.Screen());
			Assert.True(game.Shows("Next time give her Treatment as soon as she is sick."));
			game.Tap(Game.Menu + "AreaButton/AreaHorizontal/BtnCommon_1_8");
			game.Wait(5);
			Assert.True(game.Shows("Touch the screen"), game.Screen());
			Assert.Equal(0, SaveData.GetInt("GameState", -1));
			Assert.True(SaveData.GetClass("CurrentPhase", new EventScheduler.PhaseEventInfo { isNew_ = false }).isNew_);
			Assert.DoesNotContain(Letter, game.Screen());
			ToMain(game);
			Assert.True(game.Shows("Choose your baby"), game.Screen());
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void TwoDaysAwayCountAsADayAndTheHungryBabyHasLeftWhenTheGameStartsAgain()
	{
		using (var game = new Game())
		{
			game.NewGame();
			// Two days away are written before the restart, but DiffLastTime holds 86400 seconds,
			// one day; satiety and feel both reach 0 and the hunger letter waits on the main
			// screen.
			game.Restart(() => Edit(null, TimeSpan.FromDays(2)));
			Assert.Equal(86400, UnityEngine.Object.FindObjectOfType<DateTimeObserber>().DiffLastTime);
			Assert.Equal(0, Status().satiety_);
			Assert.Equal(0, Status().feel_);
			ToMain(game);
			Assert.Contains(Letter + ": sprite letter", game.Screen());
			game.Tap(Letter);
			game.Wait(3);
			Assert.True(game.Shows("Your baby was hungry for too long."), game.Screen());
			Assert.True(game.Shows("He left a letter and went to stay with his grandparents."));
		}
	}

	[Fact]
	public void AGameThatIsOverOrClearedStaysSoWhenItStartsOrResumesADayLater()
	{
		using (var game = new Game())
		{
			// unhappy too long while still fed: over by mood; a day later fullness is gone too
			game.NewGame();
			// Unhappy but fed: feel 0 with satiety 5 ends the game by mood within 61 seconds.
			game.Restart(() => Edit(s => { s.feel_ = 0; s.satiety_ = 5; }));
			game.Wait(61);
			Assert.Equal(GameController.GameState.GAME_STATE_GAMEOVER_BY_FEEL, GameController.Instance.GetGameState());
			// Two more days empty satiety, yet the state stays over by feel and just one
			// LetterController exists.
			game.Restart(() => Edit(null, TimeSpan.FromDays(2)));
			Assert.Equal(0, Status().satiety_);
			Assert.Equal(GameController.GameState.GAME_STATE_GAMEOVER_BY_FEEL, GameController.Instance.GetGameState());
			Assert.Single(UnityEngine.Object.FindObjectsOfType<LetterController>());
			ToMain(game);
			game.Tap(Letter);
			game.Wait(3);
			Assert.True(game.Shows("Your baby was unhappy for too long."), game.Screen());

			// a cleared game (the baby stays) left for a day while paused
			game.Restart(() => Edit(s => s.satiety_ = 3, TimeSpan.Zero, GameController.GameState.GAME_STATE_CLEAR));
			game.Session.Execute("pause");
			Edit(null, TimeSpan.FromDays(2));
			game.Session.Execute("resume");
			Assert.Equal(0, Status().satiety_);
			Assert.True(GameController.Instance.IsGameClear());
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<LetterController>());
		}
	}

	[Fact]
	public void PauseAndQuitScheduleTheReminderOnceAndResumeAndStartCancelIt()
	{
		using (var game = new Game())
		{
			game.NewGame();
			// By 86 seconds the sleep button puts the baby to sleep before the pause.
			game.Wait(86);
			game.Tap(Bottom + "BtnSleep");
			game.Wait(1);
			Assert.True(Status().isSleeping_);
			// the pause may be reported twice: one reminder
			game.Session.Execute("pause");
			game.Session.Execute("pause");
			// Both pause calls give one logged scheduling and a single queued reminder with a
			// title, message and positive delay.
			Assert.Equal(1, game.Log.Count(l => l.StartsWith("[Notification] scheduled")));
			NotificationParams reminder = Assert.Single(NotificationManager.Scheduled);
			Assert.Equal("Baby Raising Game", reminder.Title);
			Assert.Equal("Your baby is calling you.", reminder.Message);
			Assert.True(reminder.Delay > TimeSpan.Zero);
			// Cancels already logged are counted first, so the two resumes are shown to add
			// exactly one.
			int cancels = game.Log.Count(l => l.StartsWith("[Notification] cancelled"));
			game.Session.Execute("resume");
			game.Session.Execute("resume");
			Assert.Equal(cancels + 1, game.Log.Count(l => l.StartsWith("[Notification] cancelled")));
			Assert.Empty(NotificationManager.Scheduled);
			// The restart quits, which schedules a second reminder, and starts, which cancels it
			// and empties the queue.
			game.Restart();
			Assert.Equal(2, game.Log.Count(l => l.StartsWith("[Notification] scheduled")));
			Assert.Empty(NotificationManager.Scheduled);
		}
	}

	/// <summary>
	/// Reads the scheduler from the GameController object, so it can only be called once a game is
	/// running.
	/// </summary>
	static EventScheduler Scheduler() { return GameController.Instance.GetComponent<EventScheduler>(); }

	[Fact]
	public void EveningMakesTheBabySleepyNightPutsItToSleepUnderATintAndMorningWakesIt()
	{
		using (var game = new Game(debug: true))
		{
			game.NewGame();
			// The background renderer is fetched once; its color shows the night tint.
			var background = Host.Session.Find("PlayerBGCanvas/CharacterBackground").GetComponent<SpriteRenderer>();
			// Pinned to the sleepable time, the baby is sleepy and calls within a second.
			game.PinDay(EventScheduler.DaysState.STATE_SLEEPABLE);
			game.Wait(1);
			Assert.True(Status().isSleepy_);
			Assert.Contains("Player/CallingEmotion(Clone)", game.Screen());

			game.PinDay(EventScheduler.DaysState.STATE_NIGHT);
			game.Wait(1);
			int satiety = Status().satiety_;
			Assert.True(Status().isSleeping_);
			Assert.True(Scheduler().IsNightSleeping());
			Assert.Contains("PlayerCanvas/Player: state baby_m_base_sleep", game.Screen());
			Assert.NotEqual(Color.white, background.color);
			// While asleep at night 120 seconds pass without satiety falling, and the phase sits
			// in nap time.
			game.Wait(120);
			Assert.Equal(satiety, Status().satiety_);
			Assert.Equal(EventScheduler.PhaseEventInfo.PhaseState.PHASE_NAP_TIME, Scheduler().GetCurrentPhaseState());

			// Daytime wakes the baby, clears the tint and returns to phase 0's active time, so the
			// night's sleep did not advance the phase.
			game.PinDay(EventScheduler.DaysState.STATE_DAYTIME);
			game.Wait(1);
			Assert.False(Status().isSleeping_);
			Assert.False(Scheduler().IsNightSleeping());
			Assert.Equal(Color.white, background.color);
			Assert.Equal(EventScheduler.PhaseEventInfo.PhaseState.PHASE_ACTIVE_TIME, Scheduler().GetCurrentPhaseState());
			Assert.Equal(0, Scheduler().GetCurrentPhaseIndex());
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void AStrongBabyWakingFromItsNapWinsACostumeThatIsWornSavedUnlockedAndTheNextPhaseStarts()
	{
		using (var game = new Game(debug: true))
		{
			game.NewGame();
			// Strength 4 is saved before the restart, enough here to win the CH006 costume when
			// the nap ends.
			game.Restart(() => Edit(s => s.strength_ = 4));
			game.PinDay(EventScheduler.DaysState.STATE_DAYTIME);
			ToMain(game);
			// Still active at 75 seconds; by 80 the baby is sleepy and the phase napable; the
			// sleep button starts the nap, which ends 24 seconds later with the costume menu.
			game.Wait(75);
			Assert.Equal(EventScheduler.PhaseEventInfo.PhaseState.PHASE_ACTIVE_TIME, Scheduler().GetCurrentPhaseState());
			game.Wait(5);
			Assert.True(Status().isSleepy_);
			Assert.Equal(EventScheduler.PhaseEventInfo.PhaseState.PHASE_NAPABLE_TIME, Scheduler().GetCurrentPhaseState());
			game.Tap(Bottom + "BtnSleep");
			game.Wait(1);
			Assert.Equal(EventScheduler.PhaseEventInfo.PhaseState.PHASE_NAP_TIME, Scheduler().GetCurrentPhaseState());
			game.Wait(24);
			Assert.True(game.Shows("New costume"), game.Screen());
			game.Tap(Game.Menu + "AreaMid/AreaCharaSelectVertical_7-1/AreaSwipe/ScrollView/Viewport/Content/CharaPage(Clone)/AreaGrid/CharaButton(Clone)");
			game.Wait(1);
			Assert.True(game.Shows("Take the CH006 costume?"), game.Screen());
			// Confirming the dialog plays the achieve animation over the costume-get background,
			// which is gone four seconds later.
			game.Tap(Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_1");
			game.Wait(1);
			Assert.Contains("PlayerCanvas/Player: state baby_m_base_achieve", game.Screen());
			Assert.Contains("PlayerBGCanvas/CosGetBg(Clone): sprite cos_get_bg", game.Screen());
			game.Wait(4);
			Assert.DoesNotContain("CosGetBg", game.Screen());

			// The costume is worn, collected and unlocked under its UnlockDataCH006 key, and the
			// player's property block holds costume_ch006 as _MainTex; phase 1 starts active, the
			// get-costume flag is cleared and the menu has closed.
			Assert.Equal(Define.CharaId.CHID_MUMEI, Status().charaId_);
			Assert.Contains(Define.CharaId.CHID_MUMEI, Status().collectCostume_);
			Assert.Equal(GalleryData.UnlockFlag.FLAG_UNLOCKED, SaveData.GetClass("UnlockDataCH006", new GalleryData.CostumeUnlockData()).GetUnlockFlag());
			var block = new MaterialPropertyBlock();
			Host.Session.Find("StaticObjectsManager/PlayerCanvas/Player").GetComponent<SpriteRenderer>().GetPropertyBlock(block);
			Assert.Equal("costume_ch006", block.GetTexture("_MainTex").name);
			Assert.Equal(1, Scheduler().GetCurrentPhaseIndex());
			Assert.Equal(EventScheduler.PhaseEventInfo.PhaseState.PHASE_ACTIVE_TIME, Scheduler().GetCurrentPhaseState());
			Assert.False(GameController.Instance.CheckGameFlag(GameController.GameFlag.FLAG_GET_COSTUME));
			Assert.DoesNotContain("MenuCanvas/ScreenMenu/AreaObject/AreaMid/", game.Screen());
			// phase 1: one sickness draw, at half its awake time
			game.Wait(46);
			Assert.Equal(1, game.Log.Count(l => l == "player is sicked." || l == "sick event is failed."));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void TheLastPhaseEndsInTheClearStateAndTheBabysJoyOpensTheClearMenuThatStartsANewGame()
	{
		using (var game = new Game(debug: true))
		{
			game.NewGame();
			// asleep in the last phase (the bonus one is only for a costume won before it)
			game.Restart(() =>
			{
				Edit(s => s.isSleeping_ = true);
				// Phase id 2 in nap time with 15 seconds of nap left; isNew_ false keeps the saved
				// phase rather than starting it afresh.
				SaveData.SetClass("CurrentPhase", new EventScheduler.PhaseEventInfo { isNew_ = false, id_ = 2, state_ = EventScheduler.PhaseEventInfo.PhaseState.PHASE_NAP_TIME, napTime_ = 15 });
				// This second save is needed because the phase is set after Edit has already
				// flushed.
				PlayerPrefs.Save();
			});
			game.PinDay(EventScheduler.DaysState.STATE_DAYTIME);
			ToMain(game);
			// When the 15-second nap ends, the last phase closes and the game is cleared.
			game.Wait(15);
			Assert.True(GameController.Instance.IsGameClear());
			Assert.True(game.Shows("Game clear"), game.Screen());
			Assert.True(game.Shows("Your baby has grown up!"));
			// The clear menu's button starts a new game: the title shows, GameState is 0, and the
			// next tap brings the baby choice.
			game.Tap(Game.Menu + "AreaButton/AreaHorizontal/BtnCommon_1_9");
			game.Wait(5);
			Assert.True(game.Shows("Touch the screen"), game.Screen());
			Assert.Equal(0, SaveData.GetInt("GameState", -1));
			ToMain(game);
			Assert.True(game.Shows("Choose your baby"), game.Screen());
			Assert.Empty(game.Errors);
		}
	}
}
