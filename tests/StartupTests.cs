// The start-up gate and the data the title screen reads.
using System;
using System.Linq;
using Xunit;

public class StartupTests
{
	[Fact]
	public void WithoutNetworkTheConnectionErrorShowsAndRetryChecksAgain()
	{
		using (var game = new Game(playable: false))
		{
			game.WaitFor("Could not connect to the server");
			game.Wait(1);
			int tries = game.Log.Count(l => l.Contains("Open CONNECTION_ERROR dialog"));
			game.Tap("DialogCanvas/ScreenDialog/AreaObject/AreaDialog/MessageDialog(Clone)/AreaVertical/AreaButton/AreaHorizontal/BtnCommon_1");
			game.WaitFor(() => game.Log.Count(l => l.Contains("Open CONNECTION_ERROR dialog")) == tries + 1, "no second check");
			game.WaitFor("Could not connect to the server");
		}
	}
}

public class NewGameTests
{
	[Fact]
	public void ChoosingAGirlStartsTheMainScreenWithHerBackgroundAndSavesTheGender()
	{
		using (var game = new Game())
		{
			game.NewGame(girl: true);
			Assert.True(game.Shows("PlayerBGCanvas/CharacterBackground: sprite bg_02"), game.Screen());
			Assert.False(GameController.Instance.IsMale());
			Assert.Empty(game.Errors);
		}
	}
}
