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
			Assert.Equal(9f, UserDetails.GetInstance().playerEnergy);
			game.ReelIn();

			Assert.Equal(GameManager.GameState.GAMEOVER, GameManager.GetInstance().GetGameState());
			Assert.Equal(ScreenManager.UIScreens.RESULTSCREEN, ScreenManager.GetInstance().currentScreen);
			XMLDetails.FishDetails fish = XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId];
			Assert.Equal(1, fish.catchCount);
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
			UserDetails.GetInstance().purchasedBaits += "1,";
			UserDetails.GetInstance().purchasedHooks += "2,";
			UserDetails.GetInstance().selectedBait = 1;
			UserDetails.GetInstance().selectedHook = 2;
			game.GoFishing().Cast();
			Assert.True(game.WaitFor(() => FishManager.GetInstance().isHooked));
			game.Run("hold 622 878 2.5");

			Assert.False(FishManager.GetInstance().isHooked);
			Assert.Equal(GameManager.GameState.IN_GAME, GameManager.GetInstance().GetGameState());
			Assert.Contains("InGameMessage: Line Snapped", game.Show("Canvas/InGameMessage"));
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
			Assert.True(game.WaitFor(() => !FishManager.GetInstance().isHooked, 15));

			Assert.Equal(GameManager.GameState.IN_GAME, GameManager.GetInstance().GetGameState());
			Assert.Equal(0, XMLDetails.GetInstance().fishes[fishId].catchCount);
			Assert.Equal(0, UserDetails.GetInstance().selectedBait);
			game.NoExceptions();
		}
	}
}
