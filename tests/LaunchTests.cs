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

			UserDetails.GetInstance().coins = 1234;
			UserDetails.GetInstance().SaveLocalData();
			game.Run("wait 1");

			game.Launch();
			Assert.Equal("1", UserDetails.GetInstance().uid);
			Assert.Equal(1234, UserDetails.GetInstance().coins);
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
			int port = game.server.Port;
			game.server.Dispose();
			game.Launch();
			Assert.Contains("Text: Server is under maintanance. Please come back later.", game.Show());
			Assert.NotEqual(GameManager.GameState.HOME_SCAPE, GameManager.GetInstance().GetGameState());
			game.Run("click Version_ok");
			Assert.True(game.host.Quit);

			game.server = new GameServer(port, Game.Data);
			game.Launch();
			Assert.Equal(GameManager.GameState.HOME_SCAPE, GameManager.GetInstance().GetGameState());
			Assert.Equal("1", UserDetails.GetInstance().uid);
			game.NoExceptions();
		}
	}
}
