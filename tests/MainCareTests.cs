// The main screen's jobs: the care commands, the baby's reactions, the status hearts and the
// parameter screen, each from a new game on typed input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a new game through Game.NewGame and reads its results three ways: from the
/// screen dump, from SaveData, and from the clip lists of the tagged audio sources.
/// </summary>
public class MainCareTests
{
	/// <summary>
	/// The prefix for the main screen's bottom command buttons. Choose and the tests append a
	/// button name such as BtnMeal.
	/// </summary>
	const string Buttons = "MainCanvas/ScreenMain/AreaObject/AreaBottom/";
	/// <summary>
	/// The choice dialog opened by meal and play. Its buttons are BtnCommon_1, BtnCommon_2 and so
	/// on, numbered from 1, and a missing number means that option is not offered.
	/// </summary>
	const string Choice = "DialogCanvas/ScreenDialog/AreaObject/AreaDialog/ChoiceDialog(Clone)/AreaVertical/";
	/// <summary>
	/// In the screen dump the baby's line begins with this path. Objects added to it, such as food
	/// or tools, show as child lines like Player/MilkFood(Clone).
	/// </summary>
	const string Player = "StaticObjectsManager/PlayerCanvas/Player";
	const string Param = Game.Menu + "AreaMid/AreaParam_2/AreaInfo/";

	/// <summary>
	/// Reads the status stored under the "PlayerStatus" key, passing a new PlayerStatus as the
	/// fallback. It is called again at each assert, so every check reads the value after the latest
	/// wait.
	/// </summary>
	static PlayerStatusManager.PlayerStatus Status()
	{
		return SaveData.GetClass("PlayerStatus", new PlayerStatusManager.PlayerStatus());
	}

	static EventScheduler Scheduler { get { return GameController.Instance.GetComponent<EventScheduler>(); } }

	/// <summary>
	/// Returns the clip names recorded by the audio source on the object with this tag. Because the
	/// list covers the whole run, tests count entries before and after a step and compare the two,
	/// not absolute totals.
	/// </summary>
	static List<string> Played(string controller)
	{
		return GameObject.FindWithTag(controller).GetComponent<AudioSource>().Played;
	}

	/// <summary>
	/// Counts dump lines such as ItemHunger/AreaIcon/AreaHorizontal/Heart2: state Full, with a
	/// one-digit heart index. Three matching lines give 3, which the tests compare with satiety_ or
	/// feel_.
	/// </summary>
	static int FullHearts(Game game, string item)
	{
		return Regex.Matches(game.Screen(), item + "/AreaIcon/AreaHorizontal/Heart\\d: state Full").Count;
	}

	/// <summary>
	/// The trailing comma ends the state name. Without it, "wave_hand" would also match a baby in
	/// "wave_hand_joy".
	/// </summary>
	static bool BabyIs(Game game, string state) { return game.Shows(Player + ": state " + state + ","); }

	/// <summary>Lets game time pass until the condition holds (the game's own clock, no real waiting).</summary>
	static void Until(Game game, Func<bool> condition, string failure)
	{
		// Allows at most 400 half-second steps, which is 200 seconds of game time, and stops at
		// the first step where the condition holds. The assert below then reports a timeout
		// together with the screen.
		for (int i = 0; i < 400 && !condition(); i++) game.Wait(0.5f);
		Assert.True(condition(), failure + ":\n" + game.Screen());
	}

	/// <summary>
	/// Waits one second after tapping the command so the choice dialog is open before the slot is
	/// tapped. The half-second wait at the end lets the chosen action begin.
	/// </summary>
	static void Choose(Game game, string command, int slot)
	{
		game.Tap(Buttons + command);
		game.Wait(1);
		game.Tap(Choice + "BtnCommon_" + slot);
		game.Wait(0.5f);
	}

