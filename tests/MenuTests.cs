// The option menu and what it opens (sound settings, how to play, command help, credits, terms,
// game reset), the costume gallery, quitting on the back key, and the rules that keep taps from
// acting while a menu or a dialog moves.
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Besides its own tests, OpenOptions, Back and the path constants here are used by the other menu
/// test classes.
/// </summary>
public class OptionMenuTests
{
	/// <summary>
	/// The buttons of the option menu. Its menu id, 0-1-2, is also what Back needs to leave it.
	/// </summary>
	public const string Options = Game.Menu + "AreaMid/AreaButtonVertical_0-1-2/";
	/// <summary>
	/// The path of a scroll list's buttons. A test appends [n] to pick the button at index n.
	/// </summary>
	public const string Buttons = "/ScrollViewButton/Viewport/Content/ScrollButton(Clone)";
	public const string Pager = "/AreaPager/AreaArrowDot/";

	/// <summary>From the title (policy agreed) into the option menu.</summary>
	public static void OpenOptions(Game game)
	{
		game.Tap("MainCanvas/ScreenMain/BtnOption");
		game.Wait(2);
	}

	/// <summary>
	/// Each menu's back button is named after that menu's id, for example BtnCommon_1_0-4-1. The
	/// two-second wait covers the menu transition.
	/// </summary>
	public static void Back(Game game, string menuId)
	{
		game.Tap(Game.Menu + "AreaButton/AreaHorizontal/BtnCommon_1_" + menuId);
		game.Wait(2);
	}

	static AudioSource Source(string tag) { return GameObject.FindWithTag(tag).GetComponent<AudioSource>(); }

