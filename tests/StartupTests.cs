// The start: the start-up gate, the user policy, the title, the gender choice, the way back to
// the title and a second run.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every start here goes through the start-up check before the title.
/// </summary>
public class StartupTests
{
	[Fact]
	public void WithoutNetworkTheConnectionErrorShowsAndRetryChecksAgain()
	{
		// With playable false, no cache file is written, so the start-up check has no cached
		// result. The test expects it to end in the connection error.
		using (var game = new Game(playable: false))
		{
			// WaitFor allows up to 30 seconds of real time, because the check's web request takes
			// real time.
			game.WaitFor("Could not connect to the server");
			game.Wait(1);
			// Counts connection error dialogs opened so far, so a retry can be told apart by one
			// more opening.
			int tries = game.Log.Count(l => l.Contains("Open CONNECTION_ERROR dialog"));
			game.Tap("DialogCanvas/ScreenDialog/AreaObject/AreaDialog/MessageDialog(Clone)/AreaVertical/AreaButton/AreaHorizontal/BtnCommon_1");
			// Retry must run the check again and open the error a second time.
			game.WaitFor(() => game.Log.Count(l => l.Contains("Open CONNECTION_ERROR dialog")) == tries + 1, "no second check");
			game.WaitFor("Could not connect to the server");
		}
	}

	[Fact]
	public void ACachedTimeNotYetComeGivesTheDateErrorWithoutTheNetwork()
	{
		using (var game = new Game(playable: false))
		{
			// A cache time two days ahead, with a false flag, written before Restart so that the
			// new session reads it at start.
			game.WriteCache(DateTime.Now.AddDays(2), false);
			game.Restart();
			game.Wait(3);
			Assert.True(game.Shows(TextDatabaseSystem.Instance.GetText("SYS_MENU_0_dialog_date_error").Replace("\n", "\\n")), game.Screen());
			// The date error comes without any attempt to reach the server.
			Assert.DoesNotContain(game.Log, l => l.Contains("Cannot connect"));
		}
	}
}

public class UserPolicyTests
{
	/// <summary>
	/// The policy screen, menu id 0-5. Its bottom row is the tick that must come before agreeing.
	/// </summary>
	const string Policy = Game.Menu + "AreaMid/AreaScrollVertical_0-5/";

	[Fact]
	public void TheFirstLaunchShowsThePolicyWithItsLinkAndAgreeingSavesIt()
	{
		using (var game = new Game())
		{
			game.Wait(3);
			var text = (RegexHypertext)Host.Session.Find(Policy + "ScrollView/Viewport/Content").GetComponent<RegexHypertext>();
			Assert.Contains(text.GetClickableTexts(), url => url.StartsWith("http://"));
			// Agree tapped before ticking; the saved flag stays 0.
			game.Tap(Game.Agree);
			Assert.Equal(0, SaveData.GetInt("IsAgreedUserPolicy", 0));
			game.Tap(Policy + "AreaBottom/AreaHorizontal");
			game.Wait(1);
			game.Tap(Game.Agree);
			game.Wait(2);
			Assert.Equal(1, SaveData.GetInt("IsAgreedUserPolicy", 0));
			// After agreeing, no menu is open.
			Assert.Equal(MenuCommonData.MenuType.MENU_NONE, MenuController.Instance.GetCurrentMenuType());
		}
	}

	[Fact]
	public void DisagreeingClosesThePolicyUnsavedAndTheNextTouchShowsItAgain()
	{
		using (var game = new Game())
		{
			game.Wait(3);
			// The first button with this name disagrees. Game.Agree is the second one, [1].
			game.Tap(Game.Menu + "AreaButton/AreaHorizontal/BtnCommon_1_0-5");
			game.Wait(2);
			Assert.Equal(MenuCommonData.MenuType.MENU_NONE, MenuController.Instance.GetCurrentMenuType());
			Assert.Equal(0, SaveData.GetInt("IsAgreedUserPolicy", 0));
			game.Tap("MainCanvas/ScreenMain/TouchScreen");
			game.Wait(2);
			// The policy is not saved, so the next touch on the title opens it again.
			Assert.Equal(MenuCommonData.MenuType.MENU_USER_POLICY, MenuController.Instance.GetCurrentMenuType());
		}
	}
}

