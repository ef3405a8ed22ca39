/*
 * Plays whole fishing rounds through the Game harness and checks the game's singletons after each
 * one: a catch reeled in to the result screen, a line snapped by holding the reel too long, and a
 * fish left to escape. It also checks a cast refused without bait or energy, a button-mode cast, a
 * hook worn out at its usage limit and energy refilling over time. Each test starts a fresh Game,
 * acts through host commands and ends by asserting that no exception was logged.
 */
using Xunit;

public class FishingTests
{
	[Fact]
	public void ACastFishBitesAndIsReeledInToTheResult()
	{
		using (Game game = new Game())
		{
			game.Player().GoFishing().Cast();
			Assert.True(game.WaitFor(() => FishManager.GetInstance().isHooked));
			// The cast has already spent one point of energy.
			Assert.Equal(9f, UserDetails.GetInstance().playerEnergy);
			game.ReelIn();

			Assert.Equal(GameManager.GameState.GAMEOVER, GameManager.GetInstance().GetGameState());
			Assert.Equal(ScreenManager.UIScreens.RESULTSCREEN, ScreenManager.GetInstance().currentScreen);
			XMLDetails.FishDetails fish = XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId];
			Assert.Equal(1, fish.catchCount);
			// On a first catch, the species' record weight is this fish's weight.
			Assert.Equal(FishManager.GetInstance().caughtFishWeight, fish.maxWeightCaught);
			game.NoExceptions();
		}
	}

	[Fact]
	public void TooMuchTensionSnapsTheLineAndLosesTheBaitAndItsHook()
	{
		using (Game game = new Game())
		{
			game.Player();
			// The inventories are comma-separated id lists that start as "0,", so these calls add
			// bait 1 and hook 2.
			UserDetails.GetInstance().purchasedBaits += "1,";
			UserDetails.GetInstance().purchasedHooks += "2,";
			UserDetails.GetInstance().selectedBait = 1;
			UserDetails.GetInstance().selectedHook = 2;
			game.GoFishing().Cast();
			Assert.True(game.WaitFor(() => FishManager.GetInstance().isHooked));
			// One unbroken 2.5-second hold on the reel button at 622,878 drives the tension past
			// its limit, where ReelIn's short pulls would not.
			game.Run("hold 622 878 2.5");

			Assert.False(FishManager.GetInstance().isHooked);
			Assert.Equal(GameManager.GameState.IN_GAME, GameManager.GetInstance().GetGameState());
			Assert.Contains("InGameMessage: Line Snapped", game.Show("Canvas/InGameMessage"));
			// Both items that were on the line are gone: the bait selection drops to -1, for none,
			// while the hook selection falls back to hook 0.
			Assert.Equal("0,", UserDetails.GetInstance().purchasedBaits);
			Assert.Equal(-1, UserDetails.GetInstance().selectedBait);
			Assert.Equal("0,", UserDetails.GetInstance().purchasedHooks);
			Assert.Equal(0, UserDetails.GetInstance().selectedHook);
			game.NoExceptions();
		}
	}

	[Fact]
	public void LettingTheFishRunLetsItEscapeWithTheTackleKept()
	{
		using (Game game = new Game())
		{
			game.Player().GoFishing().Cast();
			Assert.True(game.WaitFor(() => FishManager.GetInstance().isHooked));
			int fishId = FishManager.GetInstance().caughtFishId;
			// With no reeling, the fish gets free on its own within 15 seconds.
			Assert.True(game.WaitFor(() => !FishManager.GetInstance().isHooked, 15));

			Assert.Equal(GameManager.GameState.IN_GAME, GameManager.GetInstance().GetGameState());
			Assert.Equal(0, XMLDetails.GetInstance().fishes[fishId].catchCount);
			// Bait 0 is still selected, so an escape costs no tackle.
			Assert.Equal(0, UserDetails.GetInstance().selectedBait);
			game.NoExceptions();
		}
	}
}

public class CastingTests
{
	[Fact]
	public void ACastNeedsBaitAndEnergyAndTheButtonModeCastsOnRelease()
	{
		using (Game game = new Game())
		{
			game.Player().GoFishing();
			// With -1, no bait is attached.
			UserDetails.GetInstance().selectedBait = -1;
			game.Cast();
			Assert.Contains("InGameMessage: Attach Bait/Lure to cast.", game.Show("Canvas/InGameMessage"));
			// The underwater view stays off, so no cast took place.
			Assert.False(GlobalVariables.GetInstance().isUnderWaterEnabled);

			UserDetails.GetInstance().selectedBait = 0;
			UserDetails.GetInstance().playerEnergy = 0;
			game.Run("wait 3").Cast();
			Assert.Contains(game.Show(), l => l.Contains("ENOUGH ENERGY"));
			game.Run("click Popup_ok");

			UserDetails.GetInstance().playerEnergy = 5;
			UserDetails.GetInstance().castingStatus = "BUTTON";
			// In BUTTON mode a press on the button at 112,907 casts on release; the 2 seconds of
			// waiting let the cast land.
			game.Run("hold 112 907 1", "wait 2");
			Assert.True(GlobalVariables.GetInstance().isUnderWaterEnabled);
			// The cast costs one point, from 5 to 4.
			Assert.Equal(4f, UserDetails.GetInstance().playerEnergy);
			game.NoExceptions();
		}
	}

	[Fact]
	public void AHookAtItsUsageLimitWearsOutAndLeavesTheInventory()
	{
		using (Game game = new Game())
		{
			game.Player();
			UserDetails.GetInstance().purchasedBaits += "1,1,";
			UserDetails.GetInstance().purchasedHooks += "2,";
			UserDetails.GetInstance().selectedBait = 1;
			UserDetails.GetInstance().selectedHook = 2;
			// One use short of the limit, so this catch's use wears the hook out.
			XMLDetails.GetInstance().hooks[2].usageCount = XMLDetails.GetInstance().hooks[2].usageLimit - 1;
			game.GoFishing().Catch().Run("click Release");
			Assert.Equal("0,", UserDetails.GetInstance().purchasedHooks);
			Assert.Equal(0, UserDetails.GetInstance().selectedHook);
			Assert.Contains("Text: Size 1 J Hook Hook wore out and has been removed from inventory", game.Show());
			game.NoExceptions();
		}
	}

	[Fact]
	public void EnergyRefillsAPointEveryTwoMinutes()
	{
		using (Game game = new Game())
		{
			game.Player();
			UserDetails.GetInstance().playerEnergy = 3;
			// Just past two minutes gives one point, from 3 to 4.
			game.Run("wait 121");
			Assert.Equal(4f, UserDetails.GetInstance().playerEnergy);
			game.NoExceptions();
		}
	}
}
