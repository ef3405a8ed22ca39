/*
 * Tracks the player's joined tournament: it sends three server requests (stat submission,
 * remaining time, results), runs a local countdown and shows results and rewards. Request methods
 * create WWW objects and clear their done flags. Update checks each request every frame, handles
 * its reply or error once, and then sets the flag. A received remaining time seeds hh, mm and ss;
 * when the countdown reaches zero the result popup loads, pausing the game and requesting results.
 * Clicks arrive through the static GameManager.clickedButton and cover closing results, the
 * in-game details popup and reward claims.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;
using System.Globalization;

public class TournamentManager : MonoBehaviour
{
	static TournamentManager instance;

    public int locationId;
    public string locationName;
    public string tournamentName;
    public int tournamentId;
    public int tournamentType;
    public bool isTournamentResultShown;

    /// <summary>
    /// Pending requests; each has a done flag below that its request method clears and Update sets
    /// once the reply or error is handled.
    /// </summary>
    WWW s_tournamentResult;
    WWW s_fishData;
    WWW s_remainingTime;
    bool s_isfishDataDone         = false;
    bool s_isRemainingTimeDone    = false;
    bool s_tournamentResultDone   = false;

    Text countDownTimer;
    Transform tourInGamePlayersList;
    public Transform tourInGamePopUp = null;
    public Text tournamentTimer;

    /// <summary>
    /// Countdown parts, -1 until a remaining-time reply arrives; t_time accumulates frame time
    /// toward the next whole second.
    /// </summary>
    int hh = -1;
    int mm = -1;
    int ss = -1;
    float t_time;
    public bool isTimeRecieved;

    GameObject resultPopup;
    /// <summary>
    /// Buffered name, rank and score rows for the in-game standings list, used when no result popup
    /// exists.
    /// </summary>
    List<string> namesList = new List<string>();
    List<string> rankList = new List<string>();
    List<string> statsList = new List<string>();

    /// <summary>
    /// Seconds since the last connectivity check while in a tournament.
    /// </summary>
    float timer = 0;

    // Tournament rewards vars 
    // Each reward vars
    public int g_xpReward;
    public int g_repReward; 
    public int g_coins;
    public int s_xpReward;
    public int s_repReward;
    public int s_coins;
    public int b_xpReward;
    public int b_repReward;
    public int b_coins; 

	//TFish details for this tournament
	public int tfishId;
	public string objectiveText; 

    /// <summary>
    /// 0 means no rank; it is set from the results reply, and only 1 to 3 lead to a reward.
    /// </summary>
    public int playerRank;
    string playerScore;

	//The time for this tournament next slot
	public string remainingTimeToShowInTournScreen;

	// Use this for initialization
	void Awake()
	{ 
		// Keeps the first instance across scene loads and destroys later copies; GetInstance
		// returns null before that.
		if(instance == null)
		{
			instance = this; 
			DontDestroyOnLoad(this.gameObject);
		}   
		else
			Destroy(this.gameObject); 
	}

	public static TournamentManager GetInstance()
	{
		return instance;
	}

	// Use this for initialization
	void Start () 
	{ 
		timer = 0;
    } 

	// Update is called once per frame
	void Update () 
	{ 
		// A successful submission only marks itself handled; an error is reported only while in a
		// tournament, otherwise the flag stays false and the check repeats next frame.
		if( s_fishData != null && s_fishData.isDone && !s_isfishDataDone && s_fishData.error == null )
		{
			s_isfishDataDone = true;
		}
		else if( !s_isfishDataDone && s_fishData != null && s_fishData.error != null && GlobalVariables.GetInstance().isInTournament)
		{
			s_isfishDataDone = true;
			GameManager.GetInstance().ShowPopup("CONNECTION LOST\n TRY AGAIN LATER",true,false,true,"HomeScape", "Pause_MainMenu", "OK", "Popup_ok");
		}

        // Nothing below runs until a tournament has been joined, including click handling and
        // reply parsing.
        if (!GlobalVariables.GetInstance().hasJoinedAnyTournament)
            return;

        if (GlobalVariables.GetInstance().isInTournament)
        {
            timer += Time.deltaTime;
            // The reachability check runs every 60 seconds of scaled time; while Time.timeScale is
            // 0, deltaTime is 0, so the check pauses too.
            if (timer > 60)
            {
                if (!CheckInternetAvailability())
                    GameManager.GetInstance().ShowPopup("CONNECTION LOST\n TRY AGAIN LATER", true, false, true, "HomeScape", "Pause_MainMenu", "OK", "Popup_ok");

                timer = 0;
            }
        }

		switch( GameManager.clickedButton )
		{
		case "tResult_close":
            // Ranks 1 to 3 open the rewards popup and keep the joined state until
            // TournamentRewardClaim. Any other rank clears the joined state in PlayerPrefs and
            // UserDetails, then reloads Location_01 unless the game is on the home scape.
            if (playerRank != 0 && playerRank < 4)
            {
                GameManager.GetInstance().ShowTournamentRewardsPopup();
                if (GameManager.GetInstance().GetGameState() == GameManager.GameState.HOME_SCAPE)
                    ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOME_SCAPE);
                else
                    ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.IN_GAME);
            }
            else
            {
                isTournamentResultShown = false;
                Time.timeScale = 1;
                GlobalVariables.GetInstance().hasJoinedAnyTournament = false;
                PlayerPrefs.SetInt("hasJoinedAnyTournament", 0);
                UserDetails.GetInstance().joinedTourId = -1;
                UserDetails.GetInstance().SaveLocalData();
                if (GameManager.GetInstance().GetGameState() == GameManager.GameState.HOME_SCAPE)
                    ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOME_SCAPE);
                else
                {
                    GameManager.GetInstance().SetGameState(GameManager.GameState.LOADING);
                    GameManager.GetInstance().DestroyLocation();
                    GameManager.isSceneLoaded = false;
                    Application.LoadLevel("Location_01");
                }
            }
			GameManager.clickedButton = string.Empty;
			break;
		case "tourDetails_close":
			GameManager.clickedButton = string.Empty;
			tourInGamePopUp.gameObject.SetActive( false );
			ScreenManager.GetInstance().GetScreenObject( ScreenManager.UIScreens.IN_GAME ).transform.GetComponent<InGameUI>().SetPauseBtnActive( true );
			break; 
		case "playerStandings":
			GameManager.clickedButton = string.Empty;
			DisplayTournamentDetails();
			GetTournamentResult();
			break; 
        case "TournamentRewardClaim":
            isTournamentResultShown = false;
            Time.timeScale = 1;
            GameManager.clickedButton = string.Empty;
            // Reward amounts come from per-tier PlayerPrefs keys; a rank outside 1 to 3 adds
            // nothing but still clears the joined state below.
            switch (playerRank)
            {
                case 1:
                    UserDetails.GetInstance().coins += PlayerPrefs.GetInt("Gold_Coins_Reward");
                    UserDetails.GetInstance().reputation += PlayerPrefs.GetInt("Gold_Rep_Reward");
                    UserDetails.GetInstance().xp += PlayerPrefs.GetInt("Gold_XP_Reward");
                    break;
                case 2:
                    UserDetails.GetInstance().coins += PlayerPrefs.GetInt("Silver_Coins_Reward"); 
                    UserDetails.GetInstance().reputation += PlayerPrefs.GetInt("Silver_Rep_Reward");
                    UserDetails.GetInstance().xp += PlayerPrefs.GetInt("Silver_XP_Reward");
                    break;
                case 3:
                    UserDetails.GetInstance().coins += PlayerPrefs.GetInt("Bronze_Coins_Reward"); 
                    UserDetails.GetInstance().reputation += PlayerPrefs.GetInt("Bronze_Rep_Reward");
                    UserDetails.GetInstance().xp += PlayerPrefs.GetInt("Bronze_XP_Reward");
                    break;
            }
            GlobalVariables.GetInstance().hasJoinedAnyTournament = false;
            PlayerPrefs.SetInt("hasJoinedAnyTournament", 0);
            UserDetails.GetInstance().joinedTourId = -1;
            UserDetails.GetInstance().SaveLocalData();
            GameManager.GetInstance().RemoveTournamentRewardsPopup();
            if (GameManager.GetInstance().GetGameState() == GameManager.GameState.IN_GAME)
            {
                GameManager.GetInstance().SetGameState(GameManager.GameState.LOADING);
                GameManager.GetInstance().DestroyLocation();
                GameManager.isSceneLoaded = false;
                Application.LoadLevel("Location_01");
            }
            break;
		}

		// Handles the remaining-time reply once. Example: hours 1, minutes 0, seconds 5 gives hh
		// 1, mm 0, ss 5. tournamentFound false clears the joined flag and id and ends this Update
		// early, leaving isTimeRecieved false.
		if( s_remainingTime != null && s_remainingTime.isDone && !s_isRemainingTimeDone && s_remainingTime.error == null)
		{
			s_isRemainingTimeDone = true;
			
			XmlDocument doc = new XmlDocument();
			doc.LoadXml( s_remainingTime.text );
			
			XmlNode node = doc.SelectSingleNode("tournamentTimeRemaining");

            if (!Convert.ToBoolean(node.Attributes.GetNamedItem("tournamentFound").Value))
            {
                PlayerPrefs.SetInt("hasJoinedAnyTournament", 0);
                UserDetails.GetInstance().joinedTourId = -1;
                return;
            }

			// Convert.ToInt16 throws on non-numeric attribute text.
			hh = Convert.ToInt16( node.Attributes.GetNamedItem("hours").Value );
			mm = Convert.ToInt16( node.Attributes.GetNamedItem("minutes").Value );
			ss = Convert.ToInt16( node.Attributes.GetNamedItem("seconds").Value );

			isTimeRecieved = true;
		} 
		else if( s_remainingTime != null && s_remainingTime.error != null && !s_isRemainingTimeDone )
		{ 
			Debug.Log("error occured   " + s_remainingTime.error);
			s_isRemainingTimeDone = true;

			GameManager.GetInstance().ShowPopup("CONNECTION LOST\n TRY AGAIN LATER",true,false,true,"OK", "Popup_ok", "OK", "Popup_ok");
		}

		// Results and the countdown wait for a remaining time, so the zero check below cannot load
		// the popup while hh, mm and ss still hold -1.
		if( !isTimeRecieved )
			return;


		// Handles the results reply once. With a result popup, the popup header gets the rank and
		// score and every player row is written into the popup; without one, the first five rows
		// are buffered for the in-game list.
		if( s_tournamentResult != null && s_tournamentResult.isDone && !s_tournamentResultDone && s_tournamentResult.error == null)
		{
			s_tournamentResultDone = true;
			
			XmlDocument doc = new XmlDocument();
			doc.LoadXml( s_tournamentResult.text );
			Debug.Log("TournamentResult   " + s_tournamentResult.text );

            if(resultPopup != null)
            {
                XmlNode playerNode = doc.SelectSingleNode("tournamentResult");
                string tempRank = playerNode.Attributes.GetNamedItem("playerRank").Value;
                playerRank = 0;
                // A rank containing N is shown as N/A and leaves playerRank 0, so no reward
                // follows.
                if (!tempRank.Contains("N"))
                {
                    playerRank = Convert.ToInt32(playerNode.Attributes.GetNamedItem("playerRank").Value);
                    resultPopup.transform.FindChild("Panel/PlayerRank").GetComponent<Text>().text = "RANK : " + playerRank.ToString();
                }
                else
                    resultPopup.transform.FindChild("Panel/PlayerRank").GetComponent<Text>().text = "RANK : N/A";
                playerScore = playerNode.Attributes.GetNamedItem("playerScore").Value;
                resultPopup.transform.FindChild("Panel/PlayerScore").GetComponent<Text>().text = "SCORE : " + playerScore;
            }

			XmlNodeList nodes = doc.SelectNodes("tournamentResult/player");
            int cnt = 0;
            namesList.Clear();
            rankList.Clear();
            statsList.Clear();
            foreach (XmlNode node in nodes)
			{
				string tRank = node.Attributes.GetNamedItem("rank").Value;
				string tName = node.Attributes.GetNamedItem("name").Value;
				// Invariant culture parsing reads a dot decimal separator the same on any device
				// locale.
				float tScore = Convert.ToSingle( node.Attributes.GetNamedItem("score").Value, CultureInfo.InvariantCulture );
                float temp = UserDetails.GetInstance().Truncate(tScore, 2);
				string tStats = temp.ToString();
                if (resultPopup != null)
                {
                    // Popup rows are found by name: playerInfo plus the position in the reply,
                    // starting at 0.
                    Transform p = resultPopup.transform.FindChild("Panel/TourInGamePlayersList/playerInfo" + cnt);
                    p.FindChild("Name").GetComponent<Text>().text = tName;
                    p.FindChild("Rank").GetComponent<Text>().text = tRank;
                    p.FindChild("Stats").GetComponent<Text>().text = tStats;
                    p.GetComponent<Image>().color = new Color(1, 1, 1, 0.713f);

                    // The row whose rank equals the player's rank is tinted green; int.Parse
                    // throws if a row rank is not numeric.
                    if (playerRank == int.Parse(tRank))
                        p.GetComponent<Image>().color = new Color(0.25f, 1, 0.44f, 0.713f);
                    p.gameObject.SetActive(true);
                }
                else if (cnt < 5)
                {
                    namesList.Add(tName);
                    rankList.Add(tRank);
                    statsList.Add(tStats);
                }
				
				cnt++;
            }
            // Row 0 is the player (YOU), and rows 1 onward come from the buffers, so three
            // buffered players fill rows 0 to 3. The buffers stay empty when a popup exists, so
            // only row 0 is filled.
            if (tourInGamePlayersList != null)
            {
                for (int i = 0; i < namesList.Count + 1; i++)
                {
                    Transform p = tourInGamePlayersList.FindChild("playerInfo" + i);
                    if (i == 0)
                    {
                        XmlNode node = doc.SelectSingleNode("tournamentResult");
                        
                        p.FindChild("Name").GetComponent<Text>().text = "YOU";
                        p.FindChild("Rank").GetComponent<Text>().text = node.Attributes.GetNamedItem("playerRank").Value;
                        float temp = Convert.ToSingle(node.Attributes.GetNamedItem("playerScore").Value, CultureInfo.InvariantCulture);
                        p.FindChild("Stats").GetComponent<Text>().text = UserDetails.GetInstance().Truncate(temp, 2).ToString();
                        p.gameObject.SetActive(true);
                    }
                    else
                    {
                        p.FindChild("Name").GetComponent<Text>().text = namesList[i - 1];
                        p.FindChild("Rank").GetComponent<Text>().text = rankList[i - 1];
                        p.FindChild("Stats").GetComponent<Text>().text = statsList[i - 1];
                        p.gameObject.SetActive(true);
                    }
                }
            }
		}

		// Takes one second off each time t_time passes 1, borrowing from minutes and hours.
		// Example: 00:01:00 becomes ss -1, then ss 59 and mm 0, shown as 00:00:59. When all three
		// reach 0, the else branch runs.
		if( hh > 0 || mm > 0 || ss > 0 )
		{ 
			t_time += Time.deltaTime;

			if( t_time > 1 )
			{
				t_time = 0;
				ss -= 1;
			}
			if( ss < 0 && ( mm > 0 || hh > 0 ) )
			{
				ss = 59;
				mm -= 1;
			}
			if( mm < 0 && hh > 0 )
			{
				mm = 59;
				hh -= 1;
			}	

			string tempHH = hh.ToString();
			string tempMM = mm.ToString();
			string tempSS = ss.ToString(); 

			// Values below 10 get a leading zero so each part shows two digits.
			if( hh < 10 )
				tempHH = "0" + tempHH.ToString();
			if( mm < 10 )
				tempMM = "0" + tempMM.ToString();
			if( ss < 10 )
				tempSS = "0" + tempSS.ToString();

			string temp = tempHH + ":" + tempMM + ":" + tempSS ;
			
			if( GlobalVariables.GetInstance().isInTournament )
			{
				// The timer text is found by name and cached; if it is not in the scene yet, the
				// lookup repeats next frame.
				if( countDownTimer == null )
				{ 
					GameObject fetchGO = GameObject.Find("TournamentTimer");

					if( fetchGO != null )
					{
 						countDownTimer = fetchGO.GetComponent<Text>();
					}
				}
				if( countDownTimer != null )
				{ 
					countDownTimer.text = temp;
				}
			} 
		} 
        else if (resultPopup == null)
		{ 
            LoadResultPopup();
            if (GameManager.GetInstance().GetGameState() == GameManager.GameState.IN_GAME)
                GameManager.GetInstance().ToggleLocation(false);
		}
	}  

    /// <summary>
    /// Clears the done flag so Update watches the new reply. The tournament form adds tFishId,
    /// ttype and tid, and invariant culture keeps a dot separator in the weights. caughtFishId also
    /// indexes XMLDetails fishes.
    /// </summary>
    public void SendDetailsToServer( bool isTournament )
	{
		s_isfishDataDone = false;

		if( isTournament )
		{
			s_fishData = new WWW ( Server.urlPrelink + "submitFishStats.php?akey=" + UserDetails.GetInstance().userKey + "&plf=" + UserDetails.GetInstance().platform + "&uid=" + UserDetails.GetInstance().uid + 
	                            "&coins=" + UserDetails.GetInstance().coins.ToString() + "&energy=" + UserDetails.GetInstance().playerEnergy.ToString() + "&rep=" + UserDetails.GetInstance().reputation.ToString() + "&xp=" + UserDetails.GetInstance().xp.ToString() +
	                            "&lid=" + GlobalVariables.GetInstance().locationId + "&fishId=" + FishManager.GetInstance().caughtFishId.ToString() +"&tFishId="+tfishId+ "&fishCount=1&fishWeight=" + FishManager.GetInstance().caughtFishWeight.ToString(CultureInfo.InvariantCulture) +
	                            "&heaviestFish=" + XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].maxWeightCaught.ToString(CultureInfo.InvariantCulture)+ "&ttype=" + tournamentType + "&tid=" + tournamentId);
		}
		else
		{ 
			s_fishData = new WWW ( Server.urlPrelink + "submitFishStats.php?akey=" + UserDetails.GetInstance().userKey + "&plf=" + UserDetails.GetInstance().platform + "&uid=" + UserDetails.GetInstance().uid + 
	                            "&coins=" + UserDetails.GetInstance().coins.ToString() + "&energy=" + UserDetails.GetInstance().playerEnergy.ToString() + "&rep=" + UserDetails.GetInstance().reputation.ToString() + "&xp=" + UserDetails.GetInstance().xp.ToString() +
	                            "&lid=" + GlobalVariables.GetInstance().locationId + "&fishId=" + FishManager.GetInstance().caughtFishId.ToString() + "&fishCount=1&fishWeight=" + FishManager.GetInstance().caughtFishWeight.ToString(CultureInfo.InvariantCulture) +
	                            "&heaviestFish=" + XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].maxWeightCaught.ToString(CultureInfo.InvariantCulture));
		}
	} 

	/// <summary>
	/// Resets isTimeRecieved and the done flag so Update parses the new reply and the countdown
	/// waits for it; uses the current tournamentId.
	/// </summary>
	public void GetTimeRemainingFromServer()
	{
		isTimeRecieved = false;
		s_isRemainingTimeDone = false;
        s_remainingTime = new WWW(Server.urlPrelink + "tournamentTimeLeft.php?akey=" + UserDetails.GetInstance().userKey + "&plf=" + UserDetails.GetInstance().platform + "&tid=" + tournamentId + "&format=1");
        Debug.Log("Getting remaining time   " + tournamentId);
	}

	/// <summary>
	/// Coroutine that does not touch Update's shared fields; it only stores unpadded h:m:s text,
	/// and on an error or tournamentFound false it keeps the previous text.
	/// </summary>
	public IEnumerator GetTimeRemainingForTournament()
	{
		WWW remainingTime = new WWW(Server.urlPrelink + "tournamentTimeLeft.php?akey=" + UserDetails.GetInstance().userKey + "&plf=" + UserDetails.GetInstance().platform + "&tid=" + tournamentId + "&format=1");
		yield return remainingTime;

		if( remainingTime.error == null  )
		{
			//Parsing xml and getting the remining time 
			
			XmlDocument userXml = new XmlDocument();
			userXml.LoadXml( remainingTime.text );
			
			XmlNode node = userXml.SelectSingleNode("tournamentTimeRemaining");
			if( Convert.ToBoolean( node.Attributes.GetNamedItem("tournamentFound").Value ) )
			{
				remainingTimeToShowInTournScreen =  node.Attributes.GetNamedItem("hours").Value  + 
													":" + node.Attributes.GetNamedItem("minutes").Value + 
													":" + node.Attributes.GetNamedItem("seconds").Value ;
			}
		}
	}

	/// <summary>
	/// Like the overload without arguments, but stores tid as tournamentId first, so later result
	/// requests use it.
	/// </summary>
	public void GetTimeRemainingFromServer(int tid)
    {
        tournamentId = tid;
		isTimeRecieved = false;
		s_isRemainingTimeDone = false;
        s_remainingTime = new WWW(Server.urlPrelink + "tournamentTimeLeft.php?akey=" + UserDetails.GetInstance().userKey + "&plf=" + UserDetails.GetInstance().platform + "&tid=" + tid.ToString() + "&format=1");
	}


	/// <summary>
	/// Clears the done flag so Update parses this reply, which happens only once isTimeRecieved is
	/// true.
	/// </summary>
	void GetTournamentResult() 
	{  
		s_tournamentResultDone= false;
 		s_tournamentResult = new WWW( Server.urlPrelink + "tournamentResult.php?akey=" + UserDetails.GetInstance().userKey + "&plf=" + UserDetails.GetInstance().platform +  "&tid="+tournamentId + "&uid="+UserDetails.GetInstance().uid);
	}
	 
	/// <summary>
	/// Pauses with timeScale 0, builds the popup under the canvas and sends the close button's
	/// name, tResult_close, to GameManager.OnClick; Update handles that name. The popup is
	/// registered before SetUIScreen because that shows the stored object, and results are
	/// requested after it exists so they are written into it.
	/// </summary>
	void LoadResultPopup()
	{
        isTournamentResultShown = true;
        Time.timeScale = 0;
		GameObject resultPrefab = Resources.Load("Prefabs/UI/TournamentResult")  as GameObject;
		resultPopup =  GameObject.Instantiate( resultPrefab );
		resultPopup.transform.SetParent( GameManager.GetInstance().canvasObj, false );

		Button close = resultPopup.transform.FindChild( "Panel/tResult_close" ).GetComponent<Button>();
		close.onClick.AddListener( ()=>
		    {
           	    GameManager.GetInstance().OnClick( close.name );
        });

		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.TOURNAMENT_RESULT, resultPopup);
		ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.TOURNAMENT_RESULT);
		
		GetTournamentResult();

		if( tourInGamePopUp != null && tourInGamePopUp.gameObject.activeInHierarchy )
		{
			tourInGamePopUp.gameObject.SetActive( false );
			ScreenManager.GetInstance().GetScreenObject( ScreenManager.UIScreens.IN_GAME ).transform.GetComponent<InGameUI>().SetPauseBtnActive( true );
		}
	}

	/// <summary>
	/// Hides the pause button while details show; tourInGamePopUp must already be assigned. The
	/// players list is looked up once and cached.
	/// </summary>
	void DisplayTournamentDetails()
	{
		ScreenManager.GetInstance().GetScreenObject( ScreenManager.UIScreens.IN_GAME ).transform.GetComponent<InGameUI>().SetPauseBtnActive( false );
		tourInGamePopUp.gameObject.SetActive( true );
		if( tourInGamePlayersList == null )
		{
			tourInGamePlayersList = tourInGamePopUp.FindChild("Panel/TourInGamePlayersList");
		}
	}

	/// <summary>
	/// Sets LOADING, loads the spot named by locationName, then marks the player as in a
	/// tournament.
	/// </summary>
	void RejoinTournament()
	{
		GameManager.GetInstance().SetGameState(GameManager.GameState.LOADING);
		GameManager.GetInstance().LoadSpot(locationName);
		GlobalVariables.GetInstance().isInTournament = true; 
	}

    /// <summary>
    /// Only NotReachable counts as offline; any other reachability value returns true.
    /// </summary>
    bool CheckInternetAvailability()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return false;
        else
            return true;
    }
}
