using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class Server : MonoBehaviour
{
	public static Server instance;

	private bool s_fbAuthDone                      = false;
	private bool s_isAllUserDetailsSendingDone     = false;
	private bool s_isAllUserDetailsGettingDone     = false;


	private WWW s_fbAuthe;
	private WWW s_getSyncNum;
	private WWW s_sendAlluserDetails;
	private WWW s_receivedGifts;
	private WWW s_gameFriends;
	private WWW s_fbFriends;
	private WWW s_versionCheck;
	
	private bool s_fbFriendsDone = false;
	private bool s_gameFriendsDone = false;
	private bool s_versionCheckDone = false;
	private bool s_syncNumDone = false;

	private bool isSetDetailsActive = true;
	private bool isGetDetailsActive = true;

	private int loginsCount = 1;

	private string playerDataFormatString;

	public Transform dailyRewards;
	public bool isGiftsReceived;
	public bool promoCodeAccepted = false;
	public bool isPromoCodePanelVisible = false;

	public static string urlPrelink = "https://game-api.example/gameAPI/v2/";


	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			TextAsset textData = Resources.Load("PlayerDataFormat") as TextAsset;
			playerDataFormatString = textData.text;
		}
		else
		{
			Destroy(gameObject);
		}
		#if UNITY_EDITOR
		UserDetails.GetInstance().platform = "ios";
		#else
		UserDetails.GetInstance().platform = "android";
		#endif
		GetVersionNumber();
	}

	public void Init()
	{
		StartCoroutine(GetAllUserDetails());
		GetGameFriendsList();
		StartCoroutine(GetReceivedGifts());
	}

	private bool giveGift;

	private int rewardCoins;


	public void CollectReward()
	{
		dailyRewards.gameObject.SetActive(false);
		GameManager.clickedButton = string.Empty;

		UserDetails.GetInstance().AddCoins(rewardCoins);
		UserDetails.GetInstance().SaveCoinsData();


	}

	void Update()
	{
		if(s_versionCheck != null && s_versionCheck.isDone && !s_versionCheckDone && s_versionCheck.error == null)
		{
			s_versionCheckDone = true;
			string txt = s_versionCheck.text;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(txt);
			XmlNodeList currentVersionNum= xmlDoc.SelectNodes("versionInfo/currentVersion");
			XmlNodeList forceUpdate = xmlDoc.SelectNodes("versionInfo/forceUpdate");
			XmlNodeList promoCodeAccepted = xmlDoc.SelectNodes("versionInfo/promoCodeAccepted");
			XmlNode message = xmlDoc.SelectSingleNode("versionInfo/message");
			GlobalVariables.GetInstance().availableVersionNum = Convert.ToInt32(currentVersionNum[0].InnerText);
			GlobalVariables.GetInstance().isForceUpdateRequired = Convert.ToBoolean(forceUpdate[0].InnerText);
			
			// Checks if the tutorial is complete then only check for 
			if(UserDetails.GetInstance().isTutorialComplete == 1)
			{
				this.promoCodeAccepted = Convert.ToBoolean(promoCodeAccepted[0].InnerText);
			}
			
			// Checks for available versions
			if(GlobalVariables.GetInstance().currentVersionNum < GlobalVariables.GetInstance().availableVersionNum && GlobalVariables.GetInstance().isForceUpdateRequired)
			{
				GameManager.GetInstance().ShowPopup(message.InnerText, true, false, true, "OK", "Version_ok", "OK", "Popup_ok", -1, false);
			}
		}
		else if(s_versionCheck != null && s_versionCheck.error != null && !s_versionCheckDone && GameManager.GetInstance().IsNetAvailable())
		{
			s_versionCheckDone = true;
			GameManager.GetInstance().ShowPopup("Server is under maintanance. Please come back later.", true, false, true, "OK", "Version_ok", "OK", "Popup_ok", -1, false);
		}
		if(s_fbFriends != null && s_fbFriends.isDone && !s_fbFriendsDone && s_fbFriends.error == null)
		{
			s_fbFriendsDone = true;
			JSONObject jsonObject = new JSONObject(s_fbFriends.text);
			JSONObject fbFriendList = jsonObject.GetField("data");
			string fbFriendsString = string.Empty;
			for(int i = 0; i < fbFriendList.Count; i++)
			{
				fbFriendsString = fbFriendsString + fbFriendList[i].GetField("id").str + ",";
			}
			UserDetails.GetInstance().friendIds = fbFriendsString.TrimEnd(',');
		}
		if(s_gameFriends != null && s_gameFriends.isDone && !s_gameFriendsDone && s_gameFriends.error == null)
		{
			s_gameFriendsDone = true;
			UserDetails.GetInstance().gameFriendsList = s_gameFriends.text;
		}
		if(s_sendAlluserDetails != null && s_sendAlluserDetails.isDone && !s_isAllUserDetailsSendingDone && s_sendAlluserDetails.error == null)
		{
			s_isAllUserDetailsSendingDone = true;
			GameManager.GetInstance().RemoveConnectivityPopup();
			if(s_sendAlluserDetails.text != "true")
			{
				GameManager.GetInstance().ShowConnectivityPopup("Unable to send data to server. Please retry.", "RETRY", "UserDetails_Retry");
			}
		}
		else if(s_sendAlluserDetails != null && s_sendAlluserDetails.error != null && !s_isAllUserDetailsSendingDone)
		{
			s_isAllUserDetailsSendingDone = true;
			GameManager.GetInstance().ShowConnectivityPopup("Unable to send data to server. Please retry.", "RETRY", "UserDetails_Retry");
		}
	}



	private void SetServerDataToLocal()
	{
		if(UserDetails.GetInstance().joinedTourId == 0)
		{
			UserDetails.GetInstance().joinedTourId = -1;
		}

		if(UserDetails.GetInstance().inventoryCaughtFishes == null)
		{
			UserDetails.GetInstance().inventoryCaughtFishes = string.Empty;
		}

		if(UserDetails.GetInstance().caughtFishes == null)
		{
			UserDetails.GetInstance().caughtFishes = string.Empty;
		}
		if(UserDetails.GetInstance().maxWeightOfCaughtFish == null)
		{
			UserDetails.GetInstance().maxWeightOfCaughtFish = string.Empty;
		}

		if(UserDetails.GetInstance().totalWeightOfCaughtFish == null)
		{
			UserDetails.GetInstance().totalWeightOfCaughtFish = string.Empty;
		}
		if(UserDetails.GetInstance().mountedRods == null)
		{
			UserDetails.GetInstance().mountedRods = string.Empty;
		}

		if(UserDetails.GetInstance().mountedBaits == null)
		{
			UserDetails.GetInstance().mountedBaits = string.Empty;
		}

		if(UserDetails.GetInstance().mountedFishes == null)
		{
			UserDetails.GetInstance().mountedFishes = string.Empty;
		}

		if(UserDetails.GetInstance().totalFishCountForRods == null)
		{
			UserDetails.GetInstance().totalFishCountForRods = string.Empty;
		}

		if(UserDetails.GetInstance().totalFishCountForLines == null)
		{
			UserDetails.GetInstance().totalFishCountForLines = string.Empty;
		}

		if(UserDetails.GetInstance().totalFishCountForBaits == null)
		{
			UserDetails.GetInstance().totalFishCountForBaits = string.Empty;
		}

		if(UserDetails.GetInstance().totalFishCountForHooks == null)
		{
			UserDetails.GetInstance().totalFishCountForHooks = string.Empty;
		}

		if(GlobalVariables.GetInstance().selected_avatarName == null)
		{
			GlobalVariables.GetInstance().selected_avatarName = "Girl_char";
		}

		if(GlobalVariables.GetInstance().sentGiftIds == null)
		{
			GlobalVariables.GetInstance().sentGiftIds = string.Empty;
		}

		if(GlobalVariables.GetInstance().sentGiftDate == null)
		{
			GlobalVariables.GetInstance().sentGiftDate = string.Empty;
		}

		QuestManager.GetInstance().isQuestCompleted = GlobalVariables.GetInstance().isQuestCompleted;
		QuestManager.GetInstance().p_reputationEarned = GlobalVariables.GetInstance().p_reputationEarned;
		QuestManager.GetInstance().p_itemQuantity = GlobalVariables.GetInstance().p_itemQuantity;
		QuestManager.GetInstance().p_cumulativeWeight = GlobalVariables.GetInstance().p_cumulativeWeight;
		QuestManager.GetInstance().p_giftsSentCount = GlobalVariables.GetInstance().p_giftsSentCount;

		string[] fishes = UserDetails.GetInstance().inventoryCaughtFishes.TrimEnd(',').Split(',');
		UserDetails.GetInstance().invFishCount = 0;
		if(fishes.Length > 0 && fishes[0] != string.Empty)
		{
			for(int j = 0; j < fishes.Length; j ++)
			{
				string[] temp = fishes[j].Split('#');
				UserDetails.GetInstance().invFishCount += int.Parse(temp[1]);
			}
		}

		if(UserDetails.GetInstance().xp >= UserDetails.GetInstance().maxExperience)
		{
			UserDetails.GetInstance().IncrementLevel();
		}

		if(UserDetails.GetInstance().xp > 0)
		{
			UserDetails.GetInstance().isTutorialComplete = 1;
			Tutorial.instance.HideTutorial();
		}
		else
		{
			UserDetails.GetInstance().isTutorialComplete = 0;
		}

		PlayerPrefs.SetInt("isTutorialComplete", UserDetails.GetInstance().isTutorialComplete);

		UserDetails.GetInstance().SetCaughtFishesCount();
		UserDetails.GetInstance().SetTotalFishCountForRods();
		UserDetails.GetInstance().SetTotalFishCountForBaits();
		UserDetails.GetInstance().SetTotalFishCountForHooks();
		UserDetails.GetInstance().SetTotalFishCountForLines();
		UserDetails.GetInstance().SetMaxWeightOfCaughtFishes();
		UserDetails.GetInstance().SetTotalWeightOfCaughtFishes();
		// This makes sure that on re-launch of the app and when having issue reading data from server,  the default data is not set on local variables.
		if(UserDetails.GetInstance().sfxStaus == null)
		{
			UserDetails.GetInstance().sfxStaus = "ON";
		}
		if(UserDetails.GetInstance().musicStaus == null)
		{
			UserDetails.GetInstance().musicStaus = "ON";
		}
		if(UserDetails.GetInstance().reelingStatus == null)
		{
			UserDetails.GetInstance().reelingStatus = "ON";
		}
		if(UserDetails.GetInstance().castingStatus == null)
		{
			UserDetails.GetInstance().castingStatus = "FLICK";
		}

		if(UserDetails.GetInstance().sfxStaus == "ON")
		{
			
			SoundHandler._instance.IsMuteEnabled(false);
		}
		else if(UserDetails.GetInstance().sfxStaus == "OFF")
		{
			SoundHandler._instance.IsMuteEnabled(true);
		}
		if(UserDetails.GetInstance().musicStaus == "ON")
		{
			SoundManager._instance.IsMuteEnabled(false);
		}
		else if(UserDetails.GetInstance().musicStaus == "OFF")
		{
			SoundManager._instance.IsMuteEnabled(true);
		}

		
		UserDetails.GetInstance().maxInvFishCapacity = int.Parse(UserDetails.GetInstance().aquariumsNodes[UserDetails.GetInstance().lastBoughtAquariumNo - 1].Attributes.GetNamedItem("MaxFishCapacity").Value);
	}


	public bool IsRewardsPopupShown()
	{
		if(dailyRewards != null && dailyRewards.gameObject.activeInHierarchy)
		{
			return true;
		}
		return false;
	}

	public void ShowRewardsPopUp(int consectiveDayCount)
	{
		dailyRewards.gameObject.SetActive(true);
		GameObject tick1 = dailyRewards.FindChild("Panel/DaysPanel/Day1/Tick").gameObject;
		tick1.SetActive(false);

		GameObject tick2 = dailyRewards.FindChild("Panel/DaysPanel/Day2/Tick").gameObject;
		tick2.SetActive(false);

		GameObject tick3 = dailyRewards.FindChild("Panel/DaysPanel/Day3/Tick").gameObject;
		tick3.SetActive(false);

		GameObject tick4 = dailyRewards.FindChild("Panel/DaysPanel/Day4/Tick").gameObject;
		tick4.SetActive(false);

		GameObject tick5 = dailyRewards.FindChild("Panel/DaysPanel/Day5/Tick").gameObject;
		tick5.SetActive(false);

		int coins = 0;
		int xp = 0;
		switch(consectiveDayCount)
		{
		case 1:
			tick1.SetActive(true);
			coins = 25;
			xp = 5;
			break;
		case 2:
			tick1.SetActive(true);
			tick2.SetActive(true);
			coins = 50;
			xp = 10;
			break;
		case 3:
			tick1.SetActive(true);
			tick2.SetActive(true);
			tick3.SetActive(true);
			coins = 75;
			xp = 20;
			break;
		case 4:
			tick1.SetActive(true);
			tick2.SetActive(true);
			tick3.SetActive(true);
			tick4.SetActive(true);
			coins = 100;
			xp = 30;
			break;
		case 5:
			tick1.SetActive(true);
			tick2.SetActive(true);
			tick3.SetActive(true);
			tick4.SetActive(true);
			tick5.SetActive(true);
			coins = 150;
			xp = 40;
			break;
		}
		dailyRewards.FindChild("Panel/CoinsBG/CoinsImg/CoinsValue").GetComponent<Text>().text = coins.ToString();
		dailyRewards.FindChild("Panel/CoinsBG/XpImg/XpValue").GetComponent<Text>().text = xp.ToString();
		rewardCoins = coins;
	}

	//SEND DATA TO SERVER
	public void SendDetailsToServer()
	{
		PlayerPrefs.SetInt("IsRequiredToSendDetails", 1);
		isSetDetailsActive = true;
		isGetDetailsActive = false;

		string playerData = "{\"PlayerData\":" + 
			"{\"coins\":\"" + UserDetails.GetInstance().coins + "\"" +
				",\"reputation\":\"" + UserDetails.GetInstance().reputation + 
				"\",\"level\":\"" + UserDetails.GetInstance().levelNo + 
				"\",\"xp\":\"" + UserDetails.GetInstance().xp + 
				"\",\"playerEnergy\":\"" + UserDetails.GetInstance().playerEnergy + 
				"\",\"purchaseBaits\":\"" + UserDetails.GetInstance().purchasedBaits + 
				"\",\"purchasedRods\":\"" + UserDetails.GetInstance().purchasedRods + 
				"\",\"purchasedReels\":\"" + UserDetails.GetInstance().purchasedReels + 
				"\",\"purchasedHooks\":\"" + UserDetails.GetInstance().purchasedHooks + 
				"\",\"inventoryCaughtFishes\":\"" + UserDetails.GetInstance().inventoryCaughtFishes + 
				"\",\"caughtFishes\":\"" + UserDetails.GetInstance().caughtFishes + 
				"\",\"maxWeightOfCaughtFish\":\"" + UserDetails.GetInstance().maxWeightOfCaughtFish + 
				"\",\"totalWeightOfCaughtFish\":\"" + UserDetails.GetInstance().totalWeightOfCaughtFish + 
				"\",\"currentHomeScapeNo\":\"" + UserDetails.GetInstance().currentHomeScapeNo + 
				"\",\"currentShackNo\":\"" + UserDetails.GetInstance().currentShackNo +
				"\",\"avatarName\":\"" + GlobalVariables.GetInstance().selected_avatarName +  
				"\",\"mountedRods\":\"" + UserDetails.GetInstance().mountedRods +
				"\",\"mountedBaits\":\"" + UserDetails.GetInstance().mountedBaits +
				"\",\"mountedFishes\":\"" + UserDetails.GetInstance().mountedFishes + 
				"\",\"lastBoughtHomeScapeNo\":\"" + UserDetails.GetInstance().lastBoughtHomeScapeNo + 
				"\",\"lastBoughtShackNo\":\"" + UserDetails.GetInstance().lastBoughtAquariumNo +
				"\",\"totalFishCountForRods\":\"" + UserDetails.GetInstance().totalFishCountForRods +
				"\",\"totalFishCountForBaits\":\"" + UserDetails.GetInstance().totalFishCountForBaits +
				"\",\"totalFishCountForHooks\":\"" + UserDetails.GetInstance().totalFishCountForHooks +
				"\",\"totalFishCountForLines\":\"" + UserDetails.GetInstance().totalFishCountForLines +
				"\",\"joinedTournamentId\":\"" + UserDetails.GetInstance().joinedTourId +
				"\",\"fbId\":\"" + UserDetails.GetInstance().fbId +
				"\",\"uid\":\"" + UserDetails.GetInstance().uid + 
				"\",\"castingStatus\":\"" + UserDetails.GetInstance().castingStatus +
				"\",\"sfxStatus\":\"" + UserDetails.GetInstance().sfxStaus + 
				"\",\"musicStatus\":\"" + UserDetails.GetInstance().musicStaus +
				"\",\"reelingStatus\":\"" + UserDetails.GetInstance().reelingStatus + 
				"\",\"selectedBait\":\"" + UserDetails.GetInstance().selectedBait +
				"\",\"selectedHook\":\"" + UserDetails.GetInstance().selectedHook + 
				"\",\"selectedReel\":\"" + UserDetails.GetInstance().selectedReel + 
				"\",\"selectedRod\":\"" + UserDetails.GetInstance().selectedRod + 
		
					// Quest data
				"\",\"isQuestCompleted\":\"" + GlobalVariables.GetInstance().isQuestCompleted + 
				"\",\"quest_reputationEarned\":\"" + GlobalVariables.GetInstance().p_reputationEarned + 
				"\",\"quest_itemQuantity\":\"" + GlobalVariables.GetInstance().p_itemQuantity + 
				"\",\"quest_cumulativeWeight\":\"" + GlobalVariables.GetInstance().p_cumulativeWeight + 
				"\",\"quest_giftsSentCount\":\"" + GlobalVariables.GetInstance().p_giftsSentCount +

					// Gift data
				"\",\"sentGiftIds\":\"" + GlobalVariables.GetInstance().sentGiftIds +
				"\",\"sentGiftCount\":\"" + GlobalVariables.GetInstance().sentGiftCount +
				"\",\"sentGiftDate\":\"" + GlobalVariables.GetInstance().sentGiftDate + 
				"\"}}";

		#if UNITY_EDITOR
		Debug.Log("PlayerDetails = " + playerData);
		#endif



		string escapedUrl = WWW.EscapeURL(playerData);

		string hashKey = CalculateMD5Hash(playerData);
		hashKey = CalculateMD5Hash(hashKey+"HASH_SALT_PLACEHOLDER"+UserDetails.GetInstance().userKey);

		#if UNITY_EDITOR
		Debug.Log("hashKey = " + hashKey);
		#endif

		s_sendAlluserDetails = new WWW(urlPrelink + "userData.php?" +
			"akey=" + UserDetails.GetInstance().userKey +
			"&plf=" + UserDetails.GetInstance().platform + 
			"&action=save&uid=" + UserDetails.GetInstance().uid + 
			"&udata=" + escapedUrl + 
			"&check=" + hashKey);
		s_isAllUserDetailsSendingDone = false;
	}

	public IEnumerator DownloadRodDetails()
	{
		GameManager.GetInstance().ShowLoadingPanel(true);
		WWW RodDetails = new WWW(urlPrelink + "getDetailsForRod.php");
		yield return RodDetails;
		if(RodDetails.error == null)
		{
			XMLDetails.GetInstance().rodDataFromServer = RodDetails.text;
			StartCoroutine(DownloadLineDetails());
		}
		else
		{
			GameManager.GetInstance().ShowPopup("Error downloading file. Please try again.", true, false, false, "Retry", "RodDetails_Retry", "OK", "Popup_ok",-1, false);
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("DownloadRodDetails");
		}
	}
	
	public IEnumerator DownloadLineDetails()
	{		
		WWW LineDetails = new WWW(urlPrelink + "getDetailsForLine.php");
		yield return LineDetails;
		if(LineDetails.error == null)
		{
			XMLDetails.GetInstance().lineDataFromServer = LineDetails.text;
			StartCoroutine(DownloadHookDetails());
		}
		else
		{
			GameManager.GetInstance().ShowPopup("Error downloading file. Please try again.", true, false, false, "Retry", "LineDetails_Retry", "OK", "Popup_ok",-1, false);
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("DownloadLineDetails");
		}
	}
	
	public IEnumerator DownloadHookDetails()
	{		
		WWW HookDetails = new WWW(urlPrelink + "getDetailsForHook.php");
		yield return HookDetails;
		if(HookDetails.error == null)
		{
			XMLDetails.GetInstance().hookDataFromServer = HookDetails.text;
			StartCoroutine(DownloadFoodDetails());
		}
		else
		{
			GameManager.GetInstance().ShowPopup("Error downloading file. Please try again.", true, false, false, "Retry", "HookDetails_Retry", "OK", "Popup_ok",-1, false);
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("DownloadHookDetails");
		}
	}
	
	public IEnumerator DownloadFoodDetails()
	{		
		WWW FoodDetails = new WWW(urlPrelink + "getDetailsForFood.php");
		yield return FoodDetails;
		if(FoodDetails.error == null)
		{
			XMLDetails.GetInstance().foodDataFromServer = FoodDetails.text;
			StartCoroutine(DownloadBaitDetails());
		}
		else
		{
			GameManager.GetInstance().ShowPopup("Error downloading file. Please try again.", true, false, false, "Retry", "FoodDetails_Retry", "OK", "Popup_ok",-1, false);
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("DownloadFoodDetails");
		}
	}
	
	public IEnumerator DownloadBaitDetails()
	{		
		WWW BaitDetails = new WWW(urlPrelink + "getDetailsForBait.php");
		yield return BaitDetails;
		if(BaitDetails.error == null)
		{
			XMLDetails.GetInstance().baitDataFromServer = BaitDetails.text;
			StartCoroutine(DownloadFishDetails());
		}
		else
		{
			GameManager.GetInstance().ShowPopup("Error downloading file. Please try again.", true, false, false, "Retry", "BaitDetails_Retry", "OK", "Popup_ok",-1, false);
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("DownloadBaitDetails");
		}
	}
	
	public IEnumerator DownloadFishDetails()
	{		
		WWW FishDetails = new WWW(urlPrelink + "getDetailsForFish.php");
		yield return FishDetails;
		if(FishDetails.error == null)
		{
			XMLDetails.GetInstance().fishDataFromServer = FishDetails.text;
			StartCoroutine(DownloadLocationDetails());
		}
		else
		{
			GameManager.GetInstance().ShowPopup("Error downloading file. Please try again.", true, false, false, "Retry", "FishDetails_Retry", "OK", "Popup_ok",-1, false);
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("DownloadFishDetails");
		}
	}
	
	public IEnumerator DownloadLocationDetails()
	{		
		WWW LocationDetails = new WWW(urlPrelink + "getDetailsForLocation.php");
		yield return LocationDetails;
		if(LocationDetails.error == null)
		{
			XMLDetails.GetInstance().locationDataFromServer = LocationDetails.text;
			StartCoroutine(DownloadLevelUpdDetails());
		}
		else
		{
			GameManager.GetInstance().ShowPopup("Error downloading file. Please try again.", true, false, false, "Retry", "LocationDetails_Retry", "OK", "Popup_ok",-1, false);
		}
		
	}
	
	public IEnumerator DownloadLevelUpdDetails()
	{
		WWW LevelUpDetails = new WWW(urlPrelink + "getDetailsForLevel.php");
		yield return LevelUpDetails;
		if(LevelUpDetails.error == null)
		{
			XMLDetails.GetInstance().levelUpDataFromServer = LevelUpDetails.text;
			StartCoroutine(DownloadIAPDetails());
		}
		else
		{
			GameManager.GetInstance().ShowPopup("Error downloading file. Please try again.", true, false, false, "Retry", "LevelupDetails_Retry", "OK", "Popup_ok",-1, false);
		}
		
	}

	public IEnumerator DownloadIAPDetails()
	{
		WWW IAPDetails = new WWW(urlPrelink + "getDetailsForIAP.php");
		yield return IAPDetails;
		if(IAPDetails.error == null)
		{
			XMLDetails.GetInstance().IAPDataFromServer = IAPDetails.text;
			StartCoroutine(DownloadPropertyDetails());
		}
		else
		{
			GameManager.GetInstance().ShowPopup("Error downloading file. Please try again.", true, false, false, "Retry", "IAPDetails_Retry", "OK", "Popup_ok",-1, false);
		}
		
	}
	
	public IEnumerator DownloadSettingDetails()
	{		
		WWW SettingsDetails = new WWW(urlPrelink + "getSettings.php?uid=" + UserDetails.GetInstance().uid);

		yield return SettingsDetails;
		if(SettingsDetails.error == null)
		{
			XmlDocument settingsXml = new XmlDocument();
			settingsXml.LoadXml(SettingsDetails.text);
			
			// INTERSTITIAL related settings
			XmlNode interNode = settingsXml.SelectSingleNode("SETTINGS/INTERSTITIAL");
			UserDetails.GetInstance().adDisplayFreqCount = int.Parse(interNode.Attributes.GetNamedItem("showAfterFishCount").Value);			
			// STORE related settings
			XmlNode storeNode = settingsXml.SelectSingleNode("SETTINGS/STORE");
			UserDetails.GetInstance().isSaleAvailable = int.Parse(storeNode.Attributes.GetNamedItem("sale").Value);
			UserDetails.GetInstance().storeSaleText = storeNode.Attributes.GetNamedItem("text").Value;	
			
			// Mails related info
			XmlNode mailNode = settingsXml.SelectSingleNode("SETTINGS/Mails");
			UserDetails.GetInstance().mailBoxMessages = mailNode.SelectNodes("msg");
			int msgId = int.Parse(mailNode.Attributes.GetNamedItem("lastMsgId").Value);
			if(msgId > UserDetails.GetInstance().lastMsgId)
			{
				PlayerPrefs.SetInt("LastMsgID", msgId);
				UserDetails.GetInstance().lastMsgId = msgId;
				UserDetails.GetInstance().isNewMessageAvailable = true;
			}
		}
		else
		{
			GameManager.GetInstance().ShowPopup("Error downloading file. Please try again.", true, false, false, "Retry", "SettingsDetails_Retry", "OK", "Popup_ok",-1, false);
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("DownloadSettingDetails");
		}
	}
	
	public IEnumerator DownloadPropertyDetails()
	{
		WWW PropertyDetails = new WWW(urlPrelink + "getDetailsForProperties.php");
		yield return PropertyDetails;
		if(PropertyDetails.error == null)
		{
			XMLDetails.GetInstance().propertyDataFromServer = PropertyDetails.text;
			XMLDetails.GetInstance().Init();
			UserDetails.GetInstance().Init();
			StartCoroutine(SendAuthenticationRequest());
		}
		else
		{
			GameManager.GetInstance().ShowPopup("Error downloading file. Please try again.", true, false, false, "Retry", "PropertyDetails_Retry", "OK", "Popup_ok",-1, false);
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("DownloadPropertyDetails");
		}
	}

	public IEnumerator SendAuthenticationRequest()
	{
		
		string deviceId = SystemInfo.deviceUniqueIdentifier;
		s_fbAuthe = new WWW(urlPrelink + "userManager.php?" +
			"akey=" + UserDetails.GetInstance().userKey +
			"&plf=" + UserDetails.GetInstance().platform + 
			"&action=authenticate&fbid=" + UserDetails.GetInstance().fbId + 
			"&auth=" + UserDetails.GetInstance().fbAccessToken +
			"&format=1&otherID=" + deviceId +
			"&uid=" + UserDetails.GetInstance().uid);

		yield return s_fbAuthe;
		
		if(s_fbAuthe.error == null)
		{
			XmlDocument userXml = new XmlDocument();
			userXml.LoadXml(s_fbAuthe.text);
			XmlNode node = userXml.SelectSingleNode("user");
			UserDetails.GetInstance().userName = node.Attributes.GetNamedItem("NAME").Value;
			UserDetails.GetInstance().uid = node.Attributes.GetNamedItem("UID").Value;
			UserDetails.GetInstance().userKey = node.Attributes.GetNamedItem("ACC_LOCK").Value;
			PlayerPrefs.SetString("userName", UserDetails.GetInstance().userName);
			PlayerPrefs.SetString("uid", UserDetails.GetInstance().uid);
			if(!giveGift)
			{
				giveGift = Convert.ToBoolean(node.Attributes.GetNamedItem("GIVE_DAILY_GIFT").Value);
			}
			loginsCount = Convert.ToInt16(node.Attributes.GetNamedItem("CONSEC_PLAY_DAYS").Value);

			Init();
			StartCoroutine(DownloadSettingDetails());
		}
		else if(s_fbAuthe.error != null)
		{
			UserDetails.GetInstance().isGettingDataFrmServerOnGameLaunch = false;
			GameManager.GetInstance().ShowPopup("Unable to authenticate. Please try again.", true, false, false, "Retry", "Authenticate_Retry", "OK", "Popup_ok",-1, false);
		}
		
		s_fbAuthDone = false;
		
	}

	public IEnumerator GetAllUserDetails()
	{
		GameManager.GetInstance().ShowLoadingPanel(true);
		if(UserDetails.GetInstance().xp == 0)
		{
			UserDetails.GetInstance().isGettingDataFrmServerOnGameLaunch = true;
		}

		WWW s_getAlluserDetails = new WWW(urlPrelink + "userdata.php?" + 
			"akey=" + UserDetails.GetInstance().userKey +
			"&plf=" + UserDetails.GetInstance().platform + 
			"&action=read&uid=" + UserDetails.GetInstance().uid);

		s_isAllUserDetailsGettingDone = false;

		yield return s_getAlluserDetails;

		Debug.Log("s_getAlluserDetails" + s_getAlluserDetails.url.Split('?')[0]);
		GameManager.GetInstance().ShowLoadingPanel(false);
		if(s_getAlluserDetails.error == null)
		{
			UserDetails.GetInstance().isGettingDataFrmServerOnGameLaunch = false;
			s_isAllUserDetailsGettingDone = true;
			if(s_getAlluserDetails.text != string.Empty)
			{
				string unescapeUrl = WWW.UnEscapeURL(s_getAlluserDetails.text);
				#if UNITY_EDITOR
				Debug.Log("player data = " + unescapeUrl);
				#endif
 				var playerDataNode = JSON.Parse(unescapeUrl);
				var pNode = playerDataNode["PlayerData"];
				UserDetails.GetInstance().coins = pNode["coins"].AsInt;
				UserDetails.GetInstance().reputation = pNode["reputation"].AsInt;
				UserDetails.GetInstance().levelNo = pNode["level"].AsInt;
				UserDetails.GetInstance().maxEnergy = XMLDetails.GetInstance().levelUpDetails[UserDetails.GetInstance().levelNo].energyCapacity;
				UserDetails.GetInstance().maxExperience = XMLDetails.GetInstance().levelUpDetails[UserDetails.GetInstance().levelNo].totalXpReq;
				UserDetails.GetInstance().xp = pNode["xp"].AsInt;
				if(UserDetails.GetInstance().playerEnergy <= (int)pNode["playerEnergy"].AsInt)
				{
					UserDetails.GetInstance().playerEnergy = pNode["playerEnergy"].AsInt;
				}
				UserDetails.GetInstance().purchasedBaits = pNode["purchaseBaits"];
				UserDetails.GetInstance().purchasedRods = pNode["purchasedRods"];
				UserDetails.GetInstance().purchasedReels = pNode["purchasedReels"];
				UserDetails.GetInstance().purchasedHooks = pNode["purchasedHooks"];
				UserDetails.GetInstance().inventoryCaughtFishes= pNode["inventoryCaughtFishes"];
				UserDetails.GetInstance().caughtFishes= pNode["caughtFishes"];
				UserDetails.GetInstance().maxWeightOfCaughtFish= pNode["maxWeightOfCaughtFish"];
				UserDetails.GetInstance().totalWeightOfCaughtFish= pNode["totalWeightOfCaughtFish"];
				
				UserDetails.GetInstance().currentHomeScapeNo = pNode["currentHomeScapeNo"].AsInt;
				UserDetails.GetInstance().mountedRods= pNode["mountedRods"];
				UserDetails.GetInstance().mountedBaits= pNode["mountedBaits"];
				UserDetails.GetInstance().mountedFishes= pNode["mountedFishes"];
				UserDetails.GetInstance().lastBoughtHomeScapeNo = pNode["lastBoughtHomeScapeNo"].AsInt;
				UserDetails.GetInstance().lastBoughtAquariumNo = pNode["lastBoughtShackNo"].AsInt;
				UserDetails.GetInstance().totalFishCountForRods= pNode["totalFishCountForRods"];
				UserDetails.GetInstance().totalFishCountForBaits= pNode["totalFishCountForBaits"];
				UserDetails.GetInstance().totalFishCountForHooks= pNode["totalFishCountForHooks"];
				UserDetails.GetInstance().totalFishCountForLines= pNode["totalFishCountForLines"];
				GlobalVariables.GetInstance().selected_avatarName = pNode["avatarName"];

				UserDetails.GetInstance().joinedTourId = pNode["joinedTournamentId"].AsInt;

				UserDetails.GetInstance().castingStatus = pNode["castingStatus"];
				UserDetails.GetInstance().sfxStaus = pNode["sfxStatus"];
				UserDetails.GetInstance().musicStaus = pNode["musicStatus"];
				UserDetails.GetInstance().reelingStatus = pNode["reelingStatus"];
				UserDetails.GetInstance().selectedBait = pNode["selectedBait"].AsInt;
				UserDetails.GetInstance().selectedHook = pNode["selectedHook"].AsInt;
				UserDetails.GetInstance().selectedReel = pNode["selectedReel"].AsInt;
				UserDetails.GetInstance().selectedRod = pNode["selectedRod"].AsInt;

						//Quest related Data
				GlobalVariables.GetInstance().isQuestCompleted = pNode["isQuestCompleted"].AsInt;
				GlobalVariables.GetInstance().p_reputationEarned = pNode["quest_reputationEarned"].AsInt;
				GlobalVariables.GetInstance().p_itemQuantity = pNode["quest_itemQuantity"].AsInt;
				GlobalVariables.GetInstance().p_cumulativeWeight = pNode["quest_cumulativeWeight"].AsFloat;
				GlobalVariables.GetInstance().p_giftsSentCount = pNode["quest_giftsSentCount"].AsInt;
					
					// Gift related data
				GlobalVariables.GetInstance().sentGiftIds = pNode["sentGiftIds"];
				GlobalVariables.GetInstance().sentGiftCount = pNode["sentGiftCount"].AsInt;
				GlobalVariables.GetInstance().sentGiftDate = pNode["sentGiftDate"];
				SetServerDataToLocal();
			}

			// Set mounted items
			if(GameManager.GetInstance().GetGameState() == GameManager.GameState.HOME_SCAPE)
			{
				GameObject homescapeui = GameManager.GetInstance().canvasObj.FindChild("HomeScapeUI").gameObject;
				if(homescapeui != null)
				{
					homescapeui.GetComponent<HomeScapeUI>().SetMountItems();
				}
			}
			UserDetails.GetInstance().ReplenishEnergyBasedOnLastSession();
			QuestManager.GetInstance().CheckQuest();

			PlayerPrefs.SetInt("IsNeedToGetDetailsFrmServer", 1);
			GameManager.GetInstance().ShowLoadingPanel(false);
			GameManager.GetInstance().SetGameState(GameManager.GameState.HOME_SCAPE);
		

			if(giveGift && UserDetails.GetInstance().isTutorialComplete == 1)
			{
				giveGift = false;
				ShowRewardsPopUp(loginsCount);
			}
		}
		else
		{
			s_getAlluserDetails = null;
			UserDetails.GetInstance().isGettingDataFrmServerOnGameLaunch = false;
			GameManager.GetInstance().ShowPopup("Error getting user details. Please try again.", true, false, false, "Retry", "UserDetails_Retry", "OK", "Popup_ok",-1, false);
		}
	}

	public void GetSyncNum()
	{
	}

	private IEnumerator GetReceivedGifts()
	{
		s_receivedGifts = new WWW(urlPrelink + "giftManager.php" +
			"?akey=" + UserDetails.GetInstance().userKey +
			"&plf=" + UserDetails.GetInstance().platform +
			"&action=get" +
			"&rec=" + UserDetails.GetInstance().fbId +
			"&recUid=" + UserDetails.GetInstance().uid);
		
		yield return s_receivedGifts;
		
		if(s_receivedGifts.error == null && s_receivedGifts.text != string.Empty && !s_receivedGifts.text.Contains("ERROR"))
		{
			UserDetails.GetInstance().receivedGiftsList = s_receivedGifts.text;
			XmlDocument giftsXml = new XmlDocument();
			giftsXml.LoadXml(UserDetails.GetInstance().receivedGiftsList);
			XmlNodeList giftsList = giftsXml.SelectNodes("gifts/gift");
			if(giftsList.Count > 0 && UserDetails.GetInstance().isTutorialComplete == 1)
			{
				isGiftsReceived = true;
			}
		}
		
	}

	private void GetGameFriendsList()
	{
		s_gameFriends = new WWW(urlPrelink + "getFBFriendlist.php?" + 
			"akey=" + UserDetails.GetInstance().userKey + 
			"&plf=" + UserDetails.GetInstance().platform + 
			"&auth=" + UserDetails.GetInstance().fbAccessToken +
			"&uid=" + UserDetails.GetInstance().uid +
			"&format=1&showOnlyGameFriends=true");
	
	}

	public void GetFbFriendsList()
	{
		s_fbFriends = new WWW("https://graph.facebook.com/" + UserDetails.GetInstance().fbId + "/friends?" +
			"access_token=" + UserDetails.GetInstance().fbAccessToken + "&format=1");
	}

	public void GetVersionNumber()
	{		
		s_versionCheck = new WWW(urlPrelink + "checkVersion.php?akey=" + UserDetails.GetInstance().userKey + "&plf=" + UserDetails.GetInstance().platform + "&version=" + GlobalVariables.GetInstance().currentVersionNum + "&platform=" + UserDetails.GetInstance().platform);
	}

	public static string CalculateMD5Hash(string input)
	{
		MD5 md5 = System.Security.Cryptography.MD5.Create();
		byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
		byte[] hash = md5.ComputeHash(inputBytes);
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			sb.Append(hash[i].ToString("X2"));
		}
		return sb.ToString().ToLower();
	}


}
