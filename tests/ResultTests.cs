/*
 * Covers what happens after a catch on the result screen. It checks the price, inventory string
 * and saved copy when a fish is kept, the reputation and xp when it is released, a badge paid on
 * the catch that reaches the bronze count, and a level-up with its reward screens. Most checks
 * compare UserDetails against values computed from XMLDetails and against the saved copy.
 */
using System.Linq;
using Xunit;

public class ResultTests
{
	[Fact]
	public void KeepingAFishStoresItWithItsSalePriceAndSavesIt()
	{
		using (Game game = new Game())
		{
			game.Player().GoFishing().Catch();
			int id = FishManager.GetInstance().caughtFishId;
			float weight = UserDetails.GetInstance().Truncate(FishManager.GetInstance().caughtFishWeight, 2);
			// The sale price is the weight truncated to two decimals times the fish's salePrice,
			// cut to an int. For example, 2.357 at a salePrice of 10 gives 2.35 × 10 = 23.5, which
			// becomes 23.
			int price = (int)(weight * XMLDetails.GetInstance().fishes[id].salePrice);
			Assert.Contains("CoinsValue: " + price + "*", game.Show("Canvas/ResultScreen/Panel/BG/KeepBG"));
			int xp = UserDetails.GetInstance().xp;

			game.Run("click Keep", "wait 1");
			// Each inventory entry is id#count#price#weight followed by a comma, with the weight
			// untruncated. A first kept fish gives, for example, "4#1#23#2.357,".
			Assert.Equal(id + "#1#" + price + "#" + FishManager.GetInstance().caughtFishWeight + ",", UserDetails.GetInstance().inventoryCaughtFishes);
			Assert.Equal(1, UserDetails.GetInstance().invFishCount);
			Assert.Equal(xp + XMLDetails.GetInstance().fishes[id].xpAwardAvg, UserDetails.GetInstance().xp);
			Assert.Equal(GameManager.GameState.IN_GAME, GameManager.GetInstance().GetGameState());
			// The saved copy equals the in-memory string right after Keep, so keeping a fish saves
			// at once.
			Assert.Equal(UserDetails.GetInstance().inventoryCaughtFishes, game.Saved("inventoryCaughtFishes"));

			// Setting the count to capacity forces the full-inventory dialog on the next Keep
			// without catching that many fish.
			UserDetails.GetInstance().invFishCount = UserDetails.GetInstance().maxInvFishCapacity;
			game.Catch().Run("click Keep");
			Assert.Contains("Text: Inventory full! Would you like to:", game.Show());
			game.Run("click gotoInventory", "wait 0.5");
			Assert.Equal(ScreenManager.UIScreens.STORE, ScreenManager.GetInstance().currentScreen);
			Assert.Contains("InventoryItemsScrollRect", game.Show("Canvas/Store"));
			game.NoExceptions();
		}
	}

	[Fact]
	public void ReleasingAFishEarnsReputationAndXp()
	{
		using (Game game = new Game())
		{
			game.Player().GoFishing().Catch();
			int id = FishManager.GetInstance().caughtFishId;
			int award = XMLDetails.GetInstance().fishes[id].xpAwardAvg;
			game.Run("click Release", "wait 1");
			// Release gives half the xp award, rounded up, as reputation. An award of 7 gives (7 +
			// 1) / 2 = 4, and an award of 6 gives 3. The xp assertion expects 10 before the catch
			// plus the whole award.
			Assert.Equal((award + 1) / 2, UserDetails.GetInstance().reputation);
			Assert.Equal(10 + award, UserDetails.GetInstance().xp);
			Assert.Equal("", UserDetails.GetInstance().inventoryCaughtFishes);
			Assert.Equal(UserDetails.GetInstance().reputation.ToString(), game.Saved("reputation"));
			game.NoExceptions();
		}
	}

