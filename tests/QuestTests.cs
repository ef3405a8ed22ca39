/*
 * Follows the quest chain. Two catches complete the first quest, pay its coin reward and advance
 * questId. A skip is refused when coins run short and charges its cost when they are enough.
 */
using System.Reflection;
using Xunit;

public class QuestTests
{
	/// <summary>
	/// Reads QuestManager's private instance field by reflection, because the tests check questId,
	/// which is not public.
	/// </summary>
	static object Quest(string field) { return typeof(QuestManager).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(QuestManager.GetInstance()); }

	[Fact]
	public void CatchesCompleteTheQuestPayItsRewardsAndBringTheNextOne()
	{
		using (Game game = new Game())
		{
			game.Player();
			Assert.Equal(1, Quest("questId"));
			Assert.True(QuestManager.GetInstance().IsNewQuestAvailable);
			game.Run("click Quest");
			var popup = game.Show("Canvas/QuestPopup(Clone)");
			Assert.Contains("HeadingText: First Catches", popup);
			Assert.Contains("Text: 0/2", popup);
			Assert.Contains("CoinsValue: 100", popup);
			game.Run("click CloseBtn");

			game.GoFishing().Catch().Run("click Release", "wait 3");
			// The coin count is taken after the first catch, so the next assertion measures only
			// the reward paid when the second catch completes the quest.
			int coins = UserDetails.GetInstance().coins, xp = UserDetails.GetInstance().xp;
			game.Catch().Run("click Release", "wait 0.5");
			Assert.Contains("Coins: 100", game.Show("Canvas/questCompletePopup(Clone)"));
			Assert.Equal(coins + 100, UserDetails.GetInstance().coins);
			game.Run("click Quest_OK", "wait 0.5");
			Assert.Equal(2, Quest("questId"));
			game.NoExceptions();
		}
	}

	[Fact]
	public void SkippingPaysItsCostForTheNextQuestAndIsRefusedWithTooFewCoins()
	{
		using (Game game = new Game())
		{
			game.Player();
			UserDetails.GetInstance().coins = 40;
			game.Run("click Quest", "click SkipButton");
			Assert.Contains(game.Show(), l => l.Contains("ENOUGH COINS"));
			Assert.Equal(1, Quest("questId"));

			UserDetails.GetInstance().coins = 1000;
			game.Run("click Popup_ok", "click SkipButton", "wait 0.5");
			// Going from 1000 to 950 means a skip costs 50. With 40 coins the skip was refused and
			// questId stayed at 1.
			Assert.Equal(950, UserDetails.GetInstance().coins);
			Assert.Equal(2, Quest("questId"));
			game.Run("click Quest");
			Assert.Contains("HeadingText: Bait Shopping", game.Show("Canvas/QuestPopup(Clone)"));
			game.NoExceptions();
		}
	}
}
