/*
 * Drives the home screens through the Game harness and checks both the game's singletons and what
 * the local server stored for the player. It covers settings toggles with a failed and retried
 * save, credits reached from home and from the pause menu, and character choice. It also covers
 * hut and home purchases, a bait and a fish mounted on the hut wall, and the energy reminder
 * scheduled on pause and settled on resume. A relaunch within a test checks that the choices
 * survive a new start.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests
{
	[Fact]
	public void ASettingsToggleChangesTheSoundAndIsSavedAndCreditsReturnToSettingsAtHomeAndTheSpot()
	{
		using (Game game = new Game())
		{
			game.Player().Run("click Settings", "click MusicBtn");
			Assert.Equal("OFF", UserDetails.GetInstance().musicStaus);
			Assert.True(SoundManager._instance.GetComponent<AudioSource>().mute);
			Assert.Equal("OFF", game.Saved("musicStatus"));
			// CastingBtn switches the casting mode, and the server copy shows BUTTON.
			game.Run("click CastingBtn");
			Assert.Equal("BUTTON", game.Saved("castingStatus"));

			game.Run("click Credits", "wait 0.5");
			Assert.Contains(game.Show("Canvas/Credits"), l => l.StartsWith("credits: Game Design |  | The design team"));
			// Escape leaves the credits for settings, just as Credits_close does below.
			game.Run("key Escape");
			Assert.Equal(ScreenManager.UIScreens.SETTINGS, ScreenManager.GetInstance().currentScreen);
			game.Run("click Credits", "click Credits_close");
			Assert.Equal(ScreenManager.UIScreens.SETTINGS, ScreenManager.GetInstance().currentScreen);
			game.Run("click CloseBtn");
			Assert.Equal(ScreenManager.UIScreens.HOME_SCAPE, ScreenManager.GetInstance().currentScreen);

			string server = Server.urlPrelink;
			// Port 1 on loopback has no server listening, so the SFX save fails, the retry prompt
			// shows and the server copy stays ON.
			Server.urlPrelink = "http://127.0.0.1:1/gameAPI/v2/";
			game.Run("click Settings", "click SFXBtn", "wait 0.5");
			Assert.Contains("Text: Unable to send data to server. Please retry.", game.Show());
			Assert.Equal("ON", game.Saved("sfxStatus"));
			Server.urlPrelink = server;
			// With the URL restored, the retry resends the save, and the server now has OFF.
			game.Run("click UserDetails_Retry", "wait 0.5");
			Assert.Equal("OFF", game.Saved("sfxStatus"));

			// A relaunch on the same device reads the music setting back and mutes the audio
			// again.
			game.Launch();
			Assert.Equal("OFF", UserDetails.GetInstance().musicStaus);
			Assert.True(SoundManager._instance.GetComponent<AudioSource>().mute);
			game.GoFishing().Run("click Pause", "click Pause_Settings", "click Credits", "wait 0.5");
			// At the fishing spot the credits sit under UI_Credits, not Canvas/Credits, yet
			// closing them still returns to settings.
			Assert.Contains(game.Show("UI_Credits"), l => l.StartsWith("credits: Game Design"));
			game.Run("click Credits_close");
			Assert.Equal(ScreenManager.UIScreens.SETTINGS, ScreenManager.GetInstance().currentScreen);
			game.NoExceptions();
		}
	}

	[Fact]
	public void AnotherCharacterIsSelectedSavedAndShownAtHome()
	{
		using (Game game = new Game())
		{
			game.Player().Run("click char_selection", "click CharacterTab", "click FemaleButton", "click NextButton", "click SelectCharButton", "wait 0.5");
			Assert.Equal("Woman_char", GlobalVariables.GetInstance().selected_avatarName);
			Assert.Equal("Woman_char", game.Saved("avatarName"));
			Assert.Equal(ScreenManager.UIScreens.HOME_SCAPE, ScreenManager.GetInstance().currentScreen);
			// The home scene now holds a clone of the chosen character.
			Assert.Contains("Woman_char(Clone)", game.Show("HomeScape"));
			// Escape from the character screen goes straight back home.
			game.Run("click char_selection", "key Escape");
			Assert.Equal(ScreenManager.UIScreens.HOME_SCAPE, ScreenManager.GetInstance().currentScreen);
			game.NoExceptions();
		}
	}

	[Fact]
	public void TheHutUpgradesToTheNextTierAndAnAquariumWaitsForItsHut()
	{
		using (Game game = new Game())
		{
			game.Player();
			UserDetails.GetInstance().coins = 20000;
			game.Run("click char_selection", "click ShackTab", "click BuyButton");
			// The aquarium needs Shack_2 first, so the popup refuses the purchase.
			Assert.Contains("Text: This Requires Shack_2 Please Purchase it First.", game.Show());
			game.Run("click yesSure", "wait 0.5");
			// The confirm button is not active, so the host logs the miss and nothing is bought:
			// the aquarium number and the coins stay as they were.
			Assert.Contains("no active button yesSure", game.log);
			Assert.Equal(1, UserDetails.GetInstance().lastBoughtAquariumNo);
			Assert.Equal(20000, UserDetails.GetInstance().coins);
			game.Run("click Popup_ok");
			Assert.DoesNotContain(game.Show(), l => l.StartsWith("DefaultPopup"));

			game.Run("click HutTab", "click UpgradeButton");
			// The upgrade panel names the next hut tier before the purchase.
			Assert.Contains("HutName: Lake Cabin", game.Show("UI_AvatarSelection/HutNAquarium/UpgradePanel"));
			game.Run("click BuyButton", "click yesSure", "wait 0.5");
			// The upgrade costs 5000 (20000 down to 15000) and gives 100 XP on top of the 10 set
			// by Player, plus 50 reputation.
			Assert.Equal(15000, UserDetails.GetInstance().coins);
			Assert.Equal(2, UserDetails.GetInstance().lastBoughtHomeScapeNo);
			Assert.Equal(10 + 100, UserDetails.GetInstance().xp);
			Assert.Equal(50, UserDetails.GetInstance().reputation);
			Assert.Equal("2", game.Saved("lastBoughtHomeScapeNo"));
			// The second tier raises the number of fish that can be mounted to 4.
			Assert.Equal(4, GlobalVariables.GetInstance().maxMountFishCount);
			game.NoExceptions();
		}
	}

	[Fact]
	public void TheNextHomeIsBoughtAndAnOwnedOneSelected()
	{
		using (Game game = new Game())
		{
			game.Player().Run("click Customization", "click hs_rightArrow", "wait 1", "click hs_buy", "click yesSure", "wait 1");
			// Buying the next home leaves 1000 coins and makes home 2 the latest one bought.
			Assert.Equal(1000, UserDetails.GetInstance().coins);
			Assert.Equal(2, UserDetails.GetInstance().lastBoughtHomeScapeNo);
			Assert.Contains("Hut_2(Clone)", game.Show("HomeScape"));
			// Going back and selecting home 1 changes only the current home; the latest bought
			// stays 2.
			game.Run("click Customization", "click hs_leftArrow", "wait 1", "click hs_select", "wait 0.5");
			Assert.Equal(1, UserDetails.GetInstance().currentHomeScapeNo);
			Assert.Equal("1", game.Saved("currentHomeScapeNo"));
			game.NoExceptions();
		}
	}

	[Fact]
	public void AMountedBaitAndFishHangOnTheHutWall()
	{
		using (Game game = new Game())
		{
			game.Player();
			// Adds bait 3 twice and one caught-fish entry in the game's inventory string format,
			// so there is something to mount.
			UserDetails.GetInstance().purchasedBaits += "3,3,";
			UserDetails.GetInstance().inventoryCaughtFishes = "1#2#25#9.5,";
			string fish = XMLDetails.GetInstance().fishes[1].name;
			game.Run("click lures_btn", "click Bait");
			Assert.Contains("Name: Shrimp", game.Show("Canvas/MountScreen/MountItemsScrollRect/BaitList"));
			// Item buttons are named by the item and its action, joined by a comma.
			game.Run("click Shrimp,Mount");
			// One mounted bait out of a capacity of 3.
			Assert.Contains("Capacity: 1/3", game.Show("Canvas/MountScreen/MarketItems/SubTabs/SelectedItems"));
			game.Run("click CloseBtn", "wait 0.5", "click mount_fishes_btn", "click Fish", "click " + fish + ",Mount", "click CloseBtn", "wait 0.5");
			Assert.Equal("Shrimp", UserDetails.GetInstance().mountedBaits);
			Assert.Equal("Shrimp", game.Saved("mountedBaits"));
			Assert.Equal(fish, game.Saved("mountedFishes").TrimEnd(','));
			game.NoExceptions();
			game.Launch();
			// After a relaunch, the mounted bait and fish are built into the hut's first lure and
			// fish slots.
			Assert.Contains("Shrimp(Clone)", game.Show("HomeScape/Hut_1(Clone)/Items/Lures_1"));
			Assert.Contains(fish + "(Clone)", game.Show("HomeScape/Hut_1(Clone)/Items/Fish_1"));
			game.NoExceptions();
		}
	}

	[Fact]
	public void PausingSchedulesTheEnergyReminderAndResumingWithdrawsItAndAddsTheTimeAway()
	{
		using (Game game = new Game())
		{
			game.Player();
			UserDetails.GetInstance().playerEnergy = 4;
			game.Run("pause");
			// Energy at 4 is six points short of full; at one point per 120 seconds, that gives
			// the 720-second reminder.
			Assert.Contains("LocalNotification 1 in 720 s: FishPro Extreme: Your energy is full, Lets start fishing.", game.log);
			DateTime away = DateTime.Now.AddMinutes(-10);
			// Stands in for the time at which pause ended the session: 10 minutes ago.
			PlayerPrefs.SetString("lastSessionEndTime", away.ToString());
			game.log.Clear();
			game.Run("resume");
			Assert.Contains("LocalNotification 1 cancelled", game.log);
			// Resuming withdraws the reminder and adds 10 minutes' worth, 5 points, for 4 + 5 = 9;
			// if those 10 minutes crossed midnight the test expects 10 instead.
			Assert.Equal(away.Day == DateTime.Now.Day ? 9f : 10f, UserDetails.GetInstance().playerEnergy);

			game.Run("key Escape");
			// Escape at home asks whether to quit, and Quit_Game sets the host's quit flag.
			Assert.Contains("Text: Are you sure you want to quit?", game.Show());
			game.Run("click Quit_Game");
			Assert.True(game.host.Quit);
			game.NoExceptions();
		}
	}
}
