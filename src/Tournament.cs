/*
 * Shows the server's list of active tournaments and sends the player's join or rejoin request.
 * OnEnable starts a WWW request that Update polls every frame. When it completes,
 * ReadActiveTournamentsXmlData keeps the tournament elements whose tBranding is "0" and builds one
 * prefab row per element. Each row's button is renamed "index_Join" or "index_ReJoin", so OnClick
 * can recover the position in regular_T_nodes. OnClick copies the rewards into TournamentManager
 * and PlayerPrefs, checks eligibility and starts the join request, whose answer Update also polls.
 * The spotName and joiningFeeRequired fields are written at click time and read in Update once the
 * server answers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.Events;

public class Tournament : MonoBehaviour
{
	/// <summary>
	/// Rows created for the current list; CloseScreen destroys and clears them, and their count
	/// sets the scroll content height.
	/// </summary>
	private List<Transform> tournamentsList;
	private Transform layout;
	public GameObject tournamentListPrefab;

	/// <summary>
	/// Request handles polled in Update. A finished WWW keeps isDone true, so the matching Done
	/// flags below stop a response from being handled again on later frames.
	/// </summary>
	private WWW s_joinTournament, s_activeTournaments;
	private bool s_isjoinTournamentDone, s_isactiveTournamentsDone, joinButtonClicked, rejoinButtonClicked;

	string selectedTid = string.Empty;

	private static Dictionary<string, int> fv;

	/// <summary>
	/// Tournament elements kept after the tBranding filter. A row's button carries its position in
	/// this list, so the list must stay the same between building the rows and handling a click.
	/// </summary>
	private List<XmlNode> regular_T_nodes;

	/// <summary>
	/// Location name taken from the chosen tournament's locationId; Update loads this spot after a
	/// successful join.
	/// </summary>
	string spotName;
	/// <summary>
	/// Fee of the tournament being joined. The row-building loop also writes it, so OnClick
	/// re-reads it from the clicked node before comparing it with the player's coins.
	/// </summary>
	int joiningFeeRequired;

	private string activeTournmentsXmlData = string.Empty;

	//===================Intial setting==========================
	void Awake ()
	{
		tournamentsList = new List<Transform> ();
		// Row prefabs are parented under this layout, and its height is resized to fit them.
		layout = this.transform.FindChild ("ScrollRect/VerticalLayout");


		Button close = this.transform.FindChild ("CloseBtn").GetComponent<Button> ();
		// The button is found as "CloseBtn", so the name passed here takes the early CloseScreen
		// branch in OnClick.
		close.onClick.AddListener (() => {
			this.OnClick (close.name);
		});
	}

	void Start ()
	{
	}

	void OnEnable ()
	{
		// Every time the screen becomes visible, the list is requested again.
		GetTournamentDetails ();
		// A tournament id of zero is treated as no tournament set, so the remaining-time coroutine
		// starts only when an id exists.
		if (TournamentManager.GetInstance ().tournamentId != 0) {
			StartCoroutine (TournamentManager.GetInstance ().GetTimeRemainingForTournament ());
		}
	}
	//=========================================================

	//=======================Button Actions==============================
	void Update ()
	{
		// Escape is ignored while the loading panel is up, so a pending request cannot be
		// abandoned mid-load.
		if (Input.GetKeyDown (KeyCode.Escape) && !GameManager.GetInstance ().IsLoadingPanelVisible ()) {
			CloseScreen ();
		}

		// Active Tournaments =================
		if (s_activeTournaments != null && s_activeTournaments.isDone && !s_isactiveTournamentsDone && s_activeTournaments.error == null) {
			// Set before parsing so a completed response is turned into rows only once.
			s_isactiveTournamentsDone = true;

			activeTournmentsXmlData = s_activeTournaments.text;
			ReadActiveTournamentsXmlData ();

			GameManager.GetInstance ().ShowLoadingPanel (false);
		}
		else if(s_activeTournaments != null && s_activeTournaments.error != null) {
			// Clearing the handle stops this branch, and its popup, from running again on the next
			// frame. The popup's "NoActiveTs" id is handled in the switch below, which closes the
			// screen.
			s_activeTournaments = null;

			GameManager.GetInstance ().ShowPopup("Couldn't connect to Server. \n Try again later", true, false, false, "OK", "NoActiveTs", "OK", "Popup_ok");
			GameManager.GetInstance ().ShowLoadingPanel (false);
		}
		//======================================

		// Joining a tournament==========================
		if (joinButtonClicked || rejoinButtonClicked) {
			if (s_joinTournament != null && s_joinTournament.isDone && !s_isjoinTournamentDone && s_joinTournament.error == null) {
				s_isjoinTournamentDone = true;

				// Only the exact text "true" counts as success; any other body is reported as the
				// tournament not having started.
				if (s_joinTournament.text == "true") {
					// A rejoin is not charged again. For a first join with 500 coins and a fee of
					// 100, the player is left with 400.
					if (!rejoinButtonClicked) {
						UserDetails.GetInstance ().coins -= joiningFeeRequired;
					}
					// For a Join, tournamentId was set in OnClick before the request was sent. For
					// a ReJoin it is whatever TournamentManager already holds.
					UserDetails.GetInstance ().joinedTourId = TournamentManager.GetInstance ().tournamentId;
					TournamentManager.GetInstance ().locationName = spotName;

					s_isjoinTournamentDone = true;
					GameManager.GetInstance ().SetGameState (GameManager.GameState.LOADING);
					GameManager.GetInstance ().LoadSpot (spotName);

					GlobalVariables.GetInstance ().isInTournament = true;
					GlobalVariables.GetInstance ().hasJoinedAnyTournament = true;
					// The joined flag is persisted so the "already joined" check in OnClick
					// survives a restart.
					PlayerPrefs.SetInt ("hasJoinedAnyTournament", 1);
					UserDetails.GetInstance ().SaveLocalData ();
					FlurryAndroid.logEvent("Tournament_Joined");
				} else {
					GameManager.GetInstance ().ShowPopup ("Tournament is not yet \n started", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok");
				}
			} else if (s_joinTournament != null && s_joinTournament.error != null && !s_isjoinTournamentDone) {
				Debug.Log ("from here" + s_joinTournament.error.ToString ());
				GameManager.GetInstance ().ShowPopup ("CONNECTION LOST\n TRY AGAIN LATER", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok");
				s_isjoinTournamentDone = true;
			}

			if (s_isjoinTournamentDone) {
				joinButtonClicked = false;
				rejoinButtonClicked = false;
			}
		}
		//===============================================

		switch (GameManager.clickedButton) {
		case "NoActiveTs":
			{
				GameManager.clickedButton = string.Empty;
				GameManager.GetInstance ().RemovePopup ();
				CloseScreen ();
				break;
			}
		case "Tournament_close":
			{
				GameManager.clickedButton = string.Empty;
				CloseScreen ();
				break;
			}

		// The rejoin flag is raised after the request is created, so the join-polling block above
		// picks up that request on a later frame.
		case "rejoin_tournament":
			{
				UserDetails.GetInstance ().SaveLocalData ();
				SendTournamentJoinDetails ();
				rejoinButtonClicked = true;

				GameManager.clickedButton = string.Empty;

				break;
			}
		}
	}


	//=======================================================================


	//========================= Sorting out NFL and F_NFL tournaments =======================
	private void SeparateRegularNPelrenixTournaments (XmlNodeList nodes)
	{
		// The list is reused between refreshes and cleared so that earlier rows' indices do not
		// point at stale elements.
		if (regular_T_nodes == null) {
			regular_T_nodes = new List<XmlNode> ();
		} else {
			regular_T_nodes.Clear ();
		}

		foreach (XmlNode element in nodes) {
			// Every tournament element must carry a tBranding attribute; GetNamedItem returns null
			// for a missing one, and reading Value would then throw.
			if (element.Attributes.GetNamedItem ("tBranding").Value == "0") {
				regular_T_nodes.Add (element);
			}
		}
	}
	//============================ ENDS ==================================

	//======================Button Presses===============================
	void OnClick (string name)
	{
		SoundHandler._instance.PlayButtonSfx ();

		if (name == "CloseBtn") {
			CloseScreen ();
			return;
		}

		// A row button named "3_Join" splits into "3" and "Join", selecting regular_T_nodes[3] and
		// the join path.
		string[] temp = name.Split (new char[] { '_' });

		int index = int.Parse (temp [0]);
		string type = temp [1];

		XmlNode node = regular_T_nodes [index];

		// Rewards for all three placings are read on every row click, whether Join or ReJoin,
		// before any eligibility check.
		int g_xpReward = System.Convert.ToInt32 (node.Attributes.GetNamedItem ("winGoldToGetXP").Value);
		int g_repReward = System.Convert.ToInt32 (node.Attributes.GetNamedItem ("winGoldToGetReps").Value);
		int g_cash = System.Convert.ToInt32 (node.Attributes.GetNamedItem ("winGoldToGetCoins").Value);

		int s_xpReward = System.Convert.ToInt32 (node.Attributes.GetNamedItem ("winSilverToGetXP").Value);
		int s_repReward = System.Convert.ToInt32 (node.Attributes.GetNamedItem ("winSilverToGetReps").Value);
		int s_cash = System.Convert.ToInt32 (node.Attributes.GetNamedItem ("winSilverToGetCoins").Value);

		int b_xpReward = System.Convert.ToInt32 (node.Attributes.GetNamedItem ("winBronzeToGetXP").Value);
		int b_repReward = System.Convert.ToInt32 (node.Attributes.GetNamedItem ("winBronzeToGetReps").Value);
		int b_cash = System.Convert.ToInt32 (node.Attributes.GetNamedItem ("winBronzeToGetCoins").Value);

		int btTag = System.Convert.ToInt16 (node.Attributes.GetNamedItem ("tBranding").Value);

		// Each reward is stored both on TournamentManager and under a PlayerPrefs key, so it
		// remains available after a restart.
		TournamentManager.GetInstance ().g_xpReward = g_xpReward;
		PlayerPrefs.SetInt ("Gold_XP_Reward", g_xpReward);
		TournamentManager.GetInstance ().g_repReward = g_repReward;
		PlayerPrefs.SetInt ("Gold_Rep_Reward", g_repReward);
		TournamentManager.GetInstance ().g_coins = g_cash;
		PlayerPrefs.SetInt ("Gold_Coins_Reward", g_cash);

		TournamentManager.GetInstance ().s_xpReward = s_xpReward;
		PlayerPrefs.SetInt ("Silver_XP_Reward", s_xpReward);
		TournamentManager.GetInstance ().s_repReward = s_repReward;
		PlayerPrefs.SetInt ("Silver_Rep_Reward", s_repReward);
		TournamentManager.GetInstance ().s_coins = s_cash;
		PlayerPrefs.SetInt ("Silver_Coins_Reward", s_cash);

		TournamentManager.GetInstance ().b_xpReward = b_xpReward;
		PlayerPrefs.SetInt ("Bronze_XP_Reward", b_xpReward);
		TournamentManager.GetInstance ().b_repReward = b_repReward;
		PlayerPrefs.SetInt ("Bronze_Rep_Reward", b_repReward);
		TournamentManager.GetInstance ().b_coins = b_cash;
		PlayerPrefs.SetInt ("Bronze_Coins_Reward", b_cash);

		// Checks run in order: already joined, level range, then coins. Both level bounds are
		// inclusive, so level 5 passes for a 3–7 range, and coins equal to the fee are enough.
		if (type == "Join") {
			if (GlobalVariables.GetInstance ().hasJoinedAnyTournament) {

				GameManager.GetInstance ().ShowPopup ("YOU HAVE ALREADY \n JOINED A TOURNAMENT", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok");

				return;
			}

			joiningFeeRequired = int.Parse (node.Attributes.GetNamedItem ("joiningFee").Value);
			int minLevel = int.Parse (node.Attributes.GetNamedItem ("minLevel").Value);
			int maxLevel = int.Parse (node.Attributes.GetNamedItem ("maxLevel").Value);
			if (UserDetails.GetInstance ().levelNo >= minLevel && UserDetails.GetInstance ().levelNo <= maxLevel) {
				if (UserDetails.GetInstance ().coins >= joiningFeeRequired) {
					AssignJoinedTournamentParameters (node);
					// The id must fit a 16-bit integer. It is assigned before
					// SendTournamentJoinDetails because that method reads it from
					// TournamentManager.
					TournamentManager.GetInstance ().tournamentId = System.Convert.ToInt16 (node.Attributes.GetNamedItem ("tid").Value);

					SendTournamentJoinDetails ();
					joinButtonClicked = true;
				} else {
					GameManager.GetInstance ().ShowPopup ("YOU DONT HAVE \n ENOUGH COINS", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok");
				}
			} else {
				GameManager.GetInstance ().ShowPopup ("YOUR LEVEL DOES NOT\n MEET THE REQUIREMENTS ", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok");
			}
		} else if (type == "ReJoin") {
			UserDetails.GetInstance ().SaveLocalData ();
			AssignJoinedTournamentParameters (node);
			SendTournamentJoinDetails ();
			rejoinButtonClicked = true;
		}
	}
	//==============================ENDS====================0==

	private void AssignJoinedTournamentParameters (XmlNode node)
	{
		// Copies the chosen tournament's type, name, location and fish into TournamentManager,
		// along with an objective sentence built from them.
		int tType = System.Convert.ToInt16 (node.Attributes.GetNamedItem ("tournamenttype").Value);
		TournamentManager.GetInstance ().tournamentType = tType;

		string name = node.Attributes.GetNamedItem ("tName").Value;
		TournamentManager.GetInstance ().tournamentName = name;

		// Indices
		int locIndex = System.Convert.ToInt16 (node.Attributes.GetNamedItem ("locationId").Value);
		TournamentManager.GetInstance ().locationId = locIndex;
		// locationId is used as an index into XMLDetails locations, so it must be within that
		// array's bounds.
		spotName = XMLDetails.GetInstance ().locations [locIndex].name;
		int fishIndex = System.Convert.ToInt16 (node.Attributes.GetNamedItem ("fishId").Value);
		TournamentManager.GetInstance ().tfishId = fishIndex;
		string applyAt = string.Empty;

		// A type outside 1–3 leaves the objective text empty.
		switch (tType) {
		case 1:
			{
				applyAt = "Most cumulative weight of fish (regardless of fish species)";
				break;
			}
		case 2:
			{
				applyAt = "Largest fish in " + XMLDetails.GetInstance ().locations [locIndex].displayName + " location any species";

				break;
			}
		case 3:
			{

				applyAt = "Catch the largest " + XMLDetails.GetInstance ().fishes [fishIndex].displayName + " fish in "
					+ XMLDetails.GetInstance ().locations [locIndex].displayName + " location";
				break;
			}
		}
		TournamentManager.GetInstance ().objectiveText = applyAt;
	}

	private void ReadActiveTournamentsXmlData ()
	{
		int counter = 0;
		XmlNodeList nodes = null;

		// Empty response text is treated the same as zero tournaments.
		if (activeTournmentsXmlData != string.Empty) {
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.LoadXml (activeTournmentsXmlData);

			// The path is relative to the document, so the root element must be "tournaments" with
			// "tournament" children.
			nodes = xmlDoc.SelectNodes ("tournaments/tournament");

			SeparateRegularNPelrenixTournaments (nodes);

			counter = regular_T_nodes.Count;

		} else {

			counter = 0;
		}
			
		// The "NoActiveTs" button id makes the popup's OK close the whole screen through Update's
		// switch.
		if (counter == 0) {
			GameManager.GetInstance ().ShowPopup("No Active Tournaments \n Try again later", true, false, false, "OK", "NoActiveTs", "OK", "Popup_ok");
			return;
		}

		List<XmlNode> branded_nodes = null; 
			branded_nodes = regular_T_nodes;

		
			// Loop index i is the position in regular_T_nodes, and it is written into the button
			// name that OnClick parses.
			for (int i = 0; i < (branded_nodes.Count); i++) {
				XmlNode element = branded_nodes [i];
				GameObject tournament = GameObject.Instantiate (tournamentListPrefab) as GameObject;
				// Passing false for worldPositionStays lets the prefab keep its own local layout
				// values under the layout group.
				tournament.transform.SetParent (layout, false);

				int tType = System.Convert.ToInt16 (element.Attributes.GetNamedItem ("tournamenttype").Value);

				string name = element.Attributes.GetNamedItem ("tName").Value;
				// This text is overwritten further down with the location's display name.
				tournament.transform.FindChild ("Location/Name").GetComponent<Text> ().text = name;

				int locIndex = System.Convert.ToInt16 (element.Attributes.GetNamedItem ("locationId").Value);
				tournament.transform.FindChild ("Location/LocationIcon").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Textures/Map/"
					+ XMLDetails.GetInstance ().locations [locIndex].name);

				int fishIndex = System.Convert.ToInt16 (element.Attributes.GetNamedItem ("fishId").Value);

				string s_AtString = element.Attributes.GetNamedItem ("startingAt").Value;
				DateTime s_at = Convert.ToDateTime (s_AtString);
				// Server times are taken as UTC and shown in local time. The split on a space
				// assumes the culture's default ToString puts the date first; the time is the
				// culture's own, with its AM/PM designator where it has one.
				DateTime s_utcTime = DateTime.SpecifyKind (s_at, DateTimeKind.Utc);
				DateTime s_localTime = s_utcTime.ToLocalTime ();
				string[] s_stringSplitted = s_localTime.ToString ().Split (new char[]{ ' ' });
				string date = s_stringSplitted [0];
				string atTime = s_localTime.ToLongTimeString ();

				// The end time is converted the same way as the start time.
				string e_AtString = element.Attributes.GetNamedItem ("endingAt").Value;
				DateTime e_at = Convert.ToDateTime (e_AtString);
				DateTime e_utcTime = DateTime.SpecifyKind (e_at, DateTimeKind.Utc);
				DateTime e_localTime = e_utcTime.ToLocalTime ();
				string[] e_stringSplitted = e_localTime.ToString ().Split (new char[]{ ' ' });
				string dateTill = e_stringSplitted [0];
				string tillTime = e_localTime.ToLongTimeString ();

				string duration = string.Empty;


				tournament.transform.FindChild ("Requires/ReputationRequirement/Value").GetComponent<Text> ().text = element.Attributes.GetNamedItem ("minReputation").Value;
				tournament.transform.FindChild ("Requires/LevelRequirement/Value").GetComponent<Text> ().text = element.Attributes.GetNamedItem ("minLevel").Value + "-"
					+ element.Attributes.GetNamedItem ("maxLevel").Value;
			// This overwrites the shared field on each pass, so after the loop it holds the last
			// row's fee.
			joiningFeeRequired = int.Parse (element.Attributes.GetNamedItem ("joiningFee").Value);
				tournament.transform.FindChild ("JoinButton/CoinValue").GetComponent<Text> ().text = joiningFeeRequired.ToString ();
			

				// The row matching the player's joined tournament id offers ReJoin and shows the
				// end time; every other row offers Join and shows the start time.
				if (UserDetails.GetInstance ().joinedTourId == System.Convert.ToInt16 (element.Attributes.GetNamedItem ("tid").Value)) {
					tournament.transform.FindChild ("JoinButton").gameObject.SetActive (false);

					Button rejoin = tournament.transform.FindChild ("ReJoinButton").GetComponent<Button> ();
					// The lambda reads the button's name when clicked, so the index suffix set
					// here is what reaches OnClick.
					rejoin.name = i.ToString () + "_ReJoin";
					rejoin.onClick.AddListener (() => {
						this.OnClick (rejoin.name);
					});
					rejoin.gameObject.SetActive (true);

					tournament.transform.FindChild ("Location/TimeHeading").GetComponent<Text> ().text = "Ends At";
					tournament.transform.FindChild ("Location/Time").GetComponent<Text> ().text = tillTime;


					// The remaining-time text comes from TournamentManager, not from this row's
					// own start and end times.
					duration = TournamentManager.GetInstance ().remainingTimeToShowInTournScreen;
					tournament.transform.FindChild ("Location/Duration").GetComponent<Text> ().text = duration;
				} else {
					Button join = tournament.transform.FindChild ("JoinButton").GetComponent<Button> ();
					join.name = i.ToString () + "_Join";
					join.onClick.AddListener (() => {
						this.OnClick (join.name);
					});

					join.gameObject.SetActive (true);
					tournament.transform.FindChild ("ReJoinButton").gameObject.SetActive (false);

					tournament.transform.FindChild ("Location/TimeHeading").GetComponent<Text> ().text = "Starts At";
					tournament.transform.FindChild ("Location/Time").GetComponent<Text> ().text = atTime;

					// One day and two hours gives TotalDays 1.08, shown as "1Day+". Five and a
					// half hours gives 0 days, shown as "5h:30m:0s".
					TimeSpan ts = e_localTime - s_localTime;
					int days = (int)ts.TotalDays;
					if (days > 0) {
						duration = days.ToString () + "Day+";
					} else {
						duration = ts.Hours.ToString () + "h:" + ts.Minutes + "m:" + ts.Seconds + "s";
					}
					tournament.transform.FindChild ("Location/Duration").GetComponent<Text> ().text = duration;
				}

				// The location's display name replaces the tournament name set earlier in this
				// block.
				tournament.transform.FindChild ("Location/Name").GetComponent<Text> ().text = XMLDetails.GetInstance ().locations [locIndex].displayName;



				tournament.transform.FindChild ("TournNameBg/Text").GetComponent<Text> ().text = element.Attributes.GetNamedItem ("tName").Value;

				tournament.transform.FindChild ("Rewards/Gold/ReqLayout/Xp/Value").GetComponent<Text> ().text = element.Attributes.GetNamedItem ("winGoldToGetXP").Value;
				tournament.transform.FindChild ("Rewards/Gold/ReqLayout/Rep/Value").GetComponent<Text> ().text = element.Attributes.GetNamedItem ("winGoldToGetReps").Value;
				tournament.transform.FindChild ("Rewards/Gold/ReqLayout/Coin/Value").GetComponent<Text> ().text = element.Attributes.GetNamedItem ("winGoldToGetCoins").Value;

				tournament.transform.FindChild ("Rewards/Silver/ReqLayout/Xp/Value").GetComponent<Text> ().text = element.Attributes.GetNamedItem ("winSilverToGetXP").Value;
				tournament.transform.FindChild ("Rewards/Silver/ReqLayout/Rep/Value").GetComponent<Text> ().text = element.Attributes.GetNamedItem ("winSilverToGetReps").Value;
				tournament.transform.FindChild ("Rewards/Silver/ReqLayout/Coin/Value").GetComponent<Text> ().text = element.Attributes.GetNamedItem ("winSilverToGetCoins").Value;

				tournament.transform.FindChild ("Rewards/Bronze/ReqLayout/Xp/Value").GetComponent<Text> ().text = element.Attributes.GetNamedItem ("winBronzeToGetXP").Value;
				tournament.transform.FindChild ("Rewards/Bronze/ReqLayout/Rep/Value").GetComponent<Text> ().text = element.Attributes.GetNamedItem ("winBronzeToGetReps").Value;
				tournament.transform.FindChild ("Rewards/Bronze/ReqLayout/Coin/Value").GetComponent<Text> ().text = element.Attributes.GetNamedItem ("winBronzeToGetCoins").Value;

				string applyAt = string.Empty;
				switch (tType) {
				case 1:
					{
						applyAt = "Most cumulative weight of fish (regardless of fish species)";
						break;
					}
				case 2:
					{
						applyAt = "Largest fish in " + XMLDetails.GetInstance ().locations [locIndex].displayName + " location any species";

						break;
					}
				case 3:
					{

						applyAt = "Catch the largest " + XMLDetails.GetInstance ().fishes [fishIndex].displayName + " fish in "
						+ XMLDetails.GetInstance ().locations [locIndex].displayName + " location";
						break;
					}
				}


				tournament.transform.FindChild ("Objective/ObjectiveText").GetComponent<Text> ().text = applyAt;
				tournamentsList.Add (tournament.transform);
			}	

			// Rows are taken as 365 units tall, so three tournaments make the content 1095 high.
			Vector2 viewPortSize = layout.GetComponent<RectTransform> ().sizeDelta;
			viewPortSize.y = tournamentsList.Count * 365;
			layout.GetComponent<RectTransform> ().sizeDelta = viewPortSize;
	
	}

	private void GetTournamentDetails ()
	{
		// The loading panel is hidden again in Update, on success or on error.
		GameManager.GetInstance ().ShowLoadingPanel (true);
		// Reset so Update handles the response of this new request.
		s_isactiveTournamentsDone = false;
		s_activeTournaments = new WWW (Server.urlPrelink + "active_tournaments_list.php?akey=" + UserDetails.GetInstance ().userKey
			+ "&plf=" + UserDetails.GetInstance ().platform
			+ "&format=1" + "&level=" + UserDetails.GetInstance ().levelNo
			+ "&tid=" + TournamentManager.GetInstance ().tournamentId);
	}

	private void SendTournamentJoinDetails ()
	{
		// Reset so Update handles the answer to this request, even if an earlier one already
		// finished.
		s_isjoinTournamentDone = false; 
		int pelrenix = 0;	//	pelrenix_display_type is 0 by default
		// The tid is read from TournamentManager at call time, so callers must set it first.
		s_joinTournament = new WWW (Server.urlPrelink + "tournament_join.php?akey="
			+ UserDetails.GetInstance ().userKey + "&plf=" + UserDetails.GetInstance ().platform
			+ "&uid=" + UserDetails.GetInstance ().uid 
			+ "&tid=" + TournamentManager.GetInstance ().tournamentId 
			+ "&pelrenix=" + pelrenix);
	}

	private void CloseScreen ()
	{
		GameManager.GetInstance ().RemovePopup ();
		// Rows are destroyed and the list cleared, so the next OnEnable builds a fresh list
		// without duplicates.
		foreach (Transform item in tournamentsList) {
			Destroy (item.gameObject);
		}
		tournamentsList.Clear ();
		ScreenManager.GetInstance ().SetUIScreen (ScreenManager.UIScreens.HOME_SCAPE, false);
	}
}
