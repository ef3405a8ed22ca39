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