	[Fact]
	public void TheCatchThatReachesTheBronzeCountPaysTheBadge()
	{
		using (Game game = new Game())
		{
			game.Player();
			// Every fish is set one below its bronze count, so whichever species is caught reaches
			// the count with this catch.
			foreach (XMLDetails.FishDetails fish in XMLDetails.GetInstance().fishes) fish.catchCount = fish.bronzeBadgeCount - 1;
			game.GoFishing().Catch();
			int coins = UserDetails.GetInstance().coins;
			XMLDetails.FishDetails caught = XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId];
			game.Run("click Release", "wait 1");
			Assert.Equal(coins + caught.bronzeBadgeReward, UserDetails.GetInstance().coins);
			Assert.Contains("Text: BRONZE", game.Show("Canvas/BadgeUnlock"));
			game.Run("click Badge_Collect");
			Assert.DoesNotContain("Text: BRONZE", game.Show("Canvas/BadgeUnlock"));
			game.Run("click FishStats", "wait 0.5");
			var row = game.Show("Canvas/Stats/StatsList/List/" + caught.displayName);
			Assert.Contains("BronzeBadge", row);
			Assert.DoesNotContain("SilverBadge", row);
			game.Run("click CloseBtn");
			Assert.Equal(ScreenManager.UIScreens.IN_GAME, ScreenManager.GetInstance().currentScreen);
			game.NoExceptions();
		}
	}

	[Fact]
	public void XpPastTheLevelsTotalLevelsUpAndCreditsTheRewards()
	{
		using (Game game = new Game())
		{
			game.Player();
			// Entry 2 holds the rewards checked for reaching level 2. xp is set one below entry
			// 1's total so that a single catch crosses it. Energy is lowered to 5 so the refill to
			// the new maxEnergy is visible.
			XMLDetails.LevelUpDetails next = XMLDetails.GetInstance().levelUpDetails[2];
			UserDetails.GetInstance().playerEnergy = 5;
			UserDetails.GetInstance().xp = XMLDetails.GetInstance().levelUpDetails[1].totalXpReq - 1;
			game.GoFishing().Catch();
			int coins = UserDetails.GetInstance().coins;
			game.Run("click Release", "wait 1");
			Assert.Equal(2, UserDetails.GetInstance().levelNo);
			Assert.Equal(ScreenManager.UIScreens.LEVEL_UP, ScreenManager.GetInstance().currentScreen);
			int reputation = UserDetails.GetInstance().reputation;
			game.Run("wait 1");
			Assert.Contains("LevelName: " + next.title, game.Show("Canvas/LevelUp_Reward(Clone)"));
			game.Run("click awesome", "wait 0.5");
			Assert.Equal(coins + next.coinsAwarded, UserDetails.GetInstance().coins);
			Assert.Equal(reputation + next.reputationAwarded, UserDetails.GetInstance().reputation);
			Assert.Equal(next.energyCapacity, UserDetails.GetInstance().maxEnergy);
			Assert.Equal(UserDetails.GetInstance().maxEnergy, UserDetails.GetInstance().playerEnergy);
			// Saved values are text, so the expected coins are turned into a string by adding "".
			Assert.Equal(next.coinsAwarded + coins + "", game.Saved("coins"));
			Assert.Contains("Text: Red Hat Creek", game.Show("Canvas/LevelUp_Unlocked(Clone)"));
			// The awesome clicks step through the rewards, then the unlocked location, then the
			// unlocked fish, before play resumes.
			game.Run("click awesome", "wait 0.5");
			Assert.Contains("Text: Rainbow Trout", game.Show("Canvas/LevelUp_Unlocked(Clone)"));
			game.Run("click awesome", "wait 0.5");
			Assert.Equal(GameManager.GameState.IN_GAME, GameManager.GetInstance().GetGameState());

			// The last level has none above it to reach.
			int last = XMLDetails.GetInstance().levelUpDetails.Count - 1;
			UserDetails.GetInstance().levelNo = last;
			// Even with xp past the last level's total, levelNo must stay at last and no LEVEL_UP
			// screen appears.
			UserDetails.GetInstance().xp = XMLDetails.GetInstance().levelUpDetails[last].totalXpReq + 1;
			game.Catch().Run("click Release", "wait 1");
			Assert.Equal(last, UserDetails.GetInstance().levelNo);
			Assert.NotEqual(ScreenManager.UIScreens.LEVEL_UP, ScreenManager.GetInstance().currentScreen);
			game.NoExceptions();
		}
	}
}
