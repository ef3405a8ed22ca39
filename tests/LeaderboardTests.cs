/*
 * Plays catches on two devices and then reads the leaderboard's three views, which are catch
 * count, biggest catch and reputation. The second device switches to a culture that writes decimal
 * commas. This checks that saved weights stay culture-neutral while shown weights follow the
 * device. The culture is reset at the end so it does not leak into later tests.
 */
using System.Collections.Generic;
using System.Globalization;
using Xunit;

public class LeaderboardTests
{
	/// <summary>
	/// Returns the shown lines of the list. Entries sit four lines apart, which the GetRange(2, 3)
	/// and GetRange(6, 3) reads rely on.
	/// </summary>
	static List<string> Rows(Game game) { return game.Show("Canvas/LeaderboardUI/LeaderboardList/List"); }

	[Fact]
	public void AfterTwoPlayersCatchesTheBoardsRankThemAsTheCatchesSay()
	{
		using (Game game = new Game())
		{
			game.Player().GoFishing().Catch().Run("click Release", "wait 1");
			float first = FishManager.GetInstance().caughtFishWeight;
			game.Device("second").Player();
			// The second player's device writes decimals with a comma.
			CultureInfo comma = new CultureInfo("de-DE");
			CultureInfo.CurrentCulture = comma;
			game.GoFishing().Catch().Run("click Release", "wait 1");
			float second = FishManager.GetInstance().caughtFishWeight;
			game.Catch().Run("click Release", "wait 1");
			second = System.Math.Max(second, FishManager.GetInstance().caughtFishWeight);
			// The saved string ends with a comma, so splitting gives one more part than there are
			// fishes, the last one empty. The caught fish's part is written with InvariantCulture
			// even under de-DE, so a decimal comma can never split one weight into two parts.
			string[] saved = game.Saved("maxWeightOfCaughtFish").Split(',');
			Assert.Equal(XMLDetails.GetInstance().fishes.Count + 1, saved.Length);
			int fishId = FishManager.GetInstance().caughtFishId;
			Assert.Equal(UserDetails.GetInstance().Truncate(XMLDetails.GetInstance().fishes[fishId].maxWeightCaught, 2).ToString(CultureInfo.InvariantCulture), saved[fishId]);
			game.Run("click Pause", "click Pause_MainMenu", "wait 2", "click Leaderboard", "wait 1");

			List<string> rows = Rows(game);
			// The second player made two catches, so Angler 2 ranks first with count 2 and Angler
			// 1 ranks second with count 1.
			Assert.Equal(new[] { "Rank: 1", "Name: Angler 2", "Count: 2" }, rows.GetRange(2, 3));
			Assert.Equal(new[] { "Rank: 2", "Name: Angler 1", "Count: 1" }, rows.GetRange(6, 3));
			var you = game.Show("Canvas/LeaderboardUI/PlayerRecord");
			Assert.Contains("Name: YOU", you);
			Assert.Contains("Rank: 1", you);

			game.Run("click BiggestCatch", "wait 0.5");
			var biggest = game.Show("Canvas/LeaderboardUI/BiggestCatchList/List");
			// Shown weights use the device culture, so the expected text is also formatted with
			// the comma culture.
			Assert.Equal("WeightValue: " + UserDetails.GetInstance().Truncate(first, 2).ToString(comma), biggest[biggest.IndexOf("PlayerName: Angler 1") + 1]);
			Assert.Equal("WeightValue: " + UserDetails.GetInstance().Truncate(second, 2).ToString(comma), biggest[biggest.IndexOf("PlayerName: Angler 2") + 1]);

			game.Run("click Reputation", "wait 0.5");
			rows = Rows(game);
			Assert.Contains("Name: Angler 2", rows[3]);
			Assert.Equal("Count: " + UserDetails.GetInstance().reputation, rows[4]);
			game.NoExceptions();
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}
	}
}
