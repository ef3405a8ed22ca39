using System.Collections.Generic;
using Xunit;

public class LeaderboardTests
{
	static List<string> Rows(Game game) { return game.Show("Canvas/LeaderboardUI/LeaderboardList/List"); }

	[Fact]
	public void AfterTwoPlayersCatchesTheBoardsRankThemAsTheCatchesSay()
	{
		using (Game game = new Game())
		{
			game.Player().GoFishing().Catch().Run("click Release", "wait 1");
			float first = FishManager.GetInstance().caughtFishWeight;
			game.Device("second").Player().GoFishing().Catch().Run("click Release", "wait 1").Catch().Run("click Release", "wait 1");
			game.Run("click Pause", "click Pause_MainMenu", "wait 2", "click Leaderboard", "wait 1");

			List<string> rows = Rows(game);
			Assert.Equal(new[] { "Rank: 1", "Name: Angler 2", "Count: 2" }, rows.GetRange(2, 3));
			Assert.Equal(new[] { "Rank: 2", "Name: Angler 1", "Count: 1" }, rows.GetRange(6, 3));
			var you = game.Show("Canvas/LeaderboardUI/PlayerRecord");
			Assert.Contains("Name: YOU", you);
			Assert.Contains("Rank: 1", you);

			game.Run("click Reputation", "wait 0.5");
			rows = Rows(game);
			Assert.Contains("Name: Angler 2", rows[3]);
			Assert.Equal("Count: " + UserDetails.GetInstance().reputation, rows[4]);
			game.NoExceptions();
		}
	}
}
