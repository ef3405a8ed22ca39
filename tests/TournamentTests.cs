/*
 * Plays a tournament from the list to the reward. It checks the list under a 12-hour clock, the
 * entry fee and the countdown in game and on the list, a free rejoin, and the result and claim
 * once the server clock passes the end. It also covers a result shown after a relaunch, a
 * countdown that crosses the hour and a lost connection. The server clock is moved by replacing
 * game.server.now.
 */
using Xunit;

public class TournamentTests
{
	[Fact]
	public void AJoinedTournamentIsPlayedToItsResultAndTheRewardIsClaimed()
	{
		using (Game game = new Game())
		{
			// The device keeps a 12-hour clock.
			game.Player();
			// The list is read under hi-IN, and the culture is restored before the assertions, so
			// only the display uses the 12-hour clock.
			System.Globalization.CultureInfo clock = new System.Globalization.CultureInfo("hi-IN");
			System.Globalization.CultureInfo.CurrentCulture = clock;
			game.Run("click Tournament", "wait 0.5");
			var list = game.Show("Canvas/Tournament/ScrollRect/VerticalLayout");
			System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
			// At least one Time line must end with the culture's AM or PM designator.
			Assert.Contains(list, l => l.StartsWith("Time: ") && (l.EndsWith(clock.DateTimeFormat.AMDesignator) || l.EndsWith(clock.DateTimeFormat.PMDesignator)));
			Assert.Contains("Text: Shallows Weigh-In", list);
			Assert.Contains("ObjectiveText: Most cumulative weight of fish (regardless of fish species)", list);
			Assert.Contains("Value: 1-20", list);
			Assert.DoesNotContain("Text: Tomorrow's Reef Cup", list);

			int coins = UserDetails.GetInstance().coins;
			game.Run("click 0_Join", "wait 2");
			// Joining costs 50 coins, records joinedTourId 1, turns on tournament mode and starts
			// fishing at location 14.
			Assert.Equal(coins - 50, UserDetails.GetInstance().coins);
			Assert.Equal(1, UserDetails.GetInstance().joinedTourId);
			Assert.True(GlobalVariables.GetInstance().isInTournament);
			Assert.Equal(14, GlobalVariables.GetInstance().locationId);
			game.Run("wait 2");
			// About four seconds after joining, the countdown must read 01:59:5x.
			Assert.Contains("TournamentTimer: 01:59:5", string.Join("\n", game.Show("Canvas/InGame")));

			game.Run("click Pause", "click Pause_MainMenu", "wait 2", "click Tournament", "wait 0.5", "click CloseBtn", "click Tournament", "wait 0.5");
			// The list shows the same remaining time as Duration, without a leading zero on the
			// hour.
			Assert.Contains("Duration: 1:59:5", string.Join("\n", game.Show("Canvas/Tournament")));
			coins = UserDetails.GetInstance().coins;
			// Rejoining reloads scene 1 without charging the fee again.
			game.Run("click 0_ReJoin", "wait 2");
			Assert.Equal(1, UnityEngine.Application.loadedLevel);
			Assert.Equal(coins, UserDetails.GetInstance().coins);

			game.Catch().Run("click Release", "wait 1", "click playerStandings", "wait 1");
			float weight = FishManager.GetInstance().caughtFishWeight;
			Assert.Contains("Name: YOU", game.Show("Canvas/TournamentDetails"));

			System.DateTime later = System.DateTime.UtcNow.AddHours(3);
			game.server.now = () => later;
			// later is fixed three hours ahead. Pausing and resuming with that clock makes the
			// game show the result screen.
			game.Run("click tourDetails_close", "pause", "resume", "wait 1");
			var result = game.Show("Canvas/TournamentResult(Clone)");
			Assert.Contains("PlayerRank: RANK : 1", result);
			Assert.Contains("PlayerScore: SCORE : " + weight, result);

			coins = UserDetails.GetInstance().coins;
			int reputation = UserDetails.GetInstance().reputation;
			game.Run("click tResult_close", "click TournamentRewardClaim", "wait 2");
			// Claiming pays 500 coins and 50 reputation, resets joinedTourId to -1 and returns to
			// scene 0.
			Assert.Equal(coins + 500, UserDetails.GetInstance().coins);
			Assert.Equal(reputation + 50, UserDetails.GetInstance().reputation);
			Assert.Equal(-1, UserDetails.GetInstance().joinedTourId);
			Assert.Equal(0, UnityEngine.Application.loadedLevel);
			game.NoExceptions();
		}
	}

	[Fact]
	public void ATournamentThatEndsBeforeARelaunchShowsItsResultAtHome()
	{
		using (Game game = new Game())
		{
			game.Player().Run("click Tournament", "wait 0.5", "click 0_Join", "wait 2");
			System.DateTime later = System.DateTime.UtcNow.AddHours(3);
			game.server.now = () => later;
			// With the server clock past the end, a relaunch shows the result at home instead of
			// in game.
			game.Launch().Run("wait 2");
			Assert.Contains("PlayerRank: RANK : 1", game.Show("Canvas/TournamentResult(Clone)"));
			game.Run("click tResult_close", "click TournamentRewardClaim", "wait 2");
			Assert.Equal(-1, UserDetails.GetInstance().joinedTourId);
			Assert.Equal(ScreenManager.UIScreens.HOME_SCAPE, ScreenManager.GetInstance().currentScreen);
			game.NoExceptions();
		}
	}

	[Fact]
	public void TheTournamentTimerCountsOnPastAnHour()
	{
		using (Game game = new Game())
		{
			System.DateTime joinAt = System.DateTime.UtcNow.AddMinutes(59).AddSeconds(57);
			// The lambda returns the same instant on every call. So the drop from 01:00:0x to
			// 00:59:5x over five waited seconds is counted by the game, and the hour digit must
			// roll back.
			game.server.now = () => joinAt;
			game.Player().Run("click Tournament", "wait 0.5", "click 0_Join", "wait 0.5");
			string first = game.Show("Canvas/InGame").Find(l => l.StartsWith("TournamentTimer: 01:00:0"));
			Assert.NotNull(first);
			game.Run("wait 5");
			string later = game.Show("Canvas/InGame").Find(l => l.StartsWith("TournamentTimer: "));
			Assert.StartsWith("TournamentTimer: 00:59:5", later);
			game.NoExceptions();
		}
	}

	[Fact]
	public void ALostConnectionInATournamentOffersTheWayHome()
	{
		using (Game game = new Game())
		{
			game.Player().Run("click Tournament", "wait 0.5", "click 0_Join", "wait 2");
			// Once the network is unreachable, 61 seconds in game bring up the connection-lost
			// popup. Its Pause_MainMenu button leads home.
			UnityEngine.Application.internetReachability = UnityEngine.NetworkReachability.NotReachable;
			game.Run("wait 61");
			Assert.Contains("Text: CONNECTION LOST |  TRY AGAIN LATER", game.Show());
			game.Run("click Pause_MainMenu", "wait 2");
			Assert.Equal(0, UnityEngine.Application.loadedLevel);
			Assert.Equal(ScreenManager.UIScreens.HOME_SCAPE, ScreenManager.GetInstance().currentScreen);
			game.NoExceptions();
		}
	}
}
