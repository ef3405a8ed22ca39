/*
 * Holds the player's profile as one shared object: currency, XP and level, energy, settings,
 * purchases, and per-item statistics stored as comma-separated strings. Init seeds it from
 * PlayerPrefs, fixed defaults and the property XML held by XMLDetails. The Set methods parse the
 * stored strings into XMLDetails' item lists. SaveLocalData rebuilds the strings from those lists,
 * each value followed by a comma, and then sends the profile to the server. Level-up reads the
 * XMLDetails level table, and energy refill compares the current time with the saved end of the
 * last session.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

public class UserDetails
{
    #region Common
    public string fbId = string.Empty;
	public string uid = string.Empty;
	public string userName = string.Empty;
	public string userKey = string.Empty;
	public string platform = string.Empty;
    public string fbAccessToken = string.Empty;

	/// <summary>
	/// XP total that ends the current level; IncrementLevel copies it from the level table.
	/// </summary>
	public float maxExperience = 140;
	public List<int> inappNoOfCoins;
	public int coins;
    public int levelNo = 1;
    public int reputation;
    public int xp;
    
	/// <summary>
	/// 0 until the tutorial finishes; Tutorial sets it to 1 and also stores it in PlayerPrefs.
	/// </summary>
	public int isTutorialComplete;
    public float maxEnergy = 10;
    public float playerEnergy;

    /// <summary>
    /// Comma-separated ids, each followed by a comma, with id 0 present from the start.
    /// AddToPurchased appends to these strings, and RemoveItem never drops id 0.
    /// </summary>
    public string purchasedBaits = "0,";
    public string purchasedRods = "0,";
    public string purchasedReels = "0,";
    public string purchasedHooks = "0,";

    public string activeTournmentsCount;

	/***** Settings Start****/
	public string sfxStaus;
	public string castingStatus;
	public string musicStaus;
	public string reelingStatus;
	public string vibrationStaus;
	/***** Settings End****/

	/***** Equipped Items Start ****/
	public int selectedBait;
	public int selectedReel;
	public int selectedHook;
    public int selectedRod;
	/***** Equipped Items END ****/

    public string inventoryCaughtFishes = string.Empty;
    public int maxInvFishCapacity = 5;
	public int invFishCount;

	public bool isUserAllowedToPurchase;
	public int syncNum;
	
	/***** Server Data Start ****/
    public string friendIds = string.Empty;
    public string gameFriendsList = string.Empty;
    public string receivedGiftsList = string.Empty;

    //store details
    public string caughtFishes = string.Empty;
    /// <summary>
    /// Per-fish values in XMLDetails order, written by SaveLocalData with the invariant culture and
    /// truncated to two decimals, and read back by the Set methods.
    /// </summary>
    public string maxWeightOfCaughtFish = string.Empty;
    public string totalWeightOfCaughtFish = string.Empty;
    public string unlockedLocations = "0,";
    public string unlockedLocationName;

    //home scape
    public int currentHomeScapeNo = 1;
    public int currentShackNo = 1;
    public string mountedRods = string.Empty;
    public string mountedBaits = string.Empty;
    public string mountedFishes = string.Empty;

    public int lastBoughtHomeScapeNo = 1;
    public int lastBoughtAquariumNo = 1;
    
    
    /// <summary>
    /// Per-item counts in the order of XMLDetails' rods, reels, baits and hooks; SaveLocalData
    /// rebuilds all four.
    /// </summary>
    public string totalFishCountForRods = string.Empty;
    public string totalFishCountForLines = string.Empty;
    public string totalFishCountForBaits = string.Empty;
    public string totalFishCountForHooks = string.Empty;

    /// <summary>
    /// Init fills this from the property XML: names containing Shack go here, names containing
    /// Aquarium go to aquariumsNodes.
    /// </summary>
    public List<XmlNode> hutsNodes;
    public List<XmlNode> aquariumsNodes;
    public int adDisplayFreqCount = 0;
    /***** Server Data END ****/

    public bool isGettingDataFrmServerOnGameLaunch = true;

    public int isSaleAvailable;
    public string storeSaleText;

    public string selectedRegion = string.Empty;
    public string selectedSpot = string.Empty;

    //mail box
    public int lastMsgId;
    public bool isNewMessageAvailable;
    public XmlNodeList mailBoxMessages;

    /// <summary>
    /// Invariant-culture DateTime text of when the last session ended;
    /// ReplenishEnergyBasedOnLastSession splits it.
    /// </summary>
    string lastSessionEndTime = string.Empty;

    public int joinedTourId = -1;
    public bool showTournamentExclamation = true;
    #endregion

	#region template

    private static UserDetails instance = null;
    /// <summary>
    /// Created on the first call; after that every call returns the same object, so all callers
    /// share one profile.
    /// </summary>
    public static UserDetails GetInstance()
    {
        if (instance == null)
        {
            instance = new UserDetails();
        }
        
        return instance;
    }

    /// <summary>
    /// Must run after XMLDetails holds propertyDataFromServer, which is parsed here. The values set
    /// below, such as coins, settings and energy, overwrite whatever the object held before.
    /// </summary>
    public void Init()
    {
        inappNoOfCoins = new List<int>();

        string serverTime = DateTime.Now.ToString();

        GetSelectedRegionAndSpot();

		lastSessionEndTime = PlayerPrefs.GetString("lastSessionEndTime");
        lastMsgId = PlayerPrefs.GetInt("LastMsgID",0);

        hutsNodes = new List<XmlNode>();
        aquariumsNodes = new List<XmlNode>();
        XmlDocument doc; XmlNodeList nodeList;
        doc = new XmlDocument();
        doc.LoadXml(XMLDetails.GetInstance().propertyDataFromServer);
        nodeList = doc.SelectNodes("Properties/Property");

        foreach (XmlNode node in nodeList)
        {
            // Every Property node needs a Name attribute, because GetNamedItem returns null
            // without one. Shack is tested first, so a name containing both words goes to the huts
            // list, and nodes matching neither are dropped.
            if (node.Attributes.GetNamedItem("Name").Value.Contains("Shack"))
            {
                hutsNodes.Add(node);
            }
            else if (node.Attributes.GetNamedItem("Name").Value.Contains("Aquarium"))
            {
                aquariumsNodes.Add(node);
            }
        }
        
        fbId = PlayerPrefs.GetString("fbId", string.Empty);
        userName = PlayerPrefs.GetString("userName", string.Empty);
        uid = PlayerPrefs.GetString("uid", string.Empty);
        fbAccessToken = PlayerPrefs.GetString("fbAccessToken");

        /******* Default SettingItems ****/

        castingStatus = "FLICK";
        sfxStaus = "ON";
        musicStaus = "ON";
        reelingStatus = "ON";

		coins = 3000;
		
        playerEnergy = maxEnergy;

		syncNum = PlayerPrefs.GetInt ("syncNum");

        GlobalVariables.GetInstance().selected_avatarName = PlayerPrefs.GetString("avatarName", "Girl_char");

        Debug.Log("user details init done");
    }

    public void SetCaughtFishesCount()
    {
        // Entry i sets the catch count of fish i. Example: "3,0,7," with four fishes splits into
        // 3, 0, 7 and an empty entry, giving counts 3, 0, 7 and 0.
        string[] fishArr = caughtFishes.Split(',');
        
        for (int i = 0; i < XMLDetails.GetInstance().fishes.Count; i++)
        {
            // The Length > 1 test treats a string with no comma as holding no data, so every count
            // resets to 0; a non-numeric entry makes Convert throw.
            if (fishArr.Length > 1 && i < fishArr.Length && fishArr[i] != null && fishArr[i] != string.Empty)
            {
                XMLDetails.GetInstance().fishes[i].catchCount = Convert.ToInt32(fishArr[i]);
            }
            else
            {
				XMLDetails.GetInstance().fishes[i].catchCount = 0;
            }
        }
    }

    public void SetTotalFishCountForRods()
    {
        // Same parsing rule as SetCaughtFishesCount, applied to the rod list; the bait, hook and
        // line methods below repeat it for their own lists.
        string[] rodArr = totalFishCountForRods.Split(',');

        for (int i = 0; i < XMLDetails.GetInstance().rods.Count; i++)
        {
            if (rodArr.Length > 1 && i < rodArr.Length && rodArr[i] != null && rodArr[i] != string.Empty)
            {
                XMLDetails.GetInstance().rods[i].noOfFishes = Convert.ToInt32(rodArr[i]);
            }
            else
            {
				XMLDetails.GetInstance().rods[i].noOfFishes = 0;
            }
        }
    }

    public void SetTotalFishCountForBaits()
    {
        string[] baitArr = totalFishCountForBaits.Split(',');

        for (int i = 0; i < XMLDetails.GetInstance().baits.Count; i++)
        {
            if (baitArr.Length > 1 && i < baitArr.Length && baitArr[i] != null && baitArr[i] != string.Empty)
            {
                XMLDetails.GetInstance().baits[i].usageCount = Convert.ToInt32(baitArr[i]);
            }
            else
            {
				XMLDetails.GetInstance().baits[i].usageCount = 0;
            }
        }
    }

    public void SetTotalFishCountForHooks()
    {
        string[] hookArr = totalFishCountForHooks.Split(',');

        for (int i = 0; i < XMLDetails.GetInstance().hooks.Count; i++)
        {
            if (hookArr.Length > 1 && i < hookArr.Length && hookArr[i] != null && hookArr[i] != string.Empty)
            {
                XMLDetails.GetInstance().hooks[i].usageCount = Convert.ToInt32(hookArr[i]);
            }
            else
            {
				XMLDetails.GetInstance().hooks[i].usageCount = 0;
            }
        }
    }

    public void SetTotalFishCountForLines()
    {
        string[] reelArr = totalFishCountForLines.Split(',');

        for (int i = 0; i < XMLDetails.GetInstance().reels.Count; i++)
        {
            if (reelArr.Length > 1 && i < reelArr.Length && reelArr[i] != null && reelArr[i] != string.Empty)
            {
                XMLDetails.GetInstance().reels[i].noOfFishes = Convert.ToInt32(reelArr[i]);
            }
            else
            {
				XMLDetails.GetInstance().reels[i].noOfFishes = 0;
            }
        }
    }

    public void SetMaxWeightOfCaughtFishes()
    {
        // Parsed with the invariant culture, matching how SaveLocalData writes the value, then cut
        // to two decimals.
        string[] fishArr = maxWeightOfCaughtFish.Split(',');

        for (int i = 0; i < XMLDetails.GetInstance().fishes.Count; i++)
        {
            if (fishArr.Length > 1 && i < fishArr.Length && fishArr[i] != null && fishArr[i] != string.Empty)
            {
                XMLDetails.GetInstance().fishes[i].maxWeightCaught = Truncate(Convert.ToSingle(fishArr[i], CultureInfo.InvariantCulture), 2);
            }
            else
            {
                XMLDetails.GetInstance().fishes[i].maxWeightCaught = 0;
            }
        }
    }

    public void SetTotalWeightOfCaughtFishes()
    {
        string[] fishArr = totalWeightOfCaughtFish.Split(',');

        for (int i = 0; i < XMLDetails.GetInstance().fishes.Count; i++)
        {
            if (fishArr.Length > 1 && i < fishArr.Length && fishArr[i] != null && fishArr[i] != string.Empty)
            {
                XMLDetails.GetInstance().fishes[i].totalWeightCaught = Truncate(Convert.ToSingle(fishArr[i], CultureInfo.InvariantCulture), 2);
            }
            else
            {
                XMLDetails.GetInstance().fishes[i].totalWeightCaught = 0;
            }
        }
    }

    void Update()
    {
        
    }

	public void AddCoins(int val)
	{
		coins += val;
		GameManager.GetInstance().PlayParticles("Coins");
	}

	public void AddXp(int val)
	{
		xp += val;
		GameManager.GetInstance().PlayParticles("Experience");
    }

    public void AddReputationVal(int val)
    {
        reputation += val;
		GameManager.GetInstance().PlayParticles("Reputation");
    }

	public void AddEnergy(int val)
	{
		// A zero change returns before the particles play.
		if (val == 0)
			return;

		GetInstance().playerEnergy += val;


		// The result is clamped to 0..maxEnergy. Example: 9 with a maximum of 10, plus 3, gives
		// 12, stored as 10.
		if (GetInstance().playerEnergy > GetInstance().maxEnergy)
		{
			GetInstance().playerEnergy = GetInstance().maxEnergy;
		}

		if(GetInstance().playerEnergy < 0)
		{
			GetInstance().playerEnergy = 0;
		}

		GameManager.GetInstance().PlayParticles("Energy");
	}

    public void AddToPurchasedBaits(int baitNum)
    {
        // Example: "0," plus id 4 gives "0,4,". An id already present is appended again.
        purchasedBaits += baitNum + ",";
    }

    public void AddToPurchasedRods(int rodNum)
    {
        purchasedRods += rodNum + ",";
    }

    public void AddToPurchasedReels(int reelNum)
    {
        purchasedReels += reelNum + ",";
    }

    public void AddToPurchasedHooks(int hookNum)
    {
        purchasedHooks += hookNum + ",";
    }

    /// <summary>
    /// Drops only the first entry equal to id and skips empty ones, so "0,2,5,2," with id 2 gives
    /// "0,5,2,"; id 0 is never removed. Each non-empty entry must parse as a 16-bit integer.
    /// </summary>
    public string RemoveItem(int id, string[] stringArr)
    {
        string resultString = string.Empty;

        bool isRemoved = false;

        for (int i = 0; i < stringArr.Length; i++)
        {
            if (id != 0 && stringArr[i] != string.Empty && Convert.ToInt16(stringArr[i]) == id && !isRemoved)
            {
                isRemoved = true;
            }
            else if(stringArr[i] != string.Empty)
            {
                resultString += stringArr[i]+",";
            }
        }

        return resultString;
    }

    public void AddToCaughtFishes(int fishNum, int sellingPrice)
    {
        bool isFishNumExist = false;

        string[] fishArr = inventoryCaughtFishes.Split(',');

        // Entries run type#count#totalPrice#totalWeight, each closed by a comma, so the split ends
        // with an empty entry, and that entry stops the loop.
        for (int i = 0; i < fishArr.Length && fishArr[i] != string.Empty; i++)
        {
            string[] fishSubArr = fishArr[i].Split('#');
            int fishType = Convert.ToInt32(fishSubArr[0]);
            if (fishNum == fishType)
            {
                isFishNumExist = true;
                fishSubArr[1] = (Convert.ToInt32(fishSubArr[1]) + 1).ToString();
                fishSubArr[2] = (Convert.ToInt32(fishSubArr[2]) + sellingPrice).ToString();
                // Adds the catch weight from FishManager. Parsing and printing both use the
                // invariant culture, so the decimal point is the same under any device locale.
                fishSubArr[3] = (Convert.ToSingle(fishSubArr[3], CultureInfo.InvariantCulture) + FishManager.GetInstance().caughtFishWeight).ToString(CultureInfo.InvariantCulture);
                fishArr[i] = fishSubArr[0] + "#" + fishSubArr[1] + "#" + fishSubArr[2] + "#" + fishSubArr[3];
                break;
            }
        }

        // Example: "3#2#40#1.5," after a type-3 catch worth 20 weighing 0.5 becomes "3#3#60#2,".
        // Only the array entry changed, so the whole string is rebuilt from it.
        if (isFishNumExist)
        {
            inventoryCaughtFishes = string.Empty;
            for(int i = 0; i < fishArr.Length && fishArr[i] != string.Empty; i++)
            {
                inventoryCaughtFishes += fishArr[i] + ",";
            }
        }
        else
        {
            // A type not yet in the inventory starts at count 1 with this catch's price and
            // weight.
            string fishStr = fishNum + "#" + "1#"+ sellingPrice + "#" + FishManager.GetInstance().caughtFishWeight.ToString(CultureInfo.InvariantCulture);
            inventoryCaughtFishes += fishStr + ",";
        }
    }

    #endregion

    public void SaveHomeScapeData()
    {
    }

    public void SaveMountedItemsData()
    {
	}

	public void SaveCoinsData()
	{
		PlayerPrefs.SetInt("coins",coins);
	}

    public void SaveXpData()
    {
        PlayerPrefs.SetInt("xp", xp);
    }

	public void SaveFbDetails()
	{
        PlayerPrefs.SetString("fbId", fbId);
        PlayerPrefs.SetString("fbAccessToken", fbAccessToken);
    }

    public void SaveLocalData()
    {
        // Written with the invariant culture, which is the layout
        // ReplenishEnergyBasedOnLastSession splits apart.
        lastSessionEndTime=System.DateTime.Now.ToString(CultureInfo.InvariantCulture);
        PlayerPrefs.SetString("lastSessionEndTime",lastSessionEndTime);
        PlayerPrefs.SetString("fbAccessToken", fbAccessToken);

        caughtFishes = string.Empty;
        // Each loop writes one value per list item plus a trailing comma, which lets the Set
        // methods pass their Length > 1 test.
        for (int i = 0; i < XMLDetails.GetInstance().fishes.Count; i++)
        {
            caughtFishes += XMLDetails.GetInstance().fishes[i].catchCount + ",";
        }

        maxWeightOfCaughtFish = string.Empty;
        for (int i = 0; i < XMLDetails.GetInstance().fishes.Count; i++)
        {
            maxWeightOfCaughtFish += Truncate(XMLDetails.GetInstance().fishes[i].maxWeightCaught, 2).ToString(CultureInfo.InvariantCulture) + ",";
        }

        totalWeightOfCaughtFish = string.Empty;
        for (int i = 0; i < XMLDetails.GetInstance().fishes.Count; i++)
        {
            totalWeightOfCaughtFish += Truncate(XMLDetails.GetInstance().fishes[i].totalWeightCaught, 2).ToString(CultureInfo.InvariantCulture) + ",";
        }

        totalFishCountForRods = string.Empty;
        for (int i = 0; i < XMLDetails.GetInstance().rods.Count; i++)
        {
            totalFishCountForRods += XMLDetails.GetInstance().rods[i].noOfFishes + ",";
        }

        totalFishCountForLines = string.Empty;
        for (int i = 0; i < XMLDetails.GetInstance().reels.Count; i++)
        {
            totalFishCountForLines += XMLDetails.GetInstance().reels[i].noOfFishes + ",";
        }

        totalFishCountForBaits = string.Empty;
        for (int i = 0; i < XMLDetails.GetInstance().baits.Count; i++)
        {
            totalFishCountForBaits += XMLDetails.GetInstance().baits[i].usageCount + ",";
        }

        totalFishCountForHooks = string.Empty;
        for (int i = 0; i < XMLDetails.GetInstance().hooks.Count; i++)
        {
            totalFishCountForHooks += XMLDetails.GetInstance().hooks[i].usageCount + ",";
        }

        // Runs only after every string has been rebuilt, so the server receives the current lists.
        Server.instance.SendDetailsToServer();
    }

    public void SaveEquippedItems()
    {
        SaveLocalData();
    }

    public void SaveLocationDetails(string locationName)
    {
    }

    /// <summary>
    /// Cuts toward zero, without rounding: Truncate(2.789, 2) = 278.9 cut to 278, divided by 100 =
    /// 2.78. The float is taken at its decimal value, so 2.35f stays 2.35.
    /// </summary>
    public float Truncate(float value, int digits)  
	{  
		decimal mult = (decimal)Math.Pow(10.0, digits);
		double result = (double)(Math.Truncate((decimal)value * mult) / mult);
		return (float)result;
	}

    public void CheckForLevelUp()
    {
		// levelNo indexes levelUpDetails directly, so the table needs an entry at the current
		// level. The last level has none above it to reach.
		if (levelNo < XMLDetails.GetInstance().levelUpDetails.Count - 1 && xp >= XMLDetails.GetInstance().levelUpDetails[levelNo].totalXpReq)
        {
			// The LEVEL_UP state follows a gained level; when no level is gained, badge unlocks
			// are checked instead.
			IncrementLevel();
			GameManager.GetInstance().SetGameState(GameManager.GameState.LEVEL_UP);
        }
        else
        {
            GameManager.GetInstance().CheckForBadgeUnlock();
        }
    }

    public void IncrementLevel()
    {
        levelNo++;

		// Skips every further level whose requirement xp strictly exceeds. Example: with
		// requirements 0, 100, 250 and 500 and xp 300 at level 1, levelNo goes to 2, the loop
		// passes 2 since 300 > 250, stops at 3, and maxExperience becomes 500.
		while (levelNo < XMLDetails.GetInstance().levelUpDetails.Count && xp > XMLDetails.GetInstance().levelUpDetails[levelNo].totalXpReq)
		{
			levelNo ++;
		}
		

        // The clamp keeps the index inside the table for the two reads below.
        if (levelNo >= XMLDetails.GetInstance().levelUpDetails.Count)
        {
			levelNo = XMLDetails.GetInstance().levelUpDetails.Count - 1;
        }

		// The new level's entry sets both the XP target and the energy cap.
		maxExperience = XMLDetails.GetInstance().levelUpDetails[levelNo].totalXpReq;
		maxEnergy = XMLDetails.GetInstance().levelUpDetails[levelNo].energyCapacity;
    }

    public void GetSelectedRegionAndSpot()
    {
        string region = PlayerPrefs.GetString("selectedRegion");

        // PlayerPrefs returns an empty string for a missing key, which keeps the current value.
        if (region != string.Empty)
        {
            selectedRegion = region;
        }

        string spot = PlayerPrefs.GetString("selectedSpot");

        if (spot != string.Empty)
        {
            selectedSpot = spot;
        }
    }

    public void SaveSelectedRegionAndSpot()
    {
        PlayerPrefs.SetString("selectedRegion", selectedRegion);
        PlayerPrefs.SetString("selectedSpot", selectedSpot);
    }

	/// <summary>
	/// Parses DateTime.Now text as month/day/year hour:min:sec, 24-hour, as the invariant culture
	/// writes it and as the session end time is saved.
	/// </summary>
	public void ReplenishEnergyBasedOnLastSession()
	{
		string serverCurrTimeStr = DateTime.Now.ToString (CultureInfo.InvariantCulture);
		
		string[] serverCurrDateTimeArr = serverCurrTimeStr.Split (' ');
		string[] serverCurrDateArr = serverCurrDateTimeArr [0].Split ('/');
		string[] serverCurrTimeArr = serverCurrDateTimeArr [1].Split (':');
		
		string serverCurrMonthStr = serverCurrDateArr [0];
		int serverCurrDateInt = Convert.ToInt16 (serverCurrDateArr [1]);
		string serverCurrYearStr = serverCurrDateArr [2];
		
		int serverCurrHourInt = Convert.ToInt16 (serverCurrTimeArr [0]);
		int serverCurrMinInt = Convert.ToInt16 (serverCurrTimeArr [1]);
		string serverCurrSecStr = serverCurrTimeArr [2];
		
		string lastSessionEndTimeSaved = PlayerPrefs.GetString("lastSessionEndTime");
		
		// A saved value replaces the one in memory; when neither exists, energy is left unchanged.
		if(lastSessionEndTimeSaved != string.Empty)
		{
			lastSessionEndTime = lastSessionEndTimeSaved;
		}
		
		if (lastSessionEndTime != string.Empty)
		{
			string[] prevDateTimeArr = lastSessionEndTime.Split (' ');
			string[] prevDateArr = prevDateTimeArr [0].Split ('/');
			string[] prevTimeArr = prevDateTimeArr [1].Split (':');
			
			string prevMonthStr = prevDateArr [0];
			int prevDateInt = Convert.ToInt16 (prevDateArr [1]);
			string prevYearStr = prevDateArr [2];
			
			int prevHourInt = Convert.ToInt16 (prevTimeArr [0]);
			int prevMinInt = Convert.ToInt16 (prevTimeArr [1]);
			string prevSecStr = prevTimeArr [2];
			
			// Only the day-of-month field decides here: a different day refills energy fully.
			if (prevDateInt != serverCurrDateInt)
			{
				GetInstance().playerEnergy = GetInstance().maxEnergy;
			}
			else
			{
				int hourDiff = serverCurrHourInt - prevHourInt;
				// On the same day, a gap of two or more hours also refills energy fully.
				if (hourDiff >= 2)
				{
					GetInstance().playerEnergy = GetInstance().maxEnergy;
				}
				else
				{
					int minDiff = 0;
					// Integer division grants one energy per two whole minutes. Example: 14:50 to
					// 15:10 gives hourDiff 1 and minutes 10 - 50 + 60 = 20, so 10 energy, which
					// AddEnergy clamps. When the current hour is earlier than the saved one, no
					// branch runs.
					if (hourDiff == 0)
					{
						minDiff = serverCurrMinInt - prevMinInt;

						GetInstance().AddEnergy(minDiff / 2);
					}
					else if (hourDiff > 0)
					{
						minDiff = serverCurrMinInt - prevMinInt + hourDiff * 60;

						GetInstance().AddEnergy(minDiff / 2);
					}
				}
			}
		}
	}
}
