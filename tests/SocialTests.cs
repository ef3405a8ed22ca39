/*
 * Covers features that use the server and the sign-in service. It checks sign-in and friends lists
 * across two devices, gift sending with its per-friend and daily limits and a single delivery, the
 * mailbox's new-message mark and promo codes. Device switches between two players' installs and
 * Launch with an id relaunches as that signed-in player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests
{
	[Fact]
	public void FriendsLogsInWithTheSignInServiceAndListsTheOtherPlayers()
	{
		using (Game game = new Game())
		{
			// The id passed to Player ends up both in UserDetails.fbId and in PlayerPrefs under
			// "fbId".
			game.Player("1001").Run("click Friends", "wait 1");
			Assert.Equal("1001", UserDetails.GetInstance().fbId);
			Assert.Equal("1001", PlayerPrefs.GetString("fbId"));
			// On the second device, the player signed in as 1002 gets uid "2".
			game.Device("second").Player("1002").Run("click Friends", "wait 1");
			Assert.Equal("2", UserDetails.GetInstance().uid);
			game.Launch("1002").Run("click Friends", "wait 1");
			Assert.Equal(ScreenManager.UIScreens.FRIENDS, ScreenManager.GetInstance().currentScreen);
			var friends = game.Show("Canvas/FriendsScreen/ScrollRect/Layout");
			Assert.Contains("Name: Angler 1", friends);
			Assert.Contains("Level: LEVEL 1", friends);
			// The list shows the other signed-in player and never the viewer.
			Assert.DoesNotContain("Name: Angler 2", friends);
			game.NoExceptions();
		}
	}

	[Fact]
	public void AGiftSentOnceADayReachesItsReceiverOnceAsItems()
	{
		using (Game game = new Game())
		{
			game.Player("1001").Run("click Friends", "wait 1");
			game.Device("second").Player("1002").Run("click Friends", "wait 1");
			game.Launch("1002").Run("click Friends", "wait 1", "click 1001_1_SendGift", "wait 0.5");
			Assert.Contains("Text: Wow! You just sent a secret surprise gift successfully!", game.Show());
			game.Run("click Popup_ok", "click 1001_1_SendGift", "wait 0.5");
			Assert.Contains(game.Show(), l => l.Contains("Only One Gifts Can be Sent"));
			// A second send to the same friend that day is refused, and the saved sentGiftCount
			// stays at 1.
			Assert.Equal("1", game.Saved("sentGiftCount"));

			// Clearing sentGiftIds lifts the per-friend block while a count of 50 sits at the
			// daily cap, so the refusal that follows comes from the cap.
			GlobalVariables.GetInstance().sentGiftCount = 50;
			GlobalVariables.GetInstance().sentGiftIds = "";
			game.Run("click Popup_ok", "click CloseBtn", "click Friends", "wait 1", "click 1001_1_SendGift", "wait 0.5");
			Assert.Contains(game.Show(), l => l.Contains("Reached Max Limit For The Day"));

			// Launching the first device as 1001 opens straight on GIFTS with the sender listed.
			game.Device("first").Launch("1001");
			Assert.Equal("1", UserDetails.GetInstance().uid);
			Assert.Equal(ScreenManager.UIScreens.GIFTS, ScreenManager.GetInstance().currentScreen);
			Assert.Contains("Name: Angler 2", game.Show("Canvas/Gifts/ScrollRect/Layout"));
			// owned adds the lengths of both purchased strings. Opening gifts again from the main
			// menu later must leave the total unchanged, so the gift is credited only once.
			int owned = UserDetails.GetInstance().purchasedBaits.Length + UserDetails.GetInstance().purchasedHooks.Length;
			Assert.True(owned > 4);
			game.Run("click CloseBtn").GoFishing().Run("click Pause", "click Pause_MainMenu", "wait 2", "click Misc_gifts", "wait 0.5");
			Assert.Equal(owned, UserDetails.GetInstance().purchasedBaits.Length + UserDetails.GetInstance().purchasedHooks.Length);
			game.NoExceptions();
		}
	}

	[Fact]
	public void TheMailboxShowsTheServersMessagesWithTheNewMark()
	{
		using (Game game = new Game())
		{
			game.Player();
			// A LastMsgID of 1 makes the server's messages count as unseen, so the relaunch raises
			// isNewMessageAvailable.
			PlayerPrefs.SetInt("LastMsgID", 1);
			game.Launch();
			Assert.True(UserDetails.GetInstance().isNewMessageAvailable);
			game.Run("wait 1");
			Assert.Contains("Exclamation", game.Show("Canvas/HomeScapeUI/MailBox"));
			game.Run("click MailBox");
			var mails = game.Show("Canvas/MailBox/MailsList/List");
			Assert.Contains("Sender: Harbor Master", mails);
			Assert.Contains("Message: Tournaments run every day. Join one from the Tournament screen.", mails);
			// Opening the mailbox clears the flag, and once it is closed the Exclamation mark
			// disappears.
			Assert.False(UserDetails.GetInstance().isNewMessageAvailable);
			game.Run("click CloseBtn");
			Assert.DoesNotContain("Exclamation", game.Show("Canvas/HomeScapeUI/MailBox"));
			game.NoExceptions();
		}
	}

	[Fact]
	public void AValidPromoCodeCreditsItsCoinsAndOthersShowTheirMessage()
	{
		using (Game game = new Game())
		{
			game.Player();
			int coins = UserDetails.GetInstance().coins;
			game.Run("click Promo_code", "type WELCOME500", "click PromoCodeEntered", "wait 0.5");
			Assert.Contains("Text: Successfully Redeemed. 500 Coins Added", game.Show("Canvas/PromoCodeMessage"));
			Assert.Equal(coins + 500, UserDetails.GetInstance().coins);
			game.Run("click Promo_code", "type SPRING2020", "click PromoCodeEntered", "wait 0.5");
			Assert.Contains("Text: Code Has Been Expired.", game.Show("Canvas/PromoCodeMessage"));
			game.Run("type NOSUCHCODE", "click PromoCodeEntered", "wait 0.5");
			Assert.Contains("Text: Invalid Code Entered.", game.Show("Canvas/PromoCodeMessage"));
			game.Run("click ClosePromoCodeMessage", "click ClosePromoCodePanel");
			Assert.False(Server.instance.isPromoCodePanelVisible);
			// The expired code and the unknown code only show their messages, so coins end exactly
			// 500 above the start.
			Assert.Equal(coins + 500, UserDetails.GetInstance().coins);
			game.NoExceptions();
		}
	}
}
