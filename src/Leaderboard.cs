/*
 * Runs a leaderboard screen that fetches XML rankings from the game server and shows them as rows
 * in reusable list entries. Awake routes every child toggle and button, by GameObject name, into
 * OnToggle and OnClick. OnEnable starts two loads: location rankings (public, then friends) and
 * reputation rankings (public, then friends); each caches its raw XML text in a field. The tab and
 * sub-tab handlers only pick which cached text to draw, and CreateAndFillRecords parses it into
 * the rows. pendingLoads lets the two loads share one loading panel, which is hidden only when the
 * last one ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using System.Xml;
using UnityEngine.UI;

public class Leaderboard : MonoBehaviour {
	
	/// <summary>
	/// The player's own reputation rank, score and label, kept separately for the public and the
	/// friends tab, so the other tab's values are not overwritten and stay on screen when a later
	/// reputation response has no playerRank node.
	/// </summary>
	private string userRepRank 					= string.Empty;
	private string userRepVal  					= string.Empty;
	private string userNameForRep 				= string.Empty;
	private string userNameForRepAgainstFriends = string.Empty;
	private string userRepRankAgainstFriends 	= string.Empty;
	private string userRepValAgainstFriends  	= string.Empty;
	
	/// <summary>
	/// NONE until a tab toggle fires; SetSubTab treats every tab other than Friends, NONE included,
	/// as public.
	/// </summary>
	Categories currentTab = Categories.NONE;
	SubCategories currentSubTab = SubCategories.NONE;

	static Dictionary<string,int> LeaderboardAndRequestingServer;
	
	WWW s_friendsRepData;
	WWW s_publicRepData;

	public GameObject biggestCatch_lbPrefab;
	/// <summary>
	/// Only locIndex starts at -1, so the first location request asks for lid=-1; typeIndex starts
	/// at 0, which is SubCategories.FishCount.
	/// </summary>
	int typeIndex,locIndex = -1;
	Vector3 listPos = Vector3.zero;

	Text userName;
	Text userRank;
	Text userStats;
	
	/// <summary>
	/// Raw XML from the location request for the public list and for the friends list, and from the
	/// two reputation requests; string.Empty means nothing usable has arrived.
	/// </summary>
	string publicDataFromServer = string.Empty;
	string friendsDataFromServer = string.Empty;
	string reputationDataFromServer = string.Empty;
	string friendsRepDataFromServer = string.Empty;

	/// <summary>
	/// Comma-separated friend ids, built once by SplitOnlyFBIDs and sent as the fbflist query
	/// value.
	/// </summary>
	string friendFbIds = string.Empty;

	/// <summary>
	/// Set by Start and cleared by the first successful public location response, so FishCount is
	/// forced on only once.
	/// </summary>
	bool isStartCalled;
	// The location and reputation loads running now; the loading panel stays up until none is.
	int pendingLoads;

	Transform playerRecord;
	Transform recordList;
	Transform biggestCatchList;

	void Awake(){
	
		playerRecord = this.transform.FindChild("PlayerRecord");

		userName = this.transform.FindChild("PlayerRecord/Name").GetComponent<Text>();
		userRank = this.transform.FindChild("PlayerRecord/Rank").GetComponent<Text>();
		userStats = this.transform.FindChild("PlayerRecord/Count").GetComponent<Text>();

		recordList = this.transform.FindChild("LeaderboardList/List");
		biggestCatchList = this.transform.FindChild("BiggestCatchList/List");
		
		biggestCatchList.parent.gameObject.SetActive (false);

		// Each handler copies the loop variable into a local so that the delegate keeps its own
		// toggle; the name it passes is what OnToggle switches on.
		Toggle[] allToggles = GetComponentsInChildren<Toggle>(true);
		foreach(Toggle tog in allToggles){
			Toggle togBtn = tog;
			tog.onValueChanged.AddListener(delegate(bool value) {
				OnToggle(value,togBtn.name);
			});
		}
		
		Button[] allButtons = GetComponentsInChildren<Button>(true);
		foreach(Button btn in allButtons){
			Button clickedButton = btn;
			btn.onClick.AddListener(delegate {
				OnClick(clickedButton.name);
			});
		}
	}
	/// <summary>
	/// Every button plays the click sound, but only the one named CloseBtn does anything more.
	/// </summary>
	void OnClick(string buttonName){
		SoundHandler._instance.PlayButtonSfx();
		if(buttonName == "CloseBtn"){

			CloseScreen();
		}
	}
	void OnEnable(){
		
		// Loads cut short by the screen's last close never finish.
		pendingLoads = 0;
		// Starts the location fetch with whichever locIndex was chosen last, -1 on the first open.
		SetLocationData();
		
		// Turning GlobalTab off and then on makes onValueChanged fire with true even if it was
		// already on, so SetTab(Public) always runs when the screen opens.
		transform.FindChild("LocationsList/FrndsNGlobalTabs/GlobalTab").GetComponent<Toggle>().isOn = false;
		transform.FindChild("LocationsList/FrndsNGlobalTabs/GlobalTab").GetComponent<Toggle>().isOn = true;
		transform.FindChild ("LocationsList/FrndsNGlobalTabs/FriendsTab").GetComponent<Toggle>().isOn = false;
		
		// SplitOnlyFBIDs runs after the location coroutine has started, but that coroutine reads
		// friendFbIds only after its public request returns, so the friends request still gets the
		// ids. The reputation load starts after this and so also sees them.
		if(UserDetails.GetInstance().gameFriendsList != string.Empty && friendFbIds == string.Empty){	
			
			SplitOnlyFBIDs();
		}
		
		StartCoroutine(GetRepDataFromServer());
		Invoke ("DisableTextAndButton",0.05f);
	}
	
	/// <summary>
	/// Start runs after the first OnEnable, but before any web response can arrive.
	/// </summary>
	void Start(){
		isStartCalled = true;
	}
	/// <summary>
	/// Off events are ignored, so only the toggle being switched on acts. A name containing
	/// "Location" must have an integer after its first underscore, e.g. "Location_3" sets locIndex
	/// to 3; int.Parse throws otherwise.
	/// </summary>
	void OnToggle(bool ValueType,string toggleName){
		if(!ValueType){
			return;
		} else {
			SoundHandler._instance.PlayButtonSfx();
		}
		
		if(toggleName.Contains("Location")){
			string[] splitString = toggleName.Split('_');
			locIndex = int.Parse(splitString[1]);
			
			SetLocationData();
		}

		switch (toggleName) {
			case "Leaderboard_Friends":
				InviteFriends ();
				break;
			case "CloseBtn":
				CloseScreen ();
				break;
			case "FriendsTab":
				SetTab (Categories.Friends);
				break;
			case "GlobalTab":
				SetTab (Categories.Public);
				break;
			case "TotalWeight":
				SetSubTab (SubCategories.TotalWeight);
				break;
			case "Reputation":
				SetSubTab (SubCategories.Reputation);
				break;
			case "FishCount":
				SetSubTab (SubCategories.FishCount);
				break;
			case "BiggestCatch":
				SetSubTab (SubCategories.Biggest);
				break;
			default:
				break;
		}

	} //end of function
	
	/// <summary>
	/// Reads the fbid attribute of every data/friend node and appends each with a trailing comma,
	/// so ids 11, 22 and 33 give "11,22,33," and TrimEnd leaves "11,22,33". With no nodes the
	/// string stays empty. It appends, so it is only called while friendFbIds is empty.
	/// </summary>
	void SplitOnlyFBIDs(){
		
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(UserDetails.GetInstance().gameFriendsList);	//contains all game friends..		
		XmlNodeList nodes = doc.SelectNodes("data/friend");	//Actual API for game friends
		
		foreach(XmlNode node in nodes){
			friendFbIds += node.Attributes.GetNamedItem("fbid").Value + ",";
		}
		
		friendFbIds = friendFbIds.TrimEnd(",".ToCharArray());	//since lastid will be always empty..
	}
	
	void InviteFriends(){
		
		FBShareManager.GetInstance().CallAppRequestAsFriendSelector();
	}
	
	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			CloseScreen();
		}
	}
	/// <summary>
	/// Hides all rows and redraws the last sub-tab, from typeIndex, only when this tab's location
	/// XML is present; otherwise the list stays blank even if reputation data is cached.
	/// </summary>
	void SetTab(Categories tab){
		currentTab = tab;
		switch(tab){
		case Categories.Public:
			DestroyRecords();
			if(publicDataFromServer != string.Empty){
				
				SetSubTab((SubCategories)typeIndex);
			}
			break;
		case Categories.Friends:
			DestroyRecords();
			if(friendsDataFromServer != string.Empty){
				
				SetSubTab((SubCategories)typeIndex);
			}
			break;
		}
	}
	
	/// <summary>
	/// Stores the sub-tab in typeIndex so tab switches and finished loads redraw the same view; the
	/// order of SubCategories therefore decides what a stored index means.
	/// </summary>
	void SetSubTab(SubCategories tab){
		typeIndex = (int)tab;
		string dataPassedFromServer = publicDataFromServer;
		if(currentTab == Categories.Friends){
			dataPassedFromServer = friendsDataFromServer;
		}
		
		//This works on current tabToggle being clicked/selected.. so never remove reset lines	
		#region For SubTabs
		switch(tab){
		case SubCategories.FishCount:	//1
			CreateAndFillRecords(1,dataPassedFromServer);
			break;
		case SubCategories.Reputation: //4
			CreateAndFillRecords(4,dataPassedFromServer);
			break;
		case SubCategories.TotalWeight: //3
			CreateAndFillRecords(3,dataPassedFromServer);
			break;
		case SubCategories.Biggest: //2
			CreateAndFillRecords(2,dataPassedFromServer);
			break;
		}
		#endregion
		
		currentSubTab = tab;
	}
	
	/// <summary>
	/// Clears the friends text first, so a redraw before the new friends response arrives shows
	/// nothing instead of the previous location's rankings.
	/// </summary>
	void SetLocationData(){
		//Since we need to hide friends details while sending request..
		friendsDataFromServer = string.Empty;
		
		StartCoroutine(GetLocationBasedDataFromServer(locIndex));
	}
	
	/// <summary>
	/// rType 1 is fish count, 2 biggest catch, 3 total weight and 4 reputation. Rows are existing
	/// children of the list, filled in order, so the list must have at least as many children as
	/// ranker nodes, or GetChild throws. An empty details string stops every case, reputation
	/// included.
	/// </summary>
	void CreateAndFillRecords(int rType,string details){
		DestroyRecords();
		if(details == string.Empty){	//When theres no friends..or for some other issue..
			return ;
		}
			
		int counter = 0,childCounter = 0;
		switch (rType){
			
			case 1:	//fish count
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(details);
				XmlNodeList nodes = doc.SelectNodes("leaderboard/maxFishCountRanker");	//Actual API for leaderboards..rank based on fishcount..
				
				biggestCatchList.parent.gameObject.SetActive (false);
				playerRecord.gameObject.SetActive (true);
				foreach(XmlNode node in nodes){
					string rank = node.Attributes.GetNamedItem("rank").Value;
					string userName = node.Attributes.GetNamedItem("name").Value;
					string fishCount = node.Attributes.GetNamedItem("fishcount").Value;
					
					// Each row needs Rank, Name and Count children with a Text component.
					recordList.GetChild(childCounter).FindChild("Rank").GetComponent<Text>().text = rank;
					recordList.GetChild(childCounter).FindChild("Name").GetComponent<Text>().text = userName;
					recordList.GetChild(childCounter).FindChild("Count").GetComponent<Text>().text = fishCount;
					recordList.GetChild (childCounter).gameObject.SetActive (true);
					childCounter++;
					counter++;
				}	//end 
				
				XmlNode userData = doc.SelectSingleNode("leaderboard/maxFishCountUserRank");
				if(userData != null){
					string userRank = userData.Attributes.GetNamedItem("rank").Value;
					string userFishCount = userData.Attributes.GetNamedItem("fishcount").Value;
					
					// The player's row shows the raw fishcount attribute; without a
					// maxFishCountUserRank node the row is blanked.
					userName.text = "YOU";
					this.userRank.text = userRank.ToString();
					userStats.text = userFishCount.ToString();	
				} else{
					userName.text = string.Empty;
					this.userRank.text = string.Empty;
					userStats.text = string.Empty;
				}	
				
				
				// Each row is 50 units tall, so 10 rankers make the list 500 high, which sets the
				// scroll range.
				Vector2 scalSize = recordList.GetComponent <RectTransform>().sizeDelta;
				recordList.GetComponent <RectTransform>().sizeDelta = new Vector2 (scalSize.x,counter * 50);
				
				break;
			
			case 2: //Biggest Catch
				// Biggest catch uses its own list with icons and hides the player's row, although
				// its Text fields are still written below.
				biggestCatchList.parent.gameObject.SetActive (true);
				playerRecord.gameObject.SetActive (false);
				
				XmlDocument doc1 = new XmlDocument();
				doc1.LoadXml(details);
				XmlNodeList nodes1 = doc1.SelectNodes("leaderboard/biggestCatchRanker");	//Actual API for leaderboards..rank based on fishcount..
				
				foreach(XmlNode node in nodes1){
					string rank = node.Attributes.GetNamedItem("rank").Value;
					string userName = node.Attributes.GetNamedItem("name").Value;
					// Weight is cut, not rounded, to two decimals, for example 3.4567 becomes
					// 3.45. The server writes it with a decimal point, whatever the device's culture.
					float weight = (Truncate (Convert.ToSingle (node.Attributes.GetNamedItem("biggestCatchFishWeight").Value, CultureInfo.InvariantCulture),2));
					// ToString uses the device's culture, so the decimal separator shown can
					// differ from the server's.
					string fishWt = weight.ToString ();
					
					string fishId = node.Attributes.GetNamedItem("fishId").Value;
					
					//Right now backend was sending invalid fish id..also it uses same fishes from xml..
					if (int.Parse (fishId) < XMLDetails.GetInstance().fishes.Count) {
						
						// The fish id indexes XMLDetails fishes, and the sprite is loaded from
						// Resources by that fish's name.
						biggestCatchList.GetChild (childCounter).FindChild("IconBG/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite> ("Textures/Fishes/" + XMLDetails.GetInstance().fishes [int.Parse (fishId)].name);
						biggestCatchList.GetChild (childCounter).FindChild("PlayerName").GetComponent<Text>().text = userName;
						biggestCatchList.GetChild (childCounter).FindChild("WeightValue").GetComponent<Text>().text = fishWt;
						biggestCatchList.GetChild (childCounter).gameObject.SetActive (true);
						// Rows advance only for accepted entries, so skipped fish ids leave no
						// gap.
						childCounter++;
						counter++;
						
					}
				}
				
				XmlNode userData1 = doc1.SelectSingleNode("leaderboard/biggestCatchUserRank");
				if(userData1 != null){
					string userRank = userData1.Attributes.GetNamedItem("rank").Value;
					// Unlike the listed entries, the player's own weight is shown exactly as sent,
					// without truncation.
					string userFishCount = userData1.Attributes.GetNamedItem("biggestCatchFishWeight").Value;
					
					userName.text = "YOU";
					this.userRank.text = userRank.ToString();
					userStats.text = userFishCount.ToString();	
				} else{
					userName.text = string.Empty;
					this.userRank.text = string.Empty;
					userStats.text = string.Empty;
				}	
				
				scalSize = biggestCatchList.GetComponent <RectTransform>().sizeDelta;
				// Biggest-catch rows are 118 units tall, so 3 entries give a height of 354.
				biggestCatchList.GetComponent <RectTransform>().sizeDelta = new Vector2 (scalSize.x,counter * 118);
				break;
			
			case 3://total fish weight
				biggestCatchList.parent.gameObject.SetActive (false);
				playerRecord.gameObject.SetActive (true);
				
				XmlDocument doc2 = new XmlDocument();
				doc2.LoadXml(details);
				XmlNodeList nodes2 = doc2.SelectNodes("leaderboard/totalFishWeightRanker");	//Actual API for leaderboards..rank based on totalfishcount..
				
				foreach(XmlNode node in nodes2){
					string rank = node.Attributes.GetNamedItem("rank").Value;
					string userName = node.Attributes.GetNamedItem("name").Value;
					// Total weight is truncated the same way, e.g. 20.999 shows as 20.99.
					Single tempTotalFishWgt = Truncate (Convert.ToSingle (node.Attributes.GetNamedItem("totalfishsweight").Value, CultureInfo.InvariantCulture),2);
					string totalFishWeight = tempTotalFishWgt.ToString ();
					
					recordList.GetChild(childCounter).FindChild("Rank").GetComponent<Text>().text = rank;
					recordList.GetChild(childCounter).FindChild("Name").GetComponent<Text>().text = userName;
					recordList.GetChild(childCounter).FindChild("Count").GetComponent<Text>().text = totalFishWeight;
					recordList.GetChild (childCounter).gameObject.SetActive (true);
					childCounter++;
					counter++;
				}
				
				XmlNode userData2 = doc2.SelectSingleNode("leaderboard/totalFishWeightUserRank");
				if(userData2 != null){
					string userRank = userData2.Attributes.GetNamedItem("rank").Value;
					string userFishCount = userData2.Attributes.GetNamedItem("totalfishsweight").Value;
					
					userName.text = "YOU";
					this.userRank.text = userRank.ToString();
					userStats.text = userFishCount.ToString();	
				} else{
					userName.text = string.Empty;
					this.userRank.text = string.Empty;
					userStats.text = string.Empty;
				}	
				
				scalSize = recordList.GetComponent <RectTransform>().sizeDelta;
				recordList.GetComponent <RectTransform>().sizeDelta = new Vector2 (scalSize.x,counter * 50);
				
				break;
			
			// Case 4 ignores details and reads the cached reputation XML for the current tab.
			// While that cache is still empty, because the request failed or has not finished,
			// the list stays blank.
			case 4:	//Repuation Rank
				biggestCatchList.parent.gameObject.SetActive (false);
				playerRecord.gameObject.SetActive (true);
				// If the chosen cache is empty the document stays unloaded, SelectNodes finds
				// nothing and no rows are filled.
				XmlDocument doc3 = new XmlDocument();
				if(currentTab == Categories.Friends){
					if(friendsRepDataFromServer != string.Empty)
						doc3.LoadXml(friendsRepDataFromServer);
				}else{
					if(reputationDataFromServer != string.Empty)
						doc3.LoadXml(reputationDataFromServer);
				}
				
				XmlNodeList nodes3 = doc3.SelectNodes("leaderboard/player");	//Actual API for leaderboards..rank based on reputation..
				
				foreach(XmlNode node in nodes3){
					string rank = node.Attributes.GetNamedItem("rank").Value;
					string userName = node.Attributes.GetNamedItem("name").Value;
					string userRepVal = node.Attributes.GetNamedItem("score").Value;
					
					recordList.GetChild(childCounter).FindChild("Rank").GetComponent<Text>().text = rank;
					recordList.GetChild(childCounter).FindChild("Name").GetComponent<Text>().text = userName;
					recordList.GetChild(childCounter).FindChild("Count").GetComponent<Text>().text = userRepVal;
					
					recordList.GetChild (childCounter).gameObject.SetActive (true);
					childCounter++;
					counter++;
					
					//Only 15 so return back..coz want use y above
					if(childCounter == 15){
						break;
					}
					
				}	
				
				scalSize = recordList.GetComponent <RectTransform>().sizeDelta;
				recordList.GetComponent <RectTransform>().sizeDelta = new Vector2 (scalSize.x,counter * 50);
				
				XmlNode userData3 = doc3.SelectSingleNode("leaderboard/playerRank");
				if(userData3 != null){
					
					if(currentTab != Categories.Friends){
						userRepRank = userData3.Attributes.GetNamedItem("rank").Value;
						userRepVal  = userData3.Attributes.GetNamedItem("score").Value;
						userNameForRep = "YOU";
					} else {
						userRepRankAgainstFriends = userData3.Attributes.GetNamedItem("rank").Value;
						userRepValAgainstFriends  = userData3.Attributes.GetNamedItem("score").Value;
						userNameForRepAgainstFriends = "YOU";
					}
				}	

				// Shows the cached values for the current tab, so a missing playerRank node leaves
				// the last known rank on screen.
				if(currentTab == Categories.Friends){
					this.userRank.text = this.userRepRankAgainstFriends;
					userStats.text = userRepValAgainstFriends;
					
					userName.text = userNameForRepAgainstFriends;
				} else {
					this.userRank.text = this.userRepRank;
					userStats.text = userRepVal;
					
					userName.text = userNameForRep;
				}
				
				break;
		}	
	}//end of function
	
	/// <summary>
	/// Rows are only deactivated, never destroyed, so CreateAndFillRecords can reuse them.
	/// </summary>
	void DestroyRecords(){
		if(recordList != null && recordList.childCount > 0){
			for(int i = 0; i < recordList.childCount; i++){
				recordList.GetChild (i).gameObject.SetActive (false);
			}
		}	
		
		if(biggestCatchList != null && biggestCatchList.childCount > 0){
			for(int i = 0; i < biggestCatchList.childCount; i++){
				biggestCatchList.GetChild (i).gameObject.SetActive (false);
			}
		}	
	}

	/// <summary>
	/// Adds one pending load and shows the panel. On a failed request the previous public text is
	/// kept and a connection popup is shown. The friends request always follows, and the panel is
	/// hidden only when this count returns to zero.
	/// </summary>
	IEnumerator GetLocationBasedDataFromServer(int locID){
		pendingLoads++;
		GameManager.GetInstance().ShowLoadingPanel(true);
		
		WWW publicData = new WWW( Server.urlPrelink + "allLeaderboards.php?" + "akey=" + UserDetails.GetInstance().userKey + "&plf="+UserDetails.GetInstance().platform + "&lid=" + locID + "&format=1&uid="+UserDetails.GetInstance().uid );
		yield return publicData;
		if (publicData.error == null){
			publicDataFromServer = publicData.text;

			//Default selection of first time so that dafaultaly UserRankn..etc values get set 
			if(isStartCalled){
				isStartCalled = false;
				transform.FindChild ("Stats/SubTabs/FishCount").GetComponent<Toggle>().isOn = false;
				transform.FindChild ("Stats/SubTabs/FishCount").GetComponent<Toggle>().isOn = true;
			}
		} else {
			GameManager.GetInstance().ShowPopup("You're not connected to the internet. Please check your internet connection!",true,false,false,"OK","Popup_ok","OK","Popup_ok",-1,false);
		}
		yield return StartCoroutine(GetLocationBasedDataFromServerForFriends(locID));
		if(--pendingLoads == 0)
			GameManager.GetInstance().ShowLoadingPanel(false);
	}
	
	/// <summary>
	/// With no friend ids it clears the friends text and waits one frame instead of sending a
	/// request. On a failed request the text stays as SetLocationData cleared it. Either way it
	/// ends by redrawing the current sub-tab with whatever is cached.
	/// </summary>
	IEnumerator GetLocationBasedDataFromServerForFriends(int locID){
		
		if(friendFbIds == string.Empty){
			friendsDataFromServer = string.Empty;
			yield return null;
		} else {
			
			WWW friendsData = new WWW( Server.urlPrelink + "allLeaderboards.php?akey=" + UserDetails.GetInstance().userKey + "&plf=" + UserDetails.GetInstance().platform + "&uid=" + UserDetails.GetInstance().uid + "&lid=" + locID + "&fbflist=" + friendFbIds+ "&format=1" );
			yield return friendsData;
			if (friendsData.error == null){
				friendsDataFromServer = friendsData.text;
			} 	
		}
		
		SetSubTab((SubCategories)typeIndex);
	}
	
	/// <summary>
	/// Sends the public reputation request and then the friends one, one after the other. A failed
	/// request leaves the earlier text in place, and the friends request is sent even when
	/// friendFbIds is empty.
	/// </summary>
	IEnumerator GetRepDataFromServer(){
		pendingLoads++;
		GameManager.GetInstance().ShowLoadingPanel(true);
		
		s_publicRepData =  new WWW(Server.urlPrelink + "leaderboard.php?akey=" + UserDetails.GetInstance().userKey + "&plf="+UserDetails.GetInstance().platform + "&type=rep&uid=" + UserDetails.GetInstance().uid + "&format=1" );
		yield return s_publicRepData;
		if (s_publicRepData.error == null){
			
			reputationDataFromServer = s_publicRepData.text;
		}  
		
		s_friendsRepData = new WWW(Server.urlPrelink + "leaderboard.php?akey=" + UserDetails.GetInstance().userKey + "&plf="+UserDetails.GetInstance().platform + "&uid=" + UserDetails.GetInstance().uid + "&type=rep&format=1&fbflist=" +  friendFbIds);
		yield return s_friendsRepData;
		if (s_friendsRepData.error == null){
			friendsRepDataFromServer = s_friendsRepData.text;
		}	
		if(--pendingLoads == 0)
			GameManager.GetInstance().ShowLoadingPanel(false);
		
	}
	
	/// <summary>
	/// Works on the third entry of Camera.allCameras; Public and Friends share one viewport, height
	/// and size, Personal has its own, and other tabs leave the camera as it is.
	/// </summary>
	void SetScrollCameraValues(){
		Vector3 camPos = Camera.allCameras[2].transform.position;
		
		//Public and friends tab -- i kind off generelized value for Public and FriendsTab
		if(currentTab == Categories.Public || currentTab == Categories.Friends){
			camPos.y = 281.5359f;
			Camera.allCameras[2].rect = new Rect(0f,0.138f,1f,0.51f);
			Camera.allCameras[2].transform.position = camPos;
			Camera.allCameras[2].orthographicSize = 52.56573f;
		}else if(currentTab == Categories.Personal){
			
			camPos.y = 280.802f;
			Camera.allCameras[2].rect = new Rect(0f,0.04f,1f,0.73f);
			Camera.allCameras[2].transform.position = camPos;
			Camera.allCameras[2].orthographicSize = 76.13564f;
		}
	}	
		
	/// <summary>
	/// Rows are hidden before ScreenManager switches back to the home screen, so the next open
	/// starts from an empty list.
	/// </summary>
	void CloseScreen (){

		DestroyRecords();

		//Show game scape..and destroy this overlay
		ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOME_SCAPE,false);
		
		//SetActive(false) is handled by ScreenManger--no need to do it here..
	}
	
	public float Truncate (float value, int digits)
	{
		// With digits 2, mult is 100, so 12.349 becomes Math.Truncate(1234.9)/100 = 12.34.
		// Negative values move toward zero. The float is taken at its decimal value.
		decimal mult = (decimal)Math.Pow (10.0, digits);
		// Converting a NaN, an infinity or a value outside decimal's range to decimal throws an
		// OverflowException.
		double result = (double)(Math.Truncate ((decimal)value * mult) / mult);
		return (float)result;
	}
	
	//All categories/menus/section..Wherever we can show top players	
	public enum Categories{
		/// <summary>
		/// Personal changes only the camera setup in SetScrollCameraValues; Public and Friends are
		/// chosen by the tab toggles.
		/// </summary>
		Personal,	
		Public,
		Friends,
		Charter,
		NONE		//For unitializing purposes..	
	}
	
	//Tabs under sections like Leaderboard/TodaysTop...("Fish Count", ">", "Total Weight", and "Biggest Catch") while Reputation Rank is flattened
	public enum SubCategories{
		/// <summary>
		/// typeIndex stores these values as ints, so 0, FishCount, is the default sub-tab and
		/// casting 4 back gives NONE, which draws nothing.
		/// </summary>
		FishCount,
		Reputation,
		TotalWeight,
		Biggest,
		NONE		//For unitializing purposes..
	}
}