public class NewGameTests
{
	[Fact]
	public void TheTitlePlaysItsMusicShowsItsTextsAndATouchOpensTheGenderChoice()
	{
		using (var game = new Game())
		{
			game.AgreePolicy();
			Assert.Contains("FixlTitleBgm", GameObject.FindWithTag("BgmController").GetComponent<AudioSource>().Played);
			// The expected text has no closing quote, so it is matched as a prefix of the label.
			Assert.True(game.Shows("MainCanvas/ScreenMain/Copyright: \"" + TextDatabaseSystem.Instance.GetText("SYS_MENU_0-1_copyright")), game.Screen());
			Assert.True(game.Shows("TouchScreen/LabelTouch: \"" + TextDatabaseSystem.Instance.GetText("SYS_MENU_0-1_touch_screen")), game.Screen());
			game.Tap("MainCanvas/ScreenMain/TouchScreen");
			game.Wait(2);
			Assert.Equal(MenuCommonData.MenuType.MENU_MASTER_SELECT, MenuController.Instance.GetCurrentMenuType());
		}
	}

	[Fact]
	public void SayingNoToTheGenderDialogKeepsTheChoiceOpenAndStartsNothing()
	{
		using (var game = new Game())
		{
			game.AgreePolicy();
			game.Tap("MainCanvas/ScreenMain/TouchScreen");
			game.Wait(2);
			game.Tap(Game.Chara + "[0]");
			game.Wait(1);
			// No on the gender dialog returns to the choice with nothing saved.
			game.Tap(Game.Dialog + "AreaButton/AreaHorizontal/BtnCommon_2");
			game.Wait(2);
			Assert.False(game.Shows("MessageDialog"), game.Screen());
			Assert.Equal(MenuCommonData.MenuType.MENU_MASTER_SELECT, MenuController.Instance.GetCurrentMenuType());
			// isNew_ stays true: no game has started.
			Assert.True(SaveData.GetClass("CurrentPhase", new EventScheduler.PhaseEventInfo()).isNew_);
		}
	}

	[Fact]
	public void ChoosingAGirlStartsTheMainScreenWithHerBackgroundAndSavesTheGender()
	{
		using (var game = new Game())
		{
			game.NewGame(girl: true);
			Assert.True(game.Shows("PlayerBGCanvas/CharacterBackground: sprite bg_02"), game.Screen());
			Assert.False(GameController.Instance.IsMale());
			// The scene changed from title to main.
			Assert.Contains(game.Log, l => l.Contains("change scene SCENE_TITLE -> SCENE_MAIN"));
			Assert.False(SaveData.GetClass("CurrentPhase", new EventScheduler.PhaseEventInfo()).isNew_);
			Assert.Equal(Define.CharaId.CHID_MASTER_F, SaveData.GetClass("PlayerStatus", new PlayerStatusManager.PlayerStatus()).charaId_);
			// The start time is saved as a list of six ints.
			Assert.Equal(6, SaveData.GetList("StartGameTime", new System.Collections.Generic.List<int>()).Count);
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void TheTitleButtonLeadsBackAndASecondRunResumesTheGameInProgress()
	{
		using (var game = new Game())
		{
			game.NewGame(girl: true);
			// a second press while the first one's change runs changes nothing
			game.Tap("MainCanvas/ScreenMain/AreaObject/AreaTop/BtnTitle");
			game.Tap("MainCanvas/ScreenMain/AreaObject/AreaTop/BtnTitle");
			game.Wait(5);
			// Exactly these two scene changes are logged over the run.
			Assert.Equal(new[] { "change scene SCENE_TITLE -> SCENE_MAIN", "change scene SCENE_MAIN -> SCENE_TITLE" }, game.Log.Where(l => l.StartsWith("change scene")));
			game.Restart();
			game.Wait(3);
			Assert.False(GameController.Instance.IsMale());
			game.Tap("MainCanvas/ScreenMain/TouchScreen");
			// On the second run the touch resumes the saved girl's game, shown by her background,
			// instead of opening the gender choice.
			game.Wait(5);
			Assert.True(game.Shows("PlayerBGCanvas/CharacterBackground: sprite bg_02"), game.Screen());
			Assert.Empty(game.Errors);
		}
	}
}
