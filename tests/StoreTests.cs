/*
 * Covers buying and selling. It checks a bait pack and food that persist across a quit and
 * relaunch, a refused rod that changes nothing, and a coin pack that fails unpaid and is credited
 * once the billing stub pays. It also checks that selling a kept fish pays its stored price and
 * frees aquarium room. Each check compares UserDetails with XMLDetails prices and with the saved
 * copy.
 */
using System.Linq;
using Xunit;

public class StoreTests
{
	[Fact]
	public void ABaitPackAndFoodAreBoughtAndKeptAfterARelaunch()
	{
		using (Game game = new Game())
		{
			game.Player().Run("click Store", "click ShopTab", "click Bait");
			Assert.Contains("Name: Shrimp", game.Show("Canvas/Store/StoreItemsScrollRect/BaitList/3_Bait"));
			int coins = UserDetails.GetInstance().coins, price = XMLDetails.GetInstance().baits[3].coins;
			game.Run("click 3_Bait");
			// The pack price shown is nine times the unit price, followed by two spaces and
			// "coins".
			Assert.Contains("Value2: " + price * 9 + "  coins", game.Show("Canvas/Popup_market(Clone)"));
			game.Run("click Buy10", "wait 0.5");

			Assert.Equal(coins - price * 9, UserDetails.GetInstance().coins);
			Assert.Equal(10, UserDetails.GetInstance().purchasedBaits.Split(',').Count(b => b == "3"));
			Assert.Equal(3, UserDetails.GetInstance().selectedBait);
			Assert.Equal(UserDetails.GetInstance().purchasedBaits, game.Saved("purchaseBaits"));

			// Energy is set to 1 so that the food's gain is measured from a known base.
			UserDetails.GetInstance().playerEnergy = 1;
			coins = UserDetails.GetInstance().coins;
			// "quit" ends the run right after the purchase. The relaunch still shows coins reduced
			// by the food's price, so the purchase was saved before quitting.
			game.Run("click Popup_ok", "click Food", "click 0_Food", "click Store_Purchase_Yes", "wait 0.5", "quit");
			Assert.Equal(1 + XMLDetails.GetInstance().food[0].energy, UserDetails.GetInstance().playerEnergy);
			game.Launch();
			Assert.Equal(coins - XMLDetails.GetInstance().food[0].coins, UserDetails.GetInstance().coins);
			game.NoExceptions();
		}
	}

	[Fact]
	public void TooFewCoinsRefusesARodAndChangesNothing()
	{
		using (Game game = new Game())
		{
			game.Player();
			UserDetails.GetInstance().coins = 100;
			game.Run("click Store", "click ShopTab", "click Rod", "click 15_Rod");
			Assert.Contains("Text: Confirm Purchase?", game.Show());
			game.Run("click Store_Purchase_Yes");
			Assert.Contains(game.Show(), l => l.Contains("ENOUGH COINS"));
			Assert.Equal(100, UserDetails.GetInstance().coins);
			// purchasedRods stays "0," with rod 0 selected, so the refused purchase neither added
			// nor equipped rod 15.
			Assert.Equal("0,", UserDetails.GetInstance().purchasedRods);
			Assert.Equal(0, UserDetails.GetInstance().selectedRod);
			game.NoExceptions();
		}
	}

	[Fact]
	public void ACoinPackIsRefusedUnpaidAndCreditedWhenPaidInTheSecondStoreBuilt()
	{
		using (Game game = new Game())
		{
			game.Player().Run("click Store", "click ShopTab", "click BuyCoins");
			Assert.Contains("Description: 3500 coins", game.Show("Canvas/Store/BuyCoinsPanel"));
			// Closing the panel opened from home returns to HOME_SCAPE. The Coins button in game
			// then builds the store a second time.
			game.Run("click CloseBtn");
			Assert.Equal(ScreenManager.UIScreens.HOME_SCAPE, ScreenManager.GetInstance().currentScreen);
			game.GoFishing().Run("click Coins");
			var panel = game.Show("Canvas/Store/BuyCoinsPanel");
			Assert.Contains("Description: 3500 coins", panel);
			Assert.Contains("Text: $2.99", panel);
			int coins = UserDetails.GetInstance().coins;
			// No purchase has been prepared as paid, so BuyCoins1 fails and coins stay the same.
			game.Run("click BuyCoins1", "wait 0.2");
			Assert.Contains("Text: PURCHASE FAILED", game.Show());
			Assert.Equal(coins, UserDetails.GetInstance().coins);

			game.Run("click Popup_ok");
			// PayNextPurchase makes the next purchase succeed, which credits 3500 coins and saves
			// the new total.
			Prime31.GoogleIAB.PayNextPurchase();
			game.Run("click BuyCoins1", "wait 0.2");
			Assert.Contains("Text: PURCHASE SUCCESS", game.Show());
			Assert.Equal(coins + 3500, UserDetails.GetInstance().coins);
			Assert.Equal(UserDetails.GetInstance().coins.ToString(), game.Saved("coins"));
			game.NoExceptions();
		}
	}

	[Fact]
	public void AKeptFishSellsForItsStoredPriceAndFreesAquariumRoom()
	{
		using (Game game = new Game())
		{
			game.Player();
			// The entry holds fish 1 with a count of 2, a stored price of 25 and a weight of 9.5.
			UserDetails.GetInstance().inventoryCaughtFishes = "1#2#25#9.5,";
			UserDetails.GetInstance().invFishCount = 2;
			int coins = UserDetails.GetInstance().coins;
			game.Run("click Utils_inventory", "click Fishes");
			Assert.Contains("Name: Largemouth Bass", game.Show("Canvas/Store/InventoryItemsScrollRect/FishList"));
			game.Run("click SellBtn");
			// Selling one of the two pays 25 / 2 = 12. The entry keeps the remainder, 13, and the
			// weight is halved to 4.75.
			Assert.Equal(coins + 12, UserDetails.GetInstance().coins);
			Assert.Equal("1#1#13#4.75,", UserDetails.GetInstance().inventoryCaughtFishes);
			Assert.Equal(1, UserDetails.GetInstance().invFishCount);
			game.Run("click SellBtn");
			// The second sale pays the remaining 13, for 25 in total, and removes the entry along
			// with its trailing comma.
			Assert.Equal(coins + 25, UserDetails.GetInstance().coins);
			Assert.Equal("", UserDetails.GetInstance().inventoryCaughtFishes);
			Assert.Equal(0, UserDetails.GetInstance().invFishCount);
			Assert.Equal("", game.Saved("inventoryCaughtFishes"));
			game.Run("click CloseBtn");
			Assert.Equal(ScreenManager.UIScreens.HOME_SCAPE, ScreenManager.GetInstance().currentScreen);
			game.NoExceptions();
		}
	}
}