	[Fact]
	public void MealFeedsTheBabyWithTheSpecialMealOnlyAfterTheCookEventAndAFullBabyRefuses()
	{
		using (var game = new Game())
		{
			game.NewGame();
			// Seeds Unity's random generator after the new game so later random draws repeat from
			// run to run. The assertions still accept any of the three special dishes.
			UnityEngine.Random.InitState(7);
			game.Tap(Buttons + "BtnMeal");
			game.Wait(1);
			Assert.True(game.Shows(Choice + "BtnCommon_1/AreaHorizontal/AreaIcon/ImgIcon: image UiIconMilk_00_00"), game.Screen());
			Assert.True(game.Shows(Choice + "BtnCommon_2/Label: \"Snack\""), game.Screen());
			// Before the cook event the meal choice has only two buttons.
			Assert.False(game.Shows(Choice + "BtnCommon_3"), "the special meal shows before the cook event");
			game.Tap(Choice + "BtnCommon_2");
			game.Wait(0.5f);
			Assert.True(BabyIs(game, "eat_good") && game.Shows(Player + "/SnackFood(Clone)"), game.Screen());

			// The harness stores Log-type messages without a prefix, so the exact text can be
			// matched.
			Until(game, () => game.Log.Contains("special cook command is success."), "no cook event");
			// Read before the meal so the gain can be checked as a difference.
			int satiety = Status().satiety_;
			Choose(game, "BtnMeal", 3);
			string[] dishes = { "SpecialFood1", "SpecialFood2", "SpecialFood3" };
			// The index of the special dish object on the baby: 0, 1 or 2, or -1 when none is
			// shown.
			int dish = Array.FindIndex(dishes, d => game.Shows(Player + "/" + d + "(Clone)"));
			Assert.True(dish >= 0, game.Screen());
			Assert.True(BabyIs(game, dish == 2 ? "eat_bad" : "eat_good"), game.Screen());
			// The dish is eaten when its object goes; its own row of the command data counts.
			game.Wait(2.5f);
			// Both arrays are indexed by dish. For dish 1 the test expects intelligence 2 and
			// satiety raised by 2. For dish 2 it expects intelligence 1 and satiety raised by 1.
			Assert.Equal(new[] { 3f, 2f, 1f }[dish], Status().intelligence_);
			Assert.Equal(satiety + new[] { 2, 2, 1 }[dish], Status().satiety_);
			Assert.Equal(Status().satiety_, FullHearts(game, "ItemHunger"));
			// The special meal can be cooked only once per cook event.
			Assert.False(GameController.Instance.CanCook());

			Choose(game, "BtnMeal", 1);
			Assert.False(game.Shows(Choice + "BtnCommon_3"), "the special meal is offered twice");
			Assert.True(BabyIs(game, "drink") && game.Shows(Player + "/MilkFood(Clone)"), game.Screen());
			game.Wait(2.5f);
			// Milk after the special dish brings the baby to 5, which is also the number of full
			// hunger hearts.
			Assert.Equal(5, Status().satiety_);
			Assert.Equal(5, FullHearts(game, "ItemHunger"));

			// Counted before the third meal so that exactly one new refusal voice can be asserted.
			int refusals = Played("SeController").Count(c => c == "se_baby_voice_refuse");
			Choose(game, "BtnMeal", 1);
			Assert.True(BabyIs(game, "refuse"), game.Screen());
			Assert.False(game.Shows(Player + "/MilkFood(Clone)"), "a full baby drinks");
			Assert.Equal(refusals + 1, Played("SeController").Count(c => c == "se_baby_voice_refuse"));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void PlayWithTheBallAndTheSongOnceTheBabyCanSingWithItsMusicAndBack()
	{
		using (var game = new Game())
		{
			game.NewGame();
			// Slot 1 of the play choice is the ball. After 2.5 seconds the ball has raised mood to
			// 4 and strength to 3.
			Choose(game, "BtnPlay", 1);
			Assert.True(BabyIs(game, "ball") && game.Shows(Player + "/BallTool(Clone)"), game.Screen());
			game.Wait(2.5f);
			Assert.Equal(4, Status().feel_);
			Assert.Equal(3f, Status().strength_);
			Assert.Equal(4, FullHearts(game, "ItemMood"));

			// Lets the ball action end so the next command is not blocked by it.
			game.Wait(2);
			Choose(game, "BtnPlay", 3);
			// Slot 3, the song, is refused while CanSing is false.
			Assert.True(BabyIs(game, "refuse"), "the baby sings before it can:\n" + game.Screen());

			Until(game, () => GameController.Instance.CanSing(), "the baby never wants to sing");
			game.Wait(1);
			Choose(game, "BtnPlay", 3);
			Assert.True(BabyIs(game, "sing") && game.Shows(Player + "/NoteTool(Clone)"), game.Screen());
			// Singing switches the music to its own track and uses up CanSing. After 2.5 seconds
			// the title music is the last clip played again.
			Assert.Equal("commandSing", Played("BgmController").Last());
			Assert.False(GameController.Instance.CanSing());
			game.Wait(2.5f);
			Assert.Equal("FixlTitleBgm", Played("BgmController").Last());
			Assert.Equal(5, Status().feel_);
			Assert.Equal(2f, Status().magic_);
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void ADirtyDiaperIsChangedAndTheSicknessTimerStartsAgain()
	{
		using (var game = new Game())
		{
			game.NewGame();
			// Waits for a dirty diaper, then lets ten seconds pass so that the sickness timer has
			// counted down below 35.
			Until(game, () => Status().isDiaper_, "the diaper never gets dirty");
			game.Wait(10);
			Assert.True(Scheduler.GetNextSickedTime() < 35, "the sickness timer does not run");
			game.Tap(Buttons + "BtnDiaper");
			game.Wait(0.5f);
			Assert.True(game.Shows(Player + "/DiaperTool(Clone)"), game.Screen());
			Assert.False(Status().isDiaper_);
			// Changing the diaper sets the sickness timer back to 40.
			Assert.Equal(40f, Scheduler.GetNextSickedTime());
			game.Wait(2.5f);
			Assert.True(BabyIs(game, "happiness"), game.Screen());
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void ASleepyBabyIsPutToSleepInTheDarkAndTheNapRunsOutToAWake()
	{
		// Debug mode is needed because PinDay uses the debug action panel.
		using (var game = new Game(debug: true))
		{
			game.NewGame();
			// Pins the time of day so that the background colours checked below are those of
			// daytime.
			game.PinDay(EventScheduler.DaysState.STATE_DAYTIME);
			var background = Session.Find("PlayerBGCanvas/CharacterBackground").GetComponent<SpriteRenderer>();
			Until(game, () => Status().isSleepy_, "the baby never gets sleepy");
			game.Tap(Buttons + "BtnSleep");
			game.Wait(0.5f);
			Assert.True(BabyIs(game, "baby_m_base_sleep") && game.Shows(Player + "/SleepingEmotion(Clone)") && game.Shows(Player + "/CoverletTool(Clone)"), game.Screen());
			Assert.True(Status().isSleeping_);
			// Sleeping dims the background's red channel to 150/255, about 0.588, compared to
			// three decimal places. On waking it returns to 1.
			Assert.Equal(150f / 255f, background.color.r, 3);

			game.Wait(10);
			// Ten seconds in, the nap is still running, so the baby does not wake at once.
			Assert.True(BabyIs(game, "baby_m_base_sleep"), "the nap ends early:\n" + game.Screen());
			Until(game, () => !Status().isSleeping_, "the baby never wakes");
			game.Wait(0.5f);
			Assert.False(BabyIs(game, "baby_m_base_sleep"), game.Screen());
			Assert.Equal(1f, background.color.r);
			// The first phase has ended by the time the nap runs out.
			Assert.Equal(1, Scheduler.GetCurrentPhaseIndex());
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void TreatmentCuresASickBaby()
	{
		using (var game = new Game())
		{
			game.NewGame();
			Until(game, () => Status().isSick_, "the baby never gets sick");
			// Gives the sickness emotion a moment to appear before it is checked.
			game.Wait(0.5f);
			Assert.True(game.Shows(Player + "/SickEmotion(Clone)"), game.Screen());
			game.Tap(Buttons + "BtnTreatment");
			game.Wait(0.5f);
			Assert.True(game.Shows(Player + "/CureEmotion(Clone)"), game.Screen());
			Assert.False(game.Shows(Player + "/SickEmotion(Clone)"), game.Screen());
			Assert.False(Status().isSick_);
			game.Wait(2);
			Assert.True(BabyIs(game, "happiness"), game.Screen());
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void TheParameterScreenShowsTheBabyAndRefreshesWhileOpen()
	{
		using (var game = new Game())
		{
			game.NewGame(girl: true);
			// Milk is given just before the parameter screen opens. Weight therefore shows 3.0 at
			// first and 3.2 once the milk is drunk, which shows the screen refreshes while open.
			Choose(game, "BtnMeal", 1);
			game.Tap(Buttons + "BtnParameter");
			game.Wait(1);
			Assert.True(game.Shows(Game.Menu + "AreaTitle/BgTitle_2/LabelTitle: \"Parameters\""), game.Screen());
			Assert.True(game.Shows(Game.Menu + "AreaMid/AreaSwitchTop_2/AreaGender/ImgGender: image gender_female"), game.Screen());
			Assert.True(game.Shows(Game.Menu + "AreaMid/AreaParam_2/AreaChara/ImgChara: image ui_baby_f_base_0_00"), game.Screen());
			Assert.True(game.Shows(Param + "AreaInfoUpper/ItemInfo_1/AreaParam/BgParam/LabelParam: \"Weight\""), game.Screen());
			Assert.True(game.Shows(Param + "AreaInfoUpper/ItemInfo_1/AreaLabelNum/LabelNumWeight: \"3.0\""), game.Screen());
			Assert.True(game.Shows(Param + "AreaInfoUpper/ItemInfo_1/AreaLabelNum/LabelKg: \"kg\""), game.Screen());
			// The second info item shows a time as two digits, colon, two digits, colon, two
			// digits.
			Assert.Matches("ItemInfo_2/AreaLabelNum/LabelNum: \"\\d\\d:\\d\\d:\\d\\d\"", game.Screen());
			Assert.True(game.Shows(Param + "AreaInfoLower/ItemInfo_3/AreaParam/BgParam/LabelParam: \"Strength\""), game.Screen());
			Assert.True(game.Shows(Param + "AreaInfoLower/ItemInfo_3/AreaLabelNum/LabelNum: \"0\""), game.Screen());
			Assert.True(game.Shows(Param + "AreaInfoLower/ItemInfo_4/AreaParam/BgParam/LabelParam: \"Intelligence\""), game.Screen());
			Assert.True(game.Shows(Param + "AreaInfoLower/ItemInfo_5/AreaParam/BgParam/LabelParam: \"Magic\""), game.Screen());

			// The milk given before is drunk while the screen is open.
			game.Wait(2);
			Assert.True(game.Shows(Param + "AreaInfoUpper/ItemInfo_1/AreaLabelNum/LabelNumWeight: \"3.2\""), game.Screen());
			Assert.True(game.Shows(Param + "AreaInfoLower/ItemInfo_3/AreaLabelNum/LabelNum: \"2\""), game.Screen());
			// The parameter screen's back button carries its menu id, 2.
			game.Tap(Game.Menu + "AreaButton/AreaHorizontal/BtnCommon_1_2");
			game.Wait(1.5f);
			Assert.False(game.Shows("AreaParam_2"), game.Screen());
			Assert.True(game.Shows(Buttons + "BtnMeal: image icon_meal, button"), game.Screen());
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void TappingTheBabyWavesAndEveryThirdTapIsTheJoyfulWaveWithItsVoice()
	{
		using (var game = new Game())
		{
			game.NewGame();
			var voices = Played("SeController");
			for (int tap = 1; tap <= 6; tap++)
			{
				int before = voices.Count;
				game.Tap(Player);
				// Taps 3 and 6 give the joyful wave; the other four give the plain wave.
				bool joy = tap % 3 == 0;
				Assert.True(BabyIs(game, joy ? "wave_hand_joy" : "wave_hand"), "tap " + tap + ":\n" + game.Screen());
				// Takes the last clip among those added since this tap began.
				Assert.Equal(joy ? "se_baby_voice_joy" : "se_touch_character", voices.Skip(before).Last());
			}
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void TheHeartsDropAsTheIntervalsPassAndAnEmptyGaugeMakesTheBabyComplain()
	{
		using (var game = new Game(debug: true))
		{
			game.NewGame();
			// Pinned to daytime so the decline of the gauges is measured during the day.
			game.PinDay(EventScheduler.DaysState.STATE_DAYTIME);
			Assert.Equal(3, FullHearts(game, "ItemHunger"));
			Assert.Equal(3, FullHearts(game, "ItemMood"));
			// Each gauge starts with three full hearts and must lose one on its own interval.
			Until(game, () => Status().satiety_ == 2, "the fullness never drops");
			game.Wait(0.5f);
			Assert.Equal(2, FullHearts(game, "ItemHunger"));
			Until(game, () => Status().feel_ == 2, "the mood never drops");
			game.Wait(0.5f);
			Assert.Equal(2, FullHearts(game, "ItemMood"));

			// A clean diaper, so that only the empty gauges are left to complain about once the
			// first phase is over.
			Until(game, () => Status().isDiaper_, "the diaper never gets dirty");
			game.Tap(Buttons + "BtnDiaper");
			// Once the first phase has ended, both gauges are empty. The clean diaper leaves them
			// as the only cause for the complaint.
			Until(game, () => Scheduler.GetCurrentPhaseIndex() == 1, "the first phase never ends");
			game.Wait(0.5f);
			Assert.Equal(0, FullHearts(game, "ItemHunger"));
			Assert.Equal(0, FullHearts(game, "ItemMood"));
			// The complaint uses one of two states, so either is accepted.
			Assert.True(BabyIs(game, "complain_1") || BabyIs(game, "complain_2"), game.Screen());
			Assert.True(game.Shows(Player + "/ComplainEmotion(Clone)"), game.Screen());
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void CareWithNothingToCareForIsRefused()
	{
		using (var game = new Game())
		{
			game.NewGame();
			var voices = Played("SeController");
			// A new baby has a clean diaper, is neither sleepy nor sick, so each of these three
			// commands must be refused with one refusal voice.
			foreach (string command in new[] { "BtnDiaper", "BtnSleep", "BtnTreatment" })
			{
				int before = voices.Count(c => c == "se_baby_voice_refuse");
				game.Tap(Buttons + command);
				Assert.True(BabyIs(game, "refuse"), command + ":\n" + game.Screen());
				Assert.Equal(before + 1, voices.Count(c => c == "se_baby_voice_refuse"));
				// Lets each refusal end before the next command is tapped.
				game.Wait(2);
			}
			// A refused command adds none of its tool or emotion objects.
			Assert.DoesNotMatch("Player/(DiaperTool|SleepingEmotion|CoverletTool|CureEmotion)", game.Screen());
			var status = Status();
			Assert.False(status.isDiaper_ || status.isSleeping_ || status.isSick_);
			Assert.Empty(game.Errors);
		}
	}
}
