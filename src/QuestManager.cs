/*
 * Tracks the player's current quest in a single instance that survives scene loads. It fetches
 * quest XML from the server and parses its attributes into fields. It shows a popup with the goal
 * and progress, and it counts progress as gameplay reports catches, purchases and reputation
 * through the CheckQuestData overloads. When a goal is met, ShowQuestComplete grants coins and XP,
 * and SendQuestSuccess resets progress and asks the server to mark the quest done and return the
 * next one. CheckQuest chooses between reporting completion and fetching, based on
 * isQuestCompleted.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Xml;

public class QuestManager : MonoBehaviour {
	/// <summary>
	/// Raw XML of the current quest as the server returned it. Empty means no quest is loaded:
	/// ShowQuestData then falls back to a plain popup and every CheckQuestData overload returns
	/// early. Start clears any value set in the Inspector.
	/// </summary>
	public string curQuestDataString=string.Empty;
	/// <summary>
	/// Request for the current quest, held in a field while GetQuestFromServer waits on it.
	/// </summary>
	private WWW s_curQuest;
	/// <summary>
	/// Set by the first Awake; GetInstance returns null before that runs.
	/// </summary>
	private static QuestManager instance=null;
	private string questTitle=string.Empty;
	private string questDescription=string.Empty;
	/// <summary>
	/// Starts true. ShowQuestData clears it, and it is set again when the server returns a quest.
	/// </summary>
	private bool isNewQuestAvailable=true;
	private bool s_isgettingCurQuestDone;
	/// <summary>
	/// Treated as a flag: CheckQuest reports completion only when it is 1, and ResetQuestData sets
	/// it back to 0.
	/// </summary>
	public int isQuestCompleted;

	/// <summary>
	/// Filled from the skippingCost, rewardXP and rewardCoins attributes. ShowQuestComplete grants
	/// the rewards, and OnClick charges the skip cost.
	/// </summary>
	private int skipQuestCost,questRewardXp,questRewardCoins;
	/// <summary>
	/// Prefab for the quest details popup; one copy is instantiated lazily and reused as
	/// instantiatedPopup.
	/// </summary>
	public Transform questPopup;
	private Transform instantiatedPopup;
	/// <summary>
	/// Prefab for the completion popup; one copy is instantiated on first completion and reused as
	/// instantiatedQuestComplete.
	/// </summary>
	public Transform questCompletePopup;
	private Transform instantiatedQuestComplete;

	//QUEST ATTRIBUTES
	private int questId;
	/// <summary>
	/// Selects which goal rule CheckQuestData applies and how ShowQuestData draws the target. Cases
	/// 1 to 13 are handled; other values fill only the text fields.
	/// </summary>
	private int questType;
	/// <summary>
	/// Item category for type 4 quests. It is compared with a purchase's InventoryUI.Categories
	/// cast to int and also picks the texture folder.
	/// </summary>
	private int category;
	/// <summary>
	/// Index of the target fish or item, used both for matching and for indexing the XMLDetails
	/// lists.
	/// </summary>
	private int particularSubCategoryId;
	private int reqCategory;
	private int reqParticularSubCategoryId;
	/// <summary>
	/// Count needed to finish. A value of -1 makes the first call to a counting check complete the
	/// quest.
	/// </summary>
	private int itemQuantity;
	/// <summary>
	/// Minimum weight for type 6 and 7 quests, parsed with the invariant culture.
	/// </summary>
	private float fishWeight;
	/// <summary>
	/// Compared with GlobalVariables.locationId for location quests (types 8 and 9).
	/// </summary>
	private int locationID;
	private int giftsToBeSentCount;
	private int reputationToEarn;
	/// <summary>
	/// Target total weight, held as an int, while the progress total p_cumulativeWeight is a float.
	/// </summary>
	private int cumulativeWeight;

	/// <summary>
	/// Progress counters, public so other code can set them; SaveQuestData copies them to
	/// GlobalVariables.
	/// </summary>
	public int p_reputationEarned;
	public int p_itemQuantity;
	public float p_cumulativeWeight;
	public int p_giftsSentCount;

	/// <summary>
	/// Icons for gift (type 10) and reputation (type 11) quests, which load no texture from
	/// Resources.
	/// </summary>
	public Sprite giftTexture;
	public Sprite starTexture;

	private static Dictionary<string,int> ep;

	//MONOBEHAVIOUR METHODS
	void Awake(){
		// Keeps the first instance alive across scene loads and destroys any later copy, so only
		// one manager holds quest state.
		if(instance==null){
			instance=this;
			DontDestroyOnLoad(gameObject);
		}else {
			Destroy(gameObject);
		}
	}

	public static QuestManager GetInstance(){
		return instance;
	}

	// Use this for initialization
	void Start () {
		curQuestDataString=string.Empty;
	}

	public bool IsNewQuestAvailable{
		get{
			return isNewQuestAvailable;
		}
	}

	// Update is called once per frame
	void Update () {
	}


	/// <summary>
	/// Shared handler for every button in both popups, dispatched by the button's GameObject name,
	/// so renaming a button in a prefab changes which case it reaches.
	/// </summary>
	private void OnClick (string buttonName){
		SoundHandler._instance.PlayButtonSfx ();
		switch(buttonName){
				case "CloseBtn":
					instantiatedPopup.gameObject.SetActive(false);
					break;
				// Skipping charges skipQuestCost and reports the quest as done without calling
				// ShowQuestComplete, so it grants no reward. With coins equal to the cost the skip
				// is allowed and leaves zero coins.
				case "SkipButton":
					if (UserDetails.GetInstance ().coins >= skipQuestCost) {
						UserDetails.GetInstance ().AddCoins (-1 * skipQuestCost);
						UserDetails.GetInstance ().SaveCoinsData ();
						instantiatedPopup.gameObject.SetActive (false);
						StartCoroutine (SendQuestSuccess ());
					}else 
						GameManager.GetInstance ().ShowPopup ("YOU DONT HAVE \n ENOUGH COINS", true, true, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
					break;
				case "Quest_OK":
					instantiatedQuestComplete.gameObject.SetActive (false);
					break;
		}
	}

	//SENDS INFO TO SERVER THAT QUEST IS COMPLETED
	public IEnumerator SendQuestSuccess(){
		// Runs before the first yield, so the counters and curQuestDataString are already cleared
		// when StartCoroutine returns. questId still holds the finished quest's id for the qid
		// parameter.
		ResetQuestData();
		string uid=UserDetails.GetInstance().uid;
		if(uid==string.Empty)uid="0";

		// action=updateAndGet marks questId done and returns the next quest in the same XML format
		// that SetQuestVariables reads.
		WWW questSuccess = new WWW(Server.urlPrelink + "questManager.php?akey="+ UserDetails.GetInstance().userKey+"&plf="+ UserDetails.GetInstance().platform+"&action=updateAndGet&format=1&uid=" + uid+"&qid="+questId+ "&level="+ UserDetails.GetInstance().levelNo);

		yield return questSuccess;
		// On error nothing else changes: curQuestDataString stays empty, so the checks and the
		// popup treat it as no quest until a later fetch.
		if (questSuccess.error == null) {
			curQuestDataString = questSuccess.text;
			SetQuestVariables();
			isNewQuestAvailable=true;

		}
	}

	//CHECKS IF QUEST DATA IS CURRENTLY DISPLAYED
	public bool IsQuestDataDisplayed() {
		if(instantiatedPopup!=null && instantiatedPopup.gameObject.activeInHierarchy){
			return true;
		}
		return false;
	}

	//METHOD FOR DISPLAYING QUEST DATA ON SCREEN
	public void ShowQuestData(){
		// Viewing the quest clears the new-quest flag whether or not real quest data exists.
		isNewQuestAvailable=false;

		// Without data, or when the server sent questId -1, only the last parsed description is
		// shown in a generic popup. That description is empty before any quest has been parsed.
		if(curQuestDataString == string.Empty || questId == -1)
		{
			GameManager.GetInstance().ShowPopup(questDescription,true,false,false,"OK","Popup_ok","OK","Popup_ok",-1,false);
			return;
		}

		// The popup is instantiated and its listeners wired only on the first call. Later calls
		// reuse it, so no listener is added twice.
		if (curQuestDataString != string.Empty && instantiatedPopup == null) {
			instantiatedPopup = Instantiate(questPopup) as Transform;
			instantiatedPopup.SetParent(GameManager.GetInstance().canvasObj, false);
			// Passing true includes inactive buttons, so they are wired too.
			Button[] buttonComponents = instantiatedPopup.GetComponentsInChildren<Button>(true);
			foreach(Button button in buttonComponents) {
				// Copied per iteration so each lambda captures its own button.
				Button clickedButton = button;
				button.onClick.AddListener(() => {OnClick(clickedButton.name);});
		
			}
		}

		if (instantiatedPopup != null) {
			// Reparses curQuestDataString so the fields match the stored XML. This also saves
			// progress through SaveQuestData.
			SetQuestVariables ();
			instantiatedPopup.gameObject.SetActive (true);
			instantiatedPopup.FindChild ("Panel/CoinsBG/CoinsImg/CoinsValue").GetComponent<Text> ().text = questRewardCoins.ToString ();
			// The description is wrapped by InsertLineBreak at a width of 42.
			instantiatedPopup.FindChild ("Panel/DescBG/DescriptionText").GetComponent<Text> ().text = GameManager.GetInstance ().InsertLineBreak(questDescription.ToString (),42);
			instantiatedPopup.FindChild ("Panel/HeadingText").GetComponent<Text> ().text = questTitle;
			instantiatedPopup.FindChild ("Panel/CoinsBG/XpImg/XpValue").GetComponent<Text> ().text = questRewardXp.ToString ();
			instantiatedPopup.FindChild ("Panel/SkipButton/SellValue").GetComponent<Text> ().text = skipQuestCost.ToString ();
			// The question mark is hidden by default. Types whose target is any fish or any new
			// bait (1, 3, 6, 8, 12) turn it on and tint the first list entry's icon black.
			instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon/QuestionMark").gameObject.SetActive(false);

			
			switch (questType) {

				case 1://Catch a new fish of any kind"
					instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Fishes/"+XMLDetails.GetInstance().fishes[0].name);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().color = Color.black;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon/QuestionMark").gameObject.SetActive(true);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetCountBG/Text").GetComponent<Text> ().text = p_itemQuantity.ToString() + "/" + itemQuantity.ToString();
					break;
			
				case 2://Catch <X> specific fishes"
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Fishes/"+XMLDetails.GetInstance().fishes[particularSubCategoryId].name);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().color = Color.white;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetCountBG/Text").GetComponent<Text> ().text = p_itemQuantity.ToString() + "/" + itemQuantity.ToString();
			
					break;

				case 3:	//Catch fish with a new bait
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Baits/"+XMLDetails.GetInstance().baits[0].name);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().color = Color.black;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon/QuestionMark").gameObject.SetActive(true);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetCountBG/Text").GetComponent<Text> ().text = p_itemQuantity.ToString() + "/" + itemQuantity.ToString();
					break;

				case 4://Catch fish using specific bait
					// The category picks the texture folder: 1 baits, 5 food, 3 hooks, 0 reels, 2
					// rods. Any other value leaves the previous sprite in place.
					if(category==1)
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Baits/"+XMLDetails.GetInstance().baits[particularSubCategoryId].name);
					else if(category==5)
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Foods/"+XMLDetails.GetInstance().food[particularSubCategoryId].name);
					else if(category ==3)
					{
							// Hooks use two sprites: Circle_Hook_16 when the item's name matches,
							// and Size_3_J_Hook for every other hook.
							string sprite="Size_3_J_Hook";
							if(XMLDetails.GetInstance().hooks[particularSubCategoryId].name=="Circle_Hook_16"){
								sprite="Circle_Hook_16";
							}
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Hooks/"+sprite);

					}
					else if(category ==0)
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Reels/"+XMLDetails.GetInstance().reels[particularSubCategoryId].name);
					else if(category==2)
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Rods/"+XMLDetails.GetInstance().rods[particularSubCategoryId].name);
						// These two lines sit outside the else-if chain, so the tint and counter
						// are set for every category.
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().color = Color.white;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetCountBG/Text").GetComponent<Text> ().text = p_itemQuantity.ToString() + "/" + itemQuantity.ToString();
					break;

				case 5:// Catch any fish using specific equipment
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Fishes/"+XMLDetails.GetInstance().fishes[particularSubCategoryId].name);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().color = Color.white;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetCountBG/Text").GetComponent<Text> ().text = p_itemQuantity.ToString() + "/" + itemQuantity.ToString();
					break;

				case 6:// Catch any fish with x weight or greater
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Fishes/"+XMLDetails.GetInstance().fishes[0].name);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().color = Color.black;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon/QuestionMark").gameObject.SetActive(true);
						// Weight quests show only the required weight, not progress, since one
						// qualifying catch finishes them.
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetCountBG/Text").GetComponent<Text> ().text = fishWeight.ToString();
					break;

				case 7://Catch specific fish that weighs more than x
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Fishes/"+XMLDetails.GetInstance().fishes[particularSubCategoryId].name);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().color = Color.white;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetCountBG/Text").GetComponent<Text> ().text = fishWeight.ToString();
					break;

				case 8://Catch any fish at a specific location
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Fishes/"+XMLDetails.GetInstance().fishes[0].name);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().color = Color.black;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon/QuestionMark").gameObject.SetActive(true);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetCountBG/Text").GetComponent<Text> ().text = p_itemQuantity.ToString() + "/" + itemQuantity.ToString();
					break;

				case 9://Catch specific fish at a specific location
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Fishes/"+XMLDetails.GetInstance().fishes[particularSubCategoryId].name);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().color = Color.white;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetCountBG/Text").GetComponent<Text> ().text = p_itemQuantity.ToString() + "/" + itemQuantity.ToString();
					break;

				case 10://Send purchased gift to a friend
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  giftTexture;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().color = Color.white;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetCountBG/Text").GetComponent<Text> ().text = p_giftsSentCount.ToString() + "/" + giftsToBeSentCount.ToString();
					break;

				case 11://Earn x reputation points
				
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  	starTexture;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().color = Color.white;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetCountBG/Text").GetComponent<Text> ().text = p_reputationEarned.ToString() + "/" + reputationToEarn.ToString();
					break;
				case 12://Catch fishes adding up to x weight
					instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Fishes/"+XMLDetails.GetInstance().fishes[0].name);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().color = Color.black;
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon/QuestionMark").gameObject.SetActive(true);
						// Shows float progress over the int target, for example 3.5/5.
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetCountBG/Text").GetComponent<Text> ().text = p_cumulativeWeight.ToString() + "/" + cumulativeWeight.ToString();
					break;
				case 13://Catch specific fish adding up to x weight
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().sprite =  Resources.Load<Sprite>("Textures/Fishes/"+XMLDetails.GetInstance().fishes[particularSubCategoryId].name);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon").GetComponent<Image> ().color = Color.white;
						// Hidden explicitly, because the target is a known fish shown in full
						// colour.
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetIcon/QuestionMark").gameObject.SetActive(false);
						instantiatedPopup.FindChild ("Panel/DescBG/BlueBG/TargetCountBG/Text").GetComponent<Text> ().text = p_cumulativeWeight.ToString() + "/" + cumulativeWeight.ToString();
					break;
			}
				
		}
	}


	//CALL TO GET QUEST FROM SERVER
	public IEnumerator GetQuestFromServer(){

		string uid=UserDetails.GetInstance().uid;
		if(uid==string.Empty)uid="0";

		// action=get returns the current quest without marking anything done.
		s_curQuest = new WWW(Server.urlPrelink + "questManager.php?akey="+ UserDetails.GetInstance().userKey+"&plf="+ UserDetails.GetInstance().platform+"&action=get"+ "&level="+ UserDetails.GetInstance().levelNo.ToString()+"&uid=" + uid+"&format=1");
		yield return s_curQuest;
		// On a failed request the previous state is kept.
		if (s_curQuest.error == null) {
			curQuestDataString = s_curQuest.text;
			SetQuestVariables();
			// A questId of -1 from the server means no quest is available.
			if(questId!=-1)
				isNewQuestAvailable = true;
			else 
				isNewQuestAvailable=false;
			
		}
	}

	//METHOD TO SET QUEST VARIABLES AS PER THE RECEIVED XML DATA
	public void SetQuestVariables(){
		
		XmlDocument xmlDoc = new XmlDocument ();
		// A null XmlResolver stops the parser from loading external resources that the XML refers
		// to. LoadXml throws on an empty or malformed string, so callers parse only after a
		// successful response or when curQuestDataString is non-empty.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (curQuestDataString);
		// Expects a root element named quest, and every attribute read below must be present.
		// GetNamedItem returns null for a missing one, and reading .Value then throws.
		XmlNode node = xmlDoc.SelectSingleNode ("quest");
		// int.Parse uses the current culture, unlike fishWeight below.
		questId=int.Parse(node.Attributes.GetNamedItem ("questId").Value);
		questType=int.Parse (node.Attributes.GetNamedItem ("questType").Value);
		category=int.Parse (node.Attributes.GetNamedItem ("category").Value);
		particularSubCategoryId=int.Parse (node.Attributes.GetNamedItem ("particularSubCategoryId").Value);
		reqCategory=int.Parse (node.Attributes.GetNamedItem ("reqCategory").Value);
		reqParticularSubCategoryId=int.Parse (node.Attributes.GetNamedItem ("reqParticularSubCategoryId").Value);
		itemQuantity=int.Parse (node.Attributes.GetNamedItem ("itemQuantity").Value);
		// The invariant culture makes a value like 2.5 parse the same on devices whose locale uses
		// a comma decimal separator.
		fishWeight=Convert.ToSingle(node.Attributes.GetNamedItem ("fishWeight").Value, CultureInfo.InvariantCulture);
		locationID=int.Parse (node.Attributes.GetNamedItem ("locationID").Value);
		// Some attribute names differ from the field names: giftsToSendCount,
		// reputationTobeEarned, skippingCost, rewardXP.
		giftsToBeSentCount=int.Parse (node.Attributes.GetNamedItem ("giftsToSendCount").Value);
		reputationToEarn=int.Parse (node.Attributes.GetNamedItem ("reputationTobeEarned").Value);
		cumulativeWeight=int.Parse (node.Attributes.GetNamedItem ("cumulativeWeight").Value);
		skipQuestCost=int.Parse (node.Attributes.GetNamedItem ("skippingCost").Value);
		questRewardXp=int.Parse (node.Attributes.GetNamedItem ("rewardXP").Value);
		questRewardCoins=int.Parse (node.Attributes.GetNamedItem ("rewardCoins").Value);
		questDescription=node.Attributes.GetNamedItem ("description").Value;
		questTitle=node.Attributes.GetNamedItem ("title").Value;
		// Saving here stores only the progress counters and the completion flag, not the parsed
		// attributes; the XML itself stays in curQuestDataString.
		SaveQuestData ();
	}

	//CHECKS IF QUEST IS COMPLETE, THEN MOVES OTHERWISE ON TO FETCH NEW QUEST
	public void CheckQuest(){
		// A value of 1 reports the finished quest, which also fetches the next one; any other
		// value only fetches the current quest.
		if(isQuestCompleted==1){
			StartCoroutine(SendQuestSuccess());
		}else {
			StartCoroutine(GetQuestFromServer());
		}
	}

	private void GetQuestProgress(){
	
	}

	//SAVES QUEST DATA
	public void SaveQuestData(){
		// Called at the end of each CheckQuestData overload and by SetQuestVariables, so
		// GlobalVariables gets the counters after each of those.
		GlobalVariables.GetInstance ().isQuestCompleted = isQuestCompleted;
		GlobalVariables.GetInstance ().p_reputationEarned = p_reputationEarned;
		GlobalVariables.GetInstance ().p_itemQuantity = p_itemQuantity;
		GlobalVariables.GetInstance ().p_cumulativeWeight = p_cumulativeWeight;
		GlobalVariables.GetInstance ().p_giftsSentCount = p_giftsSentCount;
		UserDetails.GetInstance ().SaveLocalData ();
	}

	//RESETS QUEST DATA
	public void ResetQuestData(){
		// Zeroes the counters and the flag and drops the quest XML. GlobalVariables receives the
		// zeros only at the next SaveQuestData, such as the one in SetQuestVariables after a
		// successful response.
		p_reputationEarned = 0;
		p_itemQuantity = 0;
		p_cumulativeWeight = 0;
		p_giftsSentCount = 0;
		isQuestCompleted = 0;
		curQuestDataString = string.Empty;
		p_reputationEarned = 0;
		p_itemQuantity = 0;
		p_cumulativeWeight = 0;
		p_giftsSentCount = 0;

		UserDetails.GetInstance ().SaveLocalData ();
		
	}

	/// <summary>
	/// Returns early when no quest is loaded, so a purchase made while SendQuestSuccess waits on
	/// the server counts nothing. Types other than 3 and 4 only save.
	/// </summary>
	public void CheckQuestData(InventoryUI.Categories purchaseCategory, int purchaseItemId){  //FUNCTION TO CHECK USER PROGRESS AGAINST QUEST  For attributes 3 and 4
		if(questId==-1 || curQuestDataString==string.Empty)return;
		switch (questType) {
				case 3://Catch fish with a new bait 
					// Type 3 counts every purchase passed in.
					p_itemQuantity++;
						if(itemQuantity==-1 || p_itemQuantity>=itemQuantity)
						{
							ShowQuestComplete();
							StartCoroutine(SendQuestSuccess());
						}
				  break; 

				case 4://Catch fish using specific bait
					// Counts only when the purchase category cast to int equals category and the
					// item id equals particularSubCategoryId.
					if((int)purchaseCategory == category){
						 if (purchaseItemId == particularSubCategoryId)
						   {
						
							p_itemQuantity++;
						   }
					}
				 // Completion is tested even on a non-matching purchase. Example: with
				 // itemQuantity 2 and p_itemQuantity 1, a matching purchase raises the count to 2,
				 // and 2>=2 completes.
				 if(itemQuantity==-1 || p_itemQuantity>=itemQuantity)
				    {
					ShowQuestComplete();
					StartCoroutine(SendQuestSuccess());
				    }
				  break;
		}
		// If the quest completed above, SendQuestSuccess has already run ResetQuestData, so this
		// stores zeroed counters.
		SaveQuestData ();
	}

	/// <summary>
	/// Reputation quests (type 11) add each amount, and there is no -1 shortcut here. Example: 30
	/// earned plus 25 gives 55, which meets a target of 50.
	/// </summary>
	public void CheckQuestData(int repEarned){   //FUNCTION TO CHECK USER PROGRESS AGAINST QUEST  For attribute 11

		if(questId==-1 || curQuestDataString==string.Empty)return;

		switch (questType) {
				case 11://Earn x reputation points
			
					p_reputationEarned=p_reputationEarned+repEarned;
						if(p_reputationEarned>=reputationToEarn)
						{
							ShowQuestComplete();
							StartCoroutine(SendQuestSuccess());
						}
					break;
		}
		SaveQuestData ();
	}

	/// <summary>
	/// Called with the caught fish's id and weight; types 1, 2, 5, 6, 7, 8, 9, 12 and 13 are
	/// handled here.
	/// </summary>
	public void CheckQuestData(int fishId,float caughtFishWeight){   //FUNCTION TO CHECK USER PROGRESS AGAINST QUEST  For catch related attributes
		if(questId==-1 || curQuestDataString==string.Empty)return;

		switch (questType) {
		case 1://Catch a new fish of any kind
			// Type 1 counts every catch regardless of id or weight.
			p_itemQuantity++;
			if(itemQuantity==-1 || p_itemQuantity>=itemQuantity)
			{
				ShowQuestComplete();
				StartCoroutine(SendQuestSuccess());
			}
			break;
			
		case 2://Catch <X> specific fishes
			if (fishId == particularSubCategoryId) {
				p_itemQuantity++;
			}
			if(itemQuantity==-1 || p_itemQuantity>=itemQuantity)
			{
				ShowQuestComplete();
				StartCoroutine(SendQuestSuccess());
			}
			break;

		case 5:// Catch any fish using specific equipment
			int currentItemId=-1;
			// reqCategory is cast to InventoryUI.Categories to find which equipment slot the
			// player currently has selected.
			switch ((InventoryUI.Categories)reqCategory) {
						case InventoryUI.Categories.REEL:
						currentItemId = UserDetails.GetInstance ().selectedReel;
						break;
						
						case InventoryUI.Categories.HOOK:
						currentItemId = UserDetails.GetInstance ().selectedHook;
						break;
						
						case InventoryUI.Categories.BAIT:
						currentItemId = UserDetails.GetInstance ().selectedBait;
						break;

						case InventoryUI.Categories.ROD:
						currentItemId = UserDetails.GetInstance ().selectedRod;
						break;
			}
					
			// For a category not listed above, currentItemId stays -1, so the catch counts only if
			// reqParticularSubCategoryId is also -1.
			if(currentItemId==reqParticularSubCategoryId)
					p_itemQuantity++;
			
			if(itemQuantity==-1 || p_itemQuantity>=itemQuantity)
				{
					ShowQuestComplete();
					StartCoroutine(SendQuestSuccess());
				}
			break;

		case 6:// Catch any fish with x weight or greater
				
				// Weight goals finish on one qualifying catch without checking itemQuantity. A
				// catch of exactly fishWeight counts.
				if(caughtFishWeight>=fishWeight)
				{
					p_itemQuantity++;
					ShowQuestComplete();
					StartCoroutine(SendQuestSuccess());
				}
				break;
		case 7://Catch specific fish that weighs more than x
				if ((fishId == particularSubCategoryId) && caughtFishWeight>=fishWeight) {
						p_itemQuantity++;
						ShowQuestComplete();
					    StartCoroutine(SendQuestSuccess());
				}			
				break;

		case 8://Catch fish at a specific location
			// The location comes from GlobalVariables.locationId, not from the catch arguments.
			if(GlobalVariables.GetInstance().locationId == locationID)
				p_itemQuantity++;
			if(itemQuantity==-1 || p_itemQuantity>=itemQuantity)
			{
				ShowQuestComplete();
				StartCoroutine(SendQuestSuccess());
			}
			break;

		case 9://Catch specific fish at a specific location
			if((GlobalVariables.GetInstance().locationId == locationID) && (fishId == particularSubCategoryId))
				p_itemQuantity++;
			if(itemQuantity==-1 || p_itemQuantity>=itemQuantity)
			{
				ShowQuestComplete();
				StartCoroutine(SendQuestSuccess());
			}
			break;

		case 12://Catch fishes adding up to x weight
						// Every catch's weight is added. Example: 3.5 then 2.0 gives 5.5, which
						// meets a cumulativeWeight of 5.
						p_cumulativeWeight=p_cumulativeWeight+caughtFishWeight;
						if(p_cumulativeWeight>=cumulativeWeight){
							ShowQuestComplete();
							StartCoroutine(SendQuestSuccess());
						}
					break;
		case 13://Catch specific fish adding up to x weight
							// Only catches of the target fish add weight, and completion is
							// checked only on those catches.
							if (fishId == particularSubCategoryId) {
								p_cumulativeWeight=p_cumulativeWeight+caughtFishWeight;
								if(p_cumulativeWeight>=cumulativeWeight){
									ShowQuestComplete();
									StartCoroutine(SendQuestSuccess());
								}
							}
						break;
		}
		
		// Also runs when no case matched, saving the unchanged counters.
		SaveQuestData ();
		
	}

	public bool IsQuestCompleteVisible() {
		// Visible means the popup exists and is active in the hierarchy.
		if(instantiatedQuestComplete!=null && instantiatedQuestComplete.gameObject.activeInHierarchy){
			return true;
		}
		return false;
	}

	//FUNCTION TO SHOW QUEST COMPLETE POPUP AND GRANT REWARDS
	public void ShowQuestComplete(){
		// Rewards are granted and saved before the popup appears. Callers run this before
		// SendQuestSuccess resets anything, so questRewardCoins and questRewardXp still hold the
		// finished quest's values.
		UserDetails.GetInstance ().AddCoins(questRewardCoins);
		UserDetails.GetInstance().AddXp(questRewardXp);

		UserDetails.GetInstance().SaveXpData();
		UserDetails.GetInstance().SaveCoinsData();

		// One completion popup is created and then reused on later completions.
		if (instantiatedQuestComplete == null) {
			instantiatedQuestComplete = Instantiate (questCompletePopup) as Transform;
		}
		instantiatedQuestComplete.gameObject.SetActive (true);
		// Reparented to the canvas on each call with worldPositionStays false, so it takes the
		// canvas layout.
		instantiatedQuestComplete.transform.SetParent (GameManager.GetInstance().canvasObj, false);
		instantiatedQuestComplete.FindChild ("Panel/BG/Coins").GetComponent<Text> ().text =questRewardCoins.ToString();
		instantiatedQuestComplete.FindChild ("Panel/BG/Xp").GetComponent<Text> ().text = questRewardXp.ToString();

		// The OK button is found by path, and its name must stay Quest_OK for OnClick to hide the
		// popup.
		Button okBtn = instantiatedQuestComplete.FindChild ("Panel/Quest_OK").GetComponent<Button> ();

		// The popup is reused, so its earlier listener goes first.
		okBtn.onClick.RemoveAllListeners();
		okBtn.onClick.AddListener(() => {OnClick(okBtn.name);});
		
	}
	
	
}
