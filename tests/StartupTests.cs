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
			game.Wait(3);
			Assert.True(game.Shows("Could not connect to the server"), game.Screen());
			int tries = game.Log.Count(l => l.Contains("Open CONNECTION_ERROR dialog"));
			game.Tap("DialogCanvas/ScreenDialog/AreaObject/AreaDialog/MessageDialog(Clone)/AreaVertical/AreaButton/AreaHorizontal/BtnCommon_1");
			game.Wait(3);
			Assert.Equal(tries + 1, game.Log.Count(l => l.Contains("Open CONNECTION_ERROR dialog")));
		}
	}
}
