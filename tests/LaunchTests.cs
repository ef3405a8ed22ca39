/*
 * Launches the game through the Game harness and checks where each start ends up. The cases are a
 * normal start at home with the player's data, a relaunch that reads back saved values, a next-day
 * start that offers the daily reward, and a start with no server. Each test owns its Game inside a
 * using block and ends with NoExceptions, so an exception logged anywhere in the run fails it.
 */
using System.Linq;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void LaunchReachesHomeWithThePlayersDataAndComesBackAsTheSamePlayer()
	{
		using (Game game = new Game())
		{
			game.Launch();
			Assert.Equal(GameManager.GameState.HOME_SCAPE, GameManager.GetInstance().GetGameState());
			Assert.Equal(16, XMLDetails.GetInstance().locations.Count);
			Assert.Contains("Coins [button]", game.Show("Canvas/HomeScapeUI"));
			Assert.Contains("UserID: User_1", game.Show("Canvas/HomeScapeUI"));
			Assert.Contains("Text: 10/10", game.Show("Canvas/HomeScapeUI"));
			game.NoExceptions();

			// The pelican flies at the scale it starts with.
			Assert.Equal(UnityEngine.Vector3.one, UnityEngine.GameObject.Find("Pelican").transform.localScale);

			// These values differ from a new player's, so finding them again after the relaunch
			// shows they were read from the saved data.
			UserDetails.GetInstance().coins = 1234;
			XMLDetails.GetInstance().fishes[2].maxWeightCaught = 2.35f;
			UserDetails.GetInstance().SaveLocalData();
			game.Run("wait 1");

			// A second Launch in the same Game must come back as uid "1" rather than create a new
			// account.
			game.Launch();
			Assert.Equal("1", UserDetails.GetInstance().uid);
			Assert.Equal(1234, UserDetails.GetInstance().coins);
			Assert.Equal(2.35f, XMLDetails.GetInstance().fishes[2].maxWeightCaught);
			game.NoExceptions();
		}
	}
}

public class LaunchPopupTests
{
	[Fact]
	public void TheNextDaysLaunchOffersTheDailyRewardAndCollectCreditsIt()
	{
		using (Game game = new Game())
		{
			game.Player();
			Assert.False(Server.instance.IsRewardsPopupShown());
			// tomorrow is captured once, so the server's now returns the same instant on every
			// call.
			System.DateTime tomorrow = System.DateTime.UtcNow.AddDays(1);
			game.server.now = () => tomorrow;
			game.Launch();
			Assert.True(Server.instance.IsRewardsPopupShown());
			Assert.Contains("CoinsValue: 50", game.Show("Canvas/DailyRewards"));
			int coins = UserDetails.GetInstance().coins;
			game.Run("click Collect");
			Assert.Equal(coins + 50, UserDetails.GetInstance().coins);
			Assert.False(Server.instance.IsRewardsPopupShown());
			game.NoExceptions();
		}
	}

	[Fact]
	public void WithNoServerTheGameSaysSoAndQuitsAndTheNextStartWorksOnceItRuns()
	{
		using (Game game = new Game())
		{
			// The port is kept so a later server can be started where the game connects.
			int port = game.server.Port;
			game.server.Dispose();
			game.Launch();
			Assert.Contains("Text: Server is under maintanance. Please come back later.", game.Show());
			UnityEngine.GameObject popup = UnityEngine.GameObject.Find("DefaultPopup(Clone)");
			game.Run("wait 0.5");
			// Assert.Same shows the maintenance popup is still the same object after half a
			// second, so it was not closed and rebuilt.
			Assert.Same(popup, UnityEngine.GameObject.Find("DefaultPopup(Clone)"));
			Assert.NotEqual(GameManager.GameState.HOME_SCAPE, GameManager.GetInstance().GetGameState());
			game.Run("click Version_ok");
			Assert.True(game.host.Quit);

			// Starting a new server on the same port with Game.Data and reaching home as uid "1"
			// shows the earlier player is still known.
			game.server = new GameServer(port, Game.Data);
			game.Launch();
			Assert.Equal(GameManager.GameState.HOME_SCAPE, GameManager.GetInstance().GetGameState());
			Assert.Equal("1", UserDetails.GetInstance().uid);
			game.NoExceptions();
		}
	}
}
