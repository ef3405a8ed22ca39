/*
 * Exercises navigation from home. It covers the map with its location popup and lock, the pause
 * menu's resume and exits, and the help screen's tackle purchases. It also checks how camera drags
 * behave on home, in the aquarium and at a fishing spot. Each test starts from a fresh player via
 * Player() and checks the resulting scene index, screen, game state and camera through the game's
 * own singletons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapAndMenuTests
{
	[Fact]
	public void TheMapShowsASpotsDetailsAndALockedSpotStaysHome()
	{
		using (Game game = new Game())
		{
			// Kingfish Reef's popup reports unlock level 9, above a new player's level, so
			// GoFishing from it must leave loadedLevel at 0.
			game.Player().Run("click GoFishing", "click Kingfish_Reef");
			var popup = game.Show("Canvas/Map/LocationDetailsPopup");
			Assert.Contains("LocationName: Kingfish Reef", popup);
			Assert.Contains("WaterType: Salt Water", popup);
			Assert.Contains("UnlockLevel: 9", popup);
			Assert.Contains("Fish0: King Mackerel", popup);
			Assert.Contains("Text: Locked", popup);
			game.Run("click GoFishing", "wait 1");
			Assert.Equal(0, Application.loadedLevel);

			// Newbie Shallows is open, so this time scene 1 loads with locationId 14 and full
			// energy.
			game.Run("click PopupClose", "click Newbie_Shallows", "click GoFishing", "wait 2");
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(14, GlobalVariables.GetInstance().locationId);
			Assert.Equal(ScreenManager.UIScreens.IN_GAME, ScreenManager.GetInstance().currentScreen);
			Assert.Contains("Text: 10/10", game.Show("Canvas/InGame/Stats"));
			game.NoExceptions();
		}
	}

	[Fact]
	public void ThePauseMenuResumesAndLeavesForHomeOrTheMap()
	{
		using (Game game = new Game())
		{
			game.Player().GoFishing().Run("click Pause");
			Assert.Equal(GameManager.GameState.PAUSED, GameManager.GetInstance().GetGameState());
			// Pausing stops game time by setting timeScale to 0. Escape resumes and restores it to
			// 1.
			Assert.Equal(0f, Time.timeScale);
			game.Run("key Escape");
			Assert.Equal(GameManager.GameState.IN_GAME, GameManager.GetInstance().GetGameState());
			Assert.Equal(1f, Time.timeScale);

			game.Run("key Escape", "click Pause_Settings");
			Assert.Equal(ScreenManager.UIScreens.SETTINGS, ScreenManager.GetInstance().currentScreen);
			game.Run("click CloseBtn", "click Pause_Map", "wait 2");
			Assert.Equal(0, Application.loadedLevel);
			Assert.Equal(ScreenManager.UIScreens.MAP_SELECTION, ScreenManager.GetInstance().currentScreen);

			game.Run("click Newbie_Shallows", "click GoFishing", "wait 2", "click Pause", "click Pause_MainMenu", "wait 2");
			Assert.Equal(0, Application.loadedLevel);
			Assert.Equal(ScreenManager.UIScreens.HOME_SCAPE, ScreenManager.GetInstance().currentScreen);
			game.NoExceptions();
		}
	}

	[Fact]
	public void HelpMeFishFromHomeShowsTheSpotsTackleEquipsOwnedAndBuysMissing()
	{
		using (Game game = new Game())
		{
			game.Player().Run("click HelpBtn", "wait 0.5");
			// The help button picks locationId 9 from home. The list shows that spot's fish and
			// tackle but not the starter combo.
			Assert.Equal(9, GlobalVariables.GetInstance().locationId);
			var shown = game.Show("UI_HelpMeFish");
			Assert.Contains("Label: Largemouth Bass", shown);
			Assert.Contains("Name: Minnow", shown);
			Assert.DoesNotContain("Name: Basic Ultralight Spin Casting Combo", shown);

			int coins = UserDetails.GetInstance().coins;
			game.Run("click 2_1_Bait", "click Buy10");
			// Buy10 gives ten baits for nine times the unit price. At a price of 5, 45 coins buy
			// ten entries of "2" in purchasedBaits, and that bait becomes selected.
			Assert.Equal(coins - 9 * XMLDetails.GetInstance().baits[2].coins, UserDetails.GetInstance().coins);
			Assert.Equal(10, UserDetails.GetInstance().purchasedBaits.Split(',').Count(b => b == "2"));
			Assert.Equal(2, UserDetails.GetInstance().selectedBait);

			game.Run("click Popup_ok", "click 0_0_Bait");
			Assert.Equal(0, UserDetails.GetInstance().selectedBait);

			// With only 100 coins the rod is refused. Coins stay at 100 and an ENOUGH COINS
			// message appears.
			UserDetails.GetInstance().coins = 100;
			game.Run("click 8_5_Rod", "click Help_Purchase_Yes");
			Assert.Equal(100, UserDetails.GetInstance().coins);
			Assert.Contains(game.Show(), l => l.Contains("ENOUGH COINS"));
			game.NoExceptions();
		}
	}

	[Fact]
	public void DragsPanTheHomeAndAquariumAndHomeAgainAndTurnTheSpotViewUntilTheCast()
	{
		using (Game game = new Game())
		{
			game.Player().Run("wait 1");
			Vector3 start = Camera.main.transform.position, home = start;
			// A drag on the home view must move the camera right and up by at least half a unit,
			// within the ranges. It must not change the screen or open a popup.
			game.Run("drag 300 300 500 500 1", "wait 1");
			Vector3 moved = Camera.main.transform.position;
			Assert.InRange(moved.x - start.x, 0.5f, 5f);
			Assert.InRange(moved.y, start.y + 0.5f, 10f);
			Assert.Equal(ScreenManager.UIScreens.HOME_SCAPE, ScreenManager.GetInstance().currentScreen);
			Assert.False(GameManager.GetInstance().IsPopupVisible());

			game.Run("click Aquarium", "wait 3");
			start = Camera.main.transform.position;
			game.Run("drag 500 500 300 500 1", "wait 1");
			// In the aquarium, a leftward drag must move the camera left by at least half a unit
			// without passing the lower bound.
			Assert.InRange(Camera.main.transform.position.x, -487.2f, start.x - 0.5f);
			game.Run("click Region_close", "wait 1");
			Assert.Equal(ScreenManager.UIScreens.HOME_SCAPE, ScreenManager.GetInstance().currentScreen);
			// Back at the hut's view, not where the aquarium's drag left off.
			Assert.Equal(home, Camera.main.transform.position);
			start = Camera.main.transform.position;
			game.Run("drag 300 300 500 500 1", "wait 1");
			Assert.InRange(Camera.main.transform.position.x - start.x, 0.5f, 5f);

			game.GoFishing();
			CameraController view = Camera.main.GetComponent<CameraController>();
			game.Run("drag 200 500 600 500 1");
			// 400 pixels of a 768 wide screen, at the turn speed of 3 degrees a screen width.
			Assert.Equal(180 + 400f / 768 * 3, Camera.main.transform.eulerAngles.y, 0.01f);
			float turned = view.camRotationBeforeCasting.y;
			game.Cast().Run("drag 200 500 600 500 1");
			// After Cast, the same drag must leave camRotationBeforeCasting where the earlier drag
			// left it, so the view stops turning once the line is out.
			Assert.Equal(turned, view.camRotationBeforeCasting.y);
			game.NoExceptions();
		}
	}
}