	[Fact]
	public void SoundTogglesMuteTheSoundsAndTheSettingHoldsOnTheNextRun()
	{
		using (var game = new Game())
		{
			game.AgreePolicy();
			OpenOptions(game);
			Assert.True(game.Shows("SeSettingToggle: image button_option, toggle on, state On"), game.Screen());
			game.Tap(Options + "SeSettingToggle");
			game.Tap(Options + "BgmSettingToggle");
			game.Wait(1);
			Assert.True(Source("SeController").mute);
			Assert.True(Source("BgmController").mute);
			// The fallback given is 0, so a result of 1 shows the mute setting was actually
			// written.
			Assert.Equal(1, SaveData.GetInt("IsMuteSE", 0));
			Assert.Equal(1, SaveData.GetInt("IsMuteBGM", 0));
			Assert.True(game.Shows("BgmSettingToggle: image button_option, toggle off, state Off"), game.Screen());

			// Restart keeps the same data folder, so the new session starts with the saved mute
			// settings.
			game.Restart();
			game.Wait(3);
			Assert.True(Source("SeController").mute);
			Assert.True(Source("BgmController").mute);
			OpenOptions(game);
			Assert.True(game.Shows("SeSettingToggle: image button_option, toggle off, state Off"), game.Screen());
			game.Tap(Options + "BgmSettingToggle");
			game.Wait(1);
			Assert.False(Source("BgmController").mute);
			// The fallback given here is 1, so 0 shows the unmute was saved.
			Assert.Equal(0, SaveData.GetInt("IsMuteBGM", 1));
			Assert.True(game.Shows("BgmSettingToggle: image button_option, toggle on, state On"), game.Screen());
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void HowToPlayListsItsPagesWhichTurnWithTheArrowsAndDots()
	{
		using (var game = new Game())
		{
			game.AgreePolicy();
			OpenOptions(game);
			game.Tap(Options + "BtnHowToPlay");
			game.Wait(2);
			Assert.True(game.Shows("BgTitle_0-3/LabelTitle: \"How to play\""), game.Screen());
			// Menu ids of six how-to-play pages. Command help sits at list index 2 and has its own
			// test.
			var ids = new[] { "0-4-1", "0-4-2", "0-4-4", "0-4-5", "0-4-6", "0-4-7" };
			foreach (string id in ids)
			{
				int index = Array.IndexOf(ids, id);
				// Skips list index 2: ids at index 0 and 1 tap buttons 0 and 1, and later ids move
				// up one. For example "0-4-4", at index 2, taps button [3].
				game.Tap(Game.Menu + "AreaMid/AreaScrollVertical_0-3" + Buttons + "[" + (index < 2 ? index : index + 1) + "]");
				game.Wait(2);
				string title = TextDatabaseSystem.Instance.GetText("SYS_MENU_" + id + "_title_00");
				Assert.True(game.Shows("BgTitle_" + id + "/LabelTitle: \"" + title + "\""), game.Screen());
				// Newlines are escaped because the dump writes them as the two characters \n.
				Assert.True(game.Shows(TextDatabaseSystem.Instance.GetText("SYS_MENU_" + id + "_main_01").Replace("\n", "\\n")), game.Screen());
				Back(game, id);
			}

			// Basics has three pages: the arrows turn them, the dots and the arrows follow.
			game.Tap(Game.Menu + "AreaMid/AreaScrollVertical_0-3" + Buttons);
			game.Wait(2);
			// The pager of the Basics page, 0-4-1.
			string pager = Game.Menu + "AreaMid/AreaSwipeVertical_0-4-1" + Pager;
			// Builds a three-character string with "o" for each dot whose animator is in the On
			// state, so the second page gives ".o.".
			Func<string> dots = () => string.Concat(Enumerable.Range(0, 3).Select(i =>
				Session.Find(pager + "AreaDot/AreaHorizontal/PagerDot(Clone)[" + i + "]").GetComponent<Animator>().CurrentStateName == "On" ? "o" : "."));
			// An arrow counts as shown when its Image is enabled; the left arrow is hidden on the
			// first page and the right arrow on the last.
			Func<string, bool> shown = arrow => Session.Find(pager + "AreaArrow/" + arrow).GetComponent<UnityEngine.UI.Image>().enabled;
			Assert.Equal("o..", dots());
			Assert.False(shown("BtnPagerLeft"));
			// Two taps on the right arrow move from page one to page three.
			game.Tap(pager + "AreaArrow/BtnPagerRight");
			game.Tap(pager + "AreaArrow/BtnPagerRight");
			game.Wait(1);
			Assert.Equal("..o", dots());
			Assert.False(shown("BtnPagerRight"));
			Assert.True(shown("BtnPagerLeft"));
			game.Tap(pager + "AreaArrow/BtnPagerLeft");
			game.Wait(1);
			Assert.Equal(".o.", dots());
			// Two backs: first from Basics to the how-to-play list, then from that list to the
			// option menu.
			Back(game, "0-4-1");
			Back(game, "0-3");
			Assert.True(game.Shows("AreaButtonVertical_0-1-2/BtnHowToPlay/Label: \"How to play\""), game.Screen());
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void CommandHelpShowsTheSevenCommandPagesWithTheirIconsAndReturnsToItsList()
	{
		using (var game = new Game())
		{
			game.AgreePolicy();
			OpenOptions(game);
			game.Tap(Options + "BtnHowToPlay");
			game.Wait(2);
			// Index 2 of the how-to-play list opens the command help list, 0-4-3.
			game.Tap(Game.Menu + "AreaMid/AreaScrollVertical_0-3" + Buttons + "[2]");
			game.Wait(2);
			string list = Game.Menu + "AreaMid/AreaScrollVertical_0-4-3" + Buttons;
			for (int i = 0; i < 7; i++)
			{
				// Page ids are "0-4-1" with the command number appended: i = 0 gives "0-4-11" and
				// i = 6 gives "0-4-17".
				string id = "0-4-1" + (i + 1);
				// The icon sprite follows the same numbering: i = 0 expects UiIconCommand_01_00.
				Assert.Equal("UiIconCommand_0" + (i + 1) + "_00", Session.Find(list + "[" + i + "]/AreaHorizontal/AreaIcon/ImgIcon").GetComponent<UnityEngine.UI.Image>().sprite.name);
				game.Tap(list + "[" + i + "]");
				game.Wait(2);
				Assert.True(game.Shows("AreaSwipeVertical_" + id + "/AreaSwipe/ScrollView/Viewport/Content/TextPage(Clone)/LabelPage: \""
					+ TextDatabaseSystem.Instance.GetText("SYS_MENU_" + id + "_main_00").Replace("\n", "\\n")), game.Screen());
				Back(game, id);
				Assert.True(game.Shows("BgTitle_0-4-3/LabelTitle: \"Care commands\""), game.Screen());
			}
			Back(game, "0-4-3");
			Assert.True(game.Shows("BgTitle_0-3/LabelTitle: \"How to play\""), game.Screen());
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void CreditsAndTermsShowTheirTextAndATapOnTheLinkOpensIt()
	{
		using (var game = new Game())
		{
			game.AgreePolicy();
			OpenOptions(game);
			// Each tuple gives a button, the menu id that button opens, and the one link that
			// screen's text must contain.
			foreach (var (button, id, url) in new[] { ("BtnCredit", "0-6", "http://example.com/credit"), ("BtnUserPolicy", "0-5", "http://example.com/policy") })
			{
				game.Tap(Options + button);
				game.Wait(2);
				string text = Game.Menu + "AreaMid/AreaScrollVertical_" + id + "/ScrollView/Viewport/Content";
				// The text must contain exactly that link and nothing else clickable.
				Assert.Equal(new[] { url }, Session.Find(text).GetComponent<RegexHypertext>().GetClickableTexts());
				// These screens have no agree row at the bottom, unlike the policy shown at first
				// launch.
				Assert.Null(Session.Find(Game.Menu + "AreaMid/AreaScrollVertical_" + id + "/AreaBottom"));
				game.Tap(text);
				// A tap on the text logs the request to open the link.
				Assert.Contains("[OpenURL] " + url, game.Log);
				Back(game, id);
				// Back on the option menu, shown by its music toggle's label.
				Assert.True(game.Shows("BgmSettingToggle/LabelBtn: \"Music\""), game.Screen());
			}
			Assert.Empty(game.Errors);
		}
	}
}

public class GalleryTests
{
	/// <summary>
	/// The costume buttons of the gallery, menu 4, indexed [n] within a page.
	/// </summary>
	const string Grid = Game.Menu + "AreaMid/AreaCharaSelectVertical_4/AreaSwipe/ScrollView/Viewport/Content/CharaPage(Clone)/AreaGrid/CharaButton(Clone)";

	[Fact]
	public void TheGalleryCountsTheCostumesAndChangesToOneTheBabyCanWear()
	{
		using (var game = new Game())
		{
			game.NewGame();
			// Saves unlock records for two costumes after the new game and before the gallery
			// opens, so the gallery counts them.
			SaveData.SetClass(GalleryData.GetUnlockSaveDataKey(Define.CharaId.CHID_MUMEI), new GalleryData.CostumeUnlockData(Define.CharaId.CHID_MUMEI, GalleryData.UnlockFlag.FLAG_UNLOCKED));
			SaveData.SetClass(GalleryData.GetUnlockSaveDataKey(Define.CharaId.CHID_NERO), new GalleryData.CostumeUnlockData(Define.CharaId.CHID_NERO, GalleryData.UnlockFlag.FLAG_UNLOCKED));
			game.Tap("MainCanvas/ScreenMain/AreaObject/AreaBottom/BtnCostume");
			game.Wait(2);
			Assert.True(game.Shows("AreaSwitchTop_4/AreaCostume/AreaHorizontal/LabelNumerator: \"4\""), game.Screen());
			Assert.True(game.Shows("AreaSwitchTop_4/AreaCostume/AreaHorizontal/LabelDenominator: \"12\""), game.Screen());
			// A page: the boy's three (starting costume, first two by sort order), then the girl's.
			Assert.True(game.Shows("CharaButton(Clone)/ImgChara: image ui_baby_m_mumei_0_00"), game.Screen());
			Assert.True(game.Shows("CharaButton(Clone)/ImgChara: image question_male"), game.Screen());
			// The frame marks the costume being worn, which at first is button [0].
			Assert.NotNull(Session.Find(Grid + "[0]/CharaFrame(Clone)"));

			// A girl's costume is refused with its message, and OK closes.
			game.Tap(Grid + "[4]");
			game.Wait(1);
			Assert.True(game.Shows("LabelBox: \"The CH001 costume cannot be worn by this baby.\""), game.Screen());
			// The refusal is a message with one button only.
			Assert.Null(Session.Find(Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_2"));
			game.Tap(Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_1");
			game.Wait(1);
			// The refused costume leaves the worn character unchanged.
			Assert.Equal(Define.CharaId.CHID_MASTER_M, PlayerStatusManager.Instance.GetCurrentCharaId());

			// A boy's costume: yes changes it, saves it and moves the frame.
			game.Tap(Grid + "[1]");
			game.Wait(1);
			Assert.True(game.Shows("LabelBox: \"Change into the CH006 costume?\""), game.Screen());
			game.Tap(Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_1");
			game.Wait(1);
			// Yes saves the new character id in the player status.
			Assert.Equal(Define.CharaId.CHID_MUMEI, SaveData.GetClass<PlayerStatusManager.PlayerStatus>("PlayerStatus", null).charaId_);
			Assert.NotNull(Session.Find(Grid + "[1]/CharaFrame(Clone)"));
			Assert.False(game.Shows("DialogCanvas/ScreenDialog: state"), game.Screen());
			OptionMenuTests.Back(game, "4");
			// Back on the main screen, the baby's texture is the chosen costume.
			Assert.Matches("PlayerCanvas/Player: state \\w+, texture costume_ch006\r?\n", game.Screen());
			Assert.Empty(game.Errors);
		}
	}
}

public class GameResetTests
{
	[Fact]
	public void NoClosesTheResetDialogAndYesResetsTheGameAndConfirms()
	{
		using (var game = new Game())
		{
			game.NewGame(girl: true);
			// Waits five seconds for the change back to the title scene.
			game.Tap("MainCanvas/ScreenMain/AreaObject/AreaTop/BtnTitle");
			game.Wait(5);
			OptionMenuTests.OpenOptions(game);
			game.Tap(OptionMenuTests.Options + "GameResetButton");
			game.Wait(1);
			Assert.True(game.Shows("LabelBox: \"Reset the game?\\nYour baby and its progress will be lost.\""), game.Screen());
			// BtnCommon_2 is No. It closes the dialog and the girl is kept.
			game.Tap(Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_2");
			game.Wait(1);
			Assert.False(game.Shows("MessageDialog"), game.Screen());
			Assert.False(GameController.Instance.IsMale());

			game.Tap(OptionMenuTests.Options + "GameResetButton");
			game.Wait(1);
			game.Tap(Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_1");
			game.Wait(1);
			Assert.True(game.Shows("LabelBox: \"The game has been reset.\""), game.Screen());
			// Yes sets the elapsed time back, so it reads between 0 and 1.5 seconds right after
			// the reset.
			Assert.InRange(UnityEngine.Object.FindObjectOfType<DateTimeObserber>().ElapseTime, 0f, 1.5f);
			Assert.Null(Session.Find(Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_2"));
			Assert.True(GameController.Instance.IsMale());
			// The fallback is 1, so 0 shows a male gender was written by the reset.
			Assert.Equal(0, SaveData.GetInt("PlayerGender", 1));
			Assert.True(SaveData.GetClass<EventScheduler.PhaseEventInfo>("CurrentPhase", null).isNew_);
			// The confirmation's only button, OK, closes it.
			game.Tap(Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_1");
			game.Wait(1);
			Assert.False(game.Shows("MessageDialog"), game.Screen());

			// The next touch on the title starts a new game with the choice of a baby.
			OptionMenuTests.Back(game, "0-1-2");
			// After the reset, a touch leads to the baby choice instead of resuming.
			game.Tap("MainCanvas/ScreenMain/TouchScreen");
			game.Wait(2);
			Assert.True(game.Shows("BgTitle_0-2/LabelTitle: \"Choose your baby\""), game.Screen());
			Assert.Empty(game.Errors);
		}
	}
}

public class QuitTests
{
	[Fact]
	public void TheBackKeyOnTheTitleAsksToQuitAndYesQuits()
	{
		using (var game = new Game())
		{
			game.AgreePolicy();
			// Not while a menu is open.
			OptionMenuTests.OpenOptions(game);
			// Escape while the option menu is open must not ask to quit.
			game.Session.Key("Escape");
			game.Wait(1);
			Assert.False(game.Shows("MessageDialog"), game.Screen());
			OptionMenuTests.Back(game, "0-1-2");

			game.Session.Key("Escape");
			game.Wait(1);
			Assert.True(game.Shows("LabelBox: \"Quit the game?\""), game.Screen());
			// No closes the quit dialog without quitting.
			game.Tap(Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_2");
			game.Wait(1);
			Assert.False(game.Shows("MessageDialog"), game.Screen());

			game.Session.Key("Escape");
			game.Wait(1);
			// Yes quits: the request is both logged and flagged on the engine.
			game.Tap(Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_1");
			Assert.Contains("[Quit]", game.Log);
			Assert.True(Engine.QuitRequested);
			Assert.Empty(game.Errors);
		}
	}
}

public class BusyTapTests
{
	/// <summary>Runs single frames until the object at the path shows.</summary>
	static void FrameUntil(Game game, string path)
	{
		// Wait(0) runs a single frame. This stops at the first frame where the path exists, while
		// the menu or dialog is still animating, with at most 100 frames.
		for (int i = 0; i < 100 && Session.Find(path) == null; i++) game.Wait(0);
		Assert.NotNull(Session.Find(path));
	}

	[Fact]
	public void ATapOutsideAnOpenDialogClosesItAndATapOnItsWindowDoesNot()
	{
		using (var game = new Game())
		{
			game.NewGame();
			game.Tap("MainCanvas/ScreenMain/AreaObject/AreaBottom/BtnMeal");
			game.Wait(1);
			Assert.True(game.Shows("ChoiceDialog(Clone)/AreaVertical/BtnCommon_1/Label: \"Milk\""), game.Screen());
			// A tap on the dialog's own window leaves the dialog open.
			game.Tap("DialogCanvas/ScreenDialog/AreaObject/BgDialog");
			game.Wait(1);
			Assert.True(game.Shows("ChoiceDialog(Clone)"), game.Screen());
			// A tap elsewhere on the screen, here the hunger label, closes the dialog.
			game.Tap("MainCanvas/ScreenMain/AreaObject/AreaTop/StatusUI/ItemHunger/Label");
			game.Wait(1);
			Assert.False(game.Shows("ChoiceDialog(Clone)"), game.Screen());
			// The closed dialog's object is removed, not just hidden.
			Assert.Null(Session.Find("DialogCanvas/ScreenDialog/AreaObject/AreaDialog/ChoiceDialog(Clone)"));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void NoButtonActsWhileAMenuOrADialogAnimates()
	{
		using (var game = new Game())
		{
			game.AgreePolicy();
			// The option menu fades in: its buttons show but do not act yet.
			game.Tap("MainCanvas/ScreenMain/BtnOption");
			FrameUntil(game, OptionMenuTests.Options + "BtnCredit");
			// The buttons exist, but the menu is still changing, so the tap below must not open
			// the credits.
			Assert.True(MenuController.Instance.IsChangingMenu());
			game.Tap(OptionMenuTests.Options + "BtnCredit");
			game.Wait(2);
			Assert.DoesNotContain(game.Log, l => l.Contains("-> MENU_CREDIT"));

			// The reset dialog opens: yes does nothing until it is open.
			game.Tap(OptionMenuTests.Options + "GameResetButton");
			FrameUntil(game, Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_1");
			// One more frame so the dialog's animator has entered its opening state.
			game.Wait(0);
			Assert.Equal("DialogOpenAnim", Session.Find("DialogCanvas/ScreenDialog").GetComponent<Animator>().CurrentStateName);
			// Yes is tapped during the opening animation; the dialog must still ask afterwards.
			game.Tap(Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_1");
			game.Wait(1);
			Assert.True(game.Shows("LabelBox: \"Reset the game?"), game.Screen());
			game.Tap(Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_2");
			game.Wait(1);
			Assert.False(game.Shows("MessageDialog"), game.Screen());
			Assert.Empty(game.Errors);
		}
	}
}
