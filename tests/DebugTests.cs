// The debug build (--debug): the DebugMenu scene's overlay, its action panel and toggle, the
// debug keys of the scheduler, the clock and the status manager, and the play log.
using System;
using System.IO;
using System.Linq;
using Xunit;

public class DebugTests
{
	/// <summary>
	/// Panel buttons are named as an action and its argument, for example AddStatus_TYPE_SATIETY
	/// under this path.
	/// </summary>
	const string Panel = "DebugMenu/ActionPanel/";

	/// <summary>A debug run on the main screen with a new boy, the action panel opened (F2).</summary>
	static Game Start()
	{
		// The caller owns the returned Game and disposes it; each test wraps it in using.
		var game = new Game(debug: true);
		game.NewGame();
		game.Session.Key("F2");
		return game;
	}

	static PlayerStatusManager.PlayerStatus Status()
	{
		// Reads the saved status, with a new default object when none is saved, so assertions see
		// what was last written to SaveData.
		return SaveData.GetClass("PlayerStatus", new PlayerStatusManager.PlayerStatus());
	}

	[Fact]
	public void TheOverlayShowsLiveValuesAndTheResumeLog()
	{
		using (var game = new Game(debug: true))
		{
			game.NewGame();
			Assert.DoesNotContain("GUI: ", game.Screen());
			game.Session.Key("F1");
			Assert.True(game.Shows("GUI: [性別] : GENDER_MALE"), game.Screen());
			Assert.True(game.Shows("GUI: Current Phase ID : [0]"));
			Assert.True(game.Shows("GUI: Time Rate : 1.0"));
			// The whole ACTIVE TIME line is kept so that, five seconds later, the same text must
			// be gone; First throws if the overlay has no such line.
			string active = game.Screen().Split('\n').First(l => l.StartsWith("GUI: ACTIVE TIME"));
			game.Wait(5);
			Assert.False(game.Shows(active), "the active time stands still");
			Assert.True(game.Shows("GUI: FPS : 30.00"));

			// Pausing and resuming add log lines; after LeftArrow the overlay shows the log, with
			// the boot line and both pause lines.
			game.Session.Execute("pause");
			game.Session.Execute("resume");
			game.Session.Key("LeftArrow");
			Assert.True(game.Shows("App Booted."), game.Screen());
			Assert.True(game.Shows("Pause On.") && game.Shows("Pause Off."));
			// F2 opens the panel so ClearLog can be tapped; afterwards the boot line is no longer
			// shown, and a second F1 hides the overlay.
			game.Session.Key("F2");
			game.Tap(Panel + "ClearLog");
			Assert.False(game.Shows("App Booted."));
			game.Session.Key("F1");
			Assert.DoesNotContain("GUI: ", game.Screen());
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void ThePanelPlaysAnimationsEmotesItemsAndActions()
	{
		using (var game = Start())
		{
			game.Tap(Panel + "PlayeEmotion_EMOTE_CALLING");
			Assert.True(game.Shows("Player/CallingEmotion(Clone)"), game.Screen());
			game.Tap(Panel + "PlayItem_ITEM_BALL");
			Assert.True(game.Shows("Player/BallTool(Clone)"), game.Screen());
			game.Tap(Panel + "PlayAnimation_ANIM_HAPPINESS");
			Assert.True(game.Shows("Player: state happiness"), game.Screen());
			game.Wait(3);
			game.Tap(Panel + "PlayAction_ACT_SLEEP");
			Assert.True(game.Shows("Player: state baby_m_base_sleep"), game.Screen());
			Assert.True(game.Shows("Player/SleepingEmotion(Clone)"));
			game.Tap(Panel + "PlayAction_ACT_DEFAULT");
			Assert.True(game.Shows("Player: state stamdby_1"), game.Screen());
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void ThePanelChangesTheTimeRateSkipsTimeAndForcesTheDayState()
	{
		using (var game = Start())
		{
			// From 1, one Up gives 11, so the panel steps by 10; Max then Up stays at 100, so 100
			// is the cap; Min then Down stays at 1, the floor.
			game.Tap(Panel + "AddTimeRate_Up");
			Assert.Equal(11f, UnityEngine.Time.timeScale);
			game.Tap(Panel + "MaxTimeRate");
			game.Tap(Panel + "AddTimeRate_Up");
			Assert.Equal(100f, UnityEngine.Time.timeScale);
			game.Tap(Panel + "MinTimeRate");
			game.Tap(Panel + "AddTimeRate_Down");
			Assert.Equal(1f, UnityEngine.Time.timeScale);

			var scheduler = GameController.Instance.GetComponent<EventScheduler>();
			float active = scheduler.GetPhaseActiveTime();
			// Skipping 60 seconds lowers the remaining active time by about 60; the one-second
			// margin either way allows for frame time.
			game.Tap(Panel + "ForwadTimeSec_60");
			Assert.InRange(scheduler.GetPhaseActiveTime(), active - 61, active - 59);

			// Forcing night marks the saved status as sleeping at once; the sleep animation is
			// shown after a one-second wait.
			game.Tap(Panel + "OverWriteDayState_STATE_NIGHT");
			Assert.Equal("STATE_NIGHT", scheduler.GetCurrentDayStateString());
			Assert.True(Status().isSleeping_);
			game.Wait(1);
			Assert.True(game.Shows("Player: state baby_m_base_sleep"), game.Screen());
			game.Tap(Panel + "OverWriteDayState_STATE_DAYTIME");
			Assert.False(Status().isSleeping_);
			game.Tap(Panel + "EndOverWriteDayState");
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void ThePanelAddsAndRemovesEveryStatusInItsOwnType()
	{
		using (var game = Start())
		{
			var before = Status();
			// Each tap changes only its own field by one; weight is a float, so it is compared to
			// three decimals.
			foreach (string type in new[] { "SATIETY", "FEEL", "STRENGTH", "INTELLIGENCE", "MAGIC" })
				game.Tap(Panel + "AddStatus_TYPE_" + type);
			game.Tap(Panel + "SubStatus_TYPE_WEIGHT");
			var after = Status();
			Assert.Equal(before.satiety_ + 1, after.satiety_);
			Assert.Equal(before.feel_ + 1, after.feel_);
			Assert.Equal(before.strength_ + 1, after.strength_);
			Assert.Equal(before.intelligence_ + 1, after.intelligence_);
			Assert.Equal(before.magic_ + 1, after.magic_);
			Assert.Equal(before.weight_ - 1, after.weight_, 3);
			// Subtracting satiety and feel once brings both back to their start values.
			game.Tap(Panel + "SubStatus_TYPE_SATIETY");
			game.Tap(Panel + "SubStatus_TYPE_FEEL");
			Assert.Equal(before.satiety_, Status().satiety_);
			Assert.Equal(before.feel_, Status().feel_);
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void ThePanelChangesCostumeLocksAndUnlocksCostumesAndRaisesTheCookFlag()
	{
		using (var game = Start())
		{
			// The costume change is saved as charaId_; the female background button switches the
			// background sprite.
			game.Tap(Panel + "ChangeCostume_CHID_MASTER_F");
			Assert.Equal(Define.CharaId.CHID_MASTER_F, Status().charaId_);
			game.Tap(Panel + "SetCharacterBackground_Female");
			Assert.True(game.Shows("CharacterBackground: sprite bg_02"));

			// Returns null when no unlock record is saved for the id, otherwise its flag.
			Func<Define.CharaId, GalleryData.UnlockFlag?> flag = id =>
				SaveData.GetClass<GalleryData.CostumeUnlockData>(GalleryData.GetUnlockSaveDataKey(id), null)?.GetUnlockFlag();
			// Costumes are taken as every enum value from 0 up to, but not including,
			// CHID_MASTER_M, so the check relies on the costume ids coming before the masters.
			var costumes = Enumerable.Range(0, (int)Define.CharaId.CHID_MASTER_M).Select(i => (Define.CharaId)i).ToList();
			game.Tap(Panel + "UnlockAllCostume");
			Assert.All(costumes, id => Assert.Equal(GalleryData.UnlockFlag.FLAG_UNLOCKED, flag(id)));
			// Unlocking all costumes writes no record for the male master.
			Assert.Null(flag(Define.CharaId.CHID_MASTER_M));
			game.Tap(Panel + "LockAllCostume");
			Assert.All(costumes, id => Assert.Equal(GalleryData.UnlockFlag.FLAG_LOCKED, flag(id)));

			// The cook flag is off after a new game until the panel raises it.
			Assert.False(GameController.Instance.CanCook());
			game.Tap(Panel + "RaiseCookableFlag");
			Assert.True(GameController.Instance.CanCook());
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void TheDebugKeysSkipTimeSetTheTimeRateAndChangeTheStatus()
	{
		using (var game = new Game(debug: true))
		{
			game.NewGame();
			var scheduler = GameController.Instance.GetComponent<EventScheduler>();
			// UpArrow alone leaves the phase in its active time, while LeftShift+UpArrow moves it
			// on to the napable time.
			game.Session.Key("UpArrow");
			Assert.Equal(EventScheduler.PhaseEventInfo.PhaseState.PHASE_ACTIVE_TIME, scheduler.GetCurrentPhaseState());
			game.Session.Key("LeftShift+UpArrow");
			Assert.Equal(EventScheduler.PhaseEventInfo.PhaseState.PHASE_NAPABLE_TIME, scheduler.GetCurrentPhaseState());

			// Two PageUp presses from 1 give 11, so a key step is 5, half the panel's step;
			// PageDown then gives 6, Home and End set 100 and 1, and Pause toggles between 0 and
			// 1.
			game.Session.Key("PageUp");
			game.Session.Key("PageUp");
			Assert.Equal(11f, UnityEngine.Time.timeScale);
			game.Session.Key("PageDown");
			Assert.Equal(6f, UnityEngine.Time.timeScale);
			game.Session.Key("Home");
			Assert.Equal(100f, UnityEngine.Time.timeScale);
			game.Session.Key("End");
			Assert.Equal(1f, UnityEngine.Time.timeScale);
			game.Session.Key("Pause");
			Assert.Equal(0f, UnityEngine.Time.timeScale);
			game.Session.Key("Pause");
			Assert.Equal(1f, UnityEngine.Time.timeScale);

			var before = Status();
			// Each function key held with an arrow moves one status by one: F5 satiety, F6 feel
			// (down here), F9 strength, F10 intelligence, F11 magic.
			game.Session.Key("F5+UpArrow");
			game.Session.Key("F6+DownArrow");
			game.Session.Key("F9+UpArrow");
			game.Session.Key("F10+UpArrow");
			game.Session.Key("F11+UpArrow");
			var after = Status();
			Assert.Equal(before.satiety_ + 1, after.satiety_);
			Assert.Equal(before.feel_ - 1, after.feel_);
			Assert.Equal(before.strength_ + 1, after.strength_);
			Assert.Equal(before.intelligence_ + 1, after.intelligence_);
			Assert.Equal(before.magic_ + 1, after.magic_);
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void ResettingTheGameWritesThePlayLogOfEachPhase()
	{
		using (var game = Start())
		{
			// The day state is pinned so the phase skips run in daytime whatever the wall clock
			// says.
			game.PinDay(EventScheduler.DaysState.STATE_DAYTIME);
			// Two rounds of skipping to the napable time leave the scheduler on phase 1, with
			// phase 0's weight saved under Phase0Weight.
			for (int i = 0; i < 2; i++)
			{
				game.Session.Key("LeftShift+UpArrow");
				game.Session.Key("F5+UpArrow");
				game.Session.Key("F6+UpArrow");
			}
			Assert.Equal(1, GameController.Instance.GetComponent<EventScheduler>().GetCurrentPhaseIndex());
			float weight = SaveData.GetFloat("Phase0Weight", 0);
			Assert.NotEqual(0f, weight);
			game.Session.Key("F1");
			game.Session.Key("RightArrow");
			Assert.True(game.Shows("GUI: 体重：" + weight), game.Screen());

			// The reset writes the log: a byte order mark and a tab-separated header, then
			// CRLF-separated rows starting with the phase number and its weight; it also sets
			// Phase0Weight to 0 and marks the current phase new.
			game.Tap(Panel + "GameReset");
			string log = File.ReadAllText(Path.Combine(game.Folder, "cache") + "\\parameter_log.txt");
			Assert.StartsWith("\uFEFFフェーズ\t体重", log);
			Assert.Contains("\r\n0\t" + weight + "\t", log);
			Assert.Equal(0f, SaveData.GetFloat("Phase0Weight", -1));
			Assert.True(SaveData.GetClass("CurrentPhase", new EventScheduler.PhaseEventInfo()).isNew_);

			// Escape+Delete resets again, so a second row for phase 0 is written with zero weight
			// and a 0:0:0 time, and the log line appears twice.
			game.Session.Key("Escape+Delete");
			log = File.ReadAllText(Path.Combine(game.Folder, "cache") + "\\parameter_log.txt");
			Assert.Contains("\r\n0\t0\t0:0:0\t", log);
			Assert.Equal(2, game.Log.Count(l => l == "Save Play Log."));
			Assert.True(!game.Errors.Any(), string.Join("\n", game.Errors));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void TheTimeCheckToggleSavesItsFlagAndClearsTheCacheSoTheGateAsksTheServer()
	{
		using (var game = Start())
		{
			string cache = Path.Combine(game.Folder, "cache") + "\\playable_data.bin";
			// The toggle saves the flag as 1 and rewrites the cache as an Int64 binary date of
			// DateTime.MinValue followed by false, read back below in that order.
			game.Tap(Panel + "PlayableTimeCheck");
			Assert.Equal(1, SaveData.GetInt("DebugPlayableTimeCheckFlag", 0));
			using (var reader = new BinaryReader(File.OpenRead(cache)))
			{
				Assert.Equal(DateTime.MinValue, DateTime.FromBinary(reader.ReadInt64()));
				Assert.False(reader.ReadBoolean());
			}

			// With the cache cleared, the game after the restart reports that it could not reach
			// the server.
			game.Restart();
			game.WaitFor("Could not connect to the server");
			game.Session.Key("F2");
			Assert.True(game.Shows(Panel + "PlayableTimeCheck: toggle on"), game.Screen());
			game.Tap(Panel + "PlayableTimeCheck");
			// The fallback of 1 makes this pass only if the flag was really saved as 0.
			Assert.Equal(0, SaveData.GetInt("DebugPlayableTimeCheckFlag", 1));
		}
	}
}
