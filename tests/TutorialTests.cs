/*
 * Plays a fresh launch through the whole tutorial: it taps past the intro messages, opens a
 * fishing spot, casts and lands a fish, then releases it. It finishes by checking that the
 * completion flag and xp are set both in memory and in saved storage.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// Reads the Tutorial singleton's private isDisplayed flag by reflection, so the play loop can
	/// tell when a message is waiting for a tap.
	/// </summary>
	static bool Shown() { return (bool)typeof(Tutorial).GetField("isDisplayed", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Tutorial.instance); }

	[Fact]
	public void ANewPlayerIsWalkedThroughToTheFirstReleaseAndTheTutorialIsSaved()
	{
		using (Game game = new Game())
		{
			game.Launch();
			Assert.Contains("Message: Hello there! Welcome to FishPro.", game.Show("Canvas/Tutorial"));
			for (int i = 0; i < 9; i++) game.Run("tap 300 300", "wait 0.2");
			Assert.Contains("Message: Now without wasting time, let's go fishing!", game.Show("Canvas/Tutorial"));
			game.Run("click GoFishing", "wait 0.3", "click Newbie_Shallows", "wait 0.3", "click GoFishing", "wait 2");
			Assert.Contains("Message: Flick the device to cast the line", game.Show("Canvas/Tutorial"));

			game.Cast();
			// With at most 200 passes of 0.3 seconds, the catch gets about 60 seconds; a shown
			// message is dismissed first, and reeling happens only while tension is under 250.
			for (int i = 0; i < 200 && GameManager.GetInstance().GetGameState() != GameManager.GameState.GAMEOVER; i++)
			{
				if (Shown()) game.Run("tap 300 300");
				else if (FishManager.GetInstance().isHooked) game.Run(game.Tension() < 250 ? "hold 622 878 0.3" : "wait 0.3");
				else game.Run("wait 0.3");
			}
			Assert.Equal(GameManager.GameState.GAMEOVER, GameManager.GetInstance().GetGameState());
			game.Run("wait 0.5");
			Assert.Contains("Message: Fish can be kept and sold from your inventory to earn coins. But, I'd really rather see you release 'em and keep 'em swimming!", game.Show("Canvas/Tutorial"));
			game.Run("click Release", "wait 0.5");
			// Taps through the closing messages until the completion flag flips, giving up after
			// 20 taps.
			for (int i = 0; i < 20 && UserDetails.GetInstance().isTutorialComplete == 0; i++) game.Run("tap 300 300", "wait 0.3");

			Assert.Equal(1, UserDetails.GetInstance().isTutorialComplete);
			// Also checks the flag in PlayerPrefs, so completion is persisted and not only held in
			// memory.
			Assert.Equal(1, PlayerPrefs.GetInt("isTutorialComplete"));
			Assert.True(UserDetails.GetInstance().xp > 0);
			Assert.Equal(UserDetails.GetInstance().xp.ToString(), game.Saved("xp"));
			game.NoExceptions();
		}
	}
}
