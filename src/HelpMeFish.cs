/*
 * Shows, for the current fishing spot, each fish species found there and the hooks, baits, lines
 * and rods suited to the chosen fish, and lets the player equip owned gear or buy missing gear
 * with coins. Start reads the spot's species from the location XML, sorts them by unlock level,
 * builds one toggle per species and draws the gear lists for the first fish. Each later toggle
 * change calls DisplayReqDetails again, which destroys and rebuilds all four lists. Gear rows are
 * named "itemIndex_childIndex_Kind", and the equip and purchase methods parse that name back. Bait
 * and hook purchases finish through a quantity popup, while rod and line purchases finish through
 * a yes/no popup polled in Update.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Xml;

/// <summary>
/// Child objects are looked up by fixed hierarchy paths under this object, so the screen prefab
/// must keep those paths.
/// </summary>
public class HelpMeFish : MonoBehaviour
{
	private TextMesh  hooksReq;
	private TextMesh  baitsReq;
	private TextMesh  linesReq;
	private TextMesh  torphyWeight;
	private TextMesh  avgWeight;
	private TextMesh  fishName;
	private Transform lockImagePlane;
	private TextureComponent3D fishIcon;
	/// <summary>
	/// Holds one sprite per species, in the same order as availableSpecies, so fishTex[i] and
	/// availableSpecies[i] describe the same fish.
	/// </summary>
	private List<Sprite> fishTex;	
	/// <summary>
	/// Holds species names parsed with Enum.Parse into XMLDetails.FishType, sorted by unlock level.
	/// The index into this array is also the toggle's name and the child order in the fish layout.
	/// </summary>
	private string[] availableSpecies;
	public GameObject helpmeFishIconPrefab;
	private Transform leftArrow;
	private Transform rightArrow;
	private bool isTapOnScrollLimit;
	private Transform scrollTextTranform;
	private Rect linesRect;
	private Rect baitsRect;
	private Rect hooksRect;
	private Vector3 listPos;
	private GameObject purchasePopup;
	/// <summary>
	/// Holds the live quantity popup used for bait and hook purchases. It is null when no popup is
	/// open, which CloseScreen relies on.
	/// </summary>
	private GameObject instantiatedPurchasePopup;
	public GameObject helpmeFishEquipment;
	/// <summary>
	/// Set once InstantiateFishesIcon has run, so OnEnable only redraws details once species data
	/// and toggles exist.
	/// </summary>
	private bool isFishesInstantiated;
	private ToggleGroup FishesPanelToggleGrp;
	/// <summary>
	/// Assigned again in Start, so any value set in the Inspector is replaced.
	/// </summary>
	public Color selectedSpriteColor;
	public Sprite availableSprite;
	public Sprite unAvailableSprite;
	/// <summary>
	/// t_reelsList holds the rows whose names end in "_Line"; line data comes from
	/// XMLDetails.reels.
	/// </summary>
	private Transform t_hooksList,t_baitsList,t_reelsList,t_rodsList;
	/// <summary>
	/// Stores the row name from the last purchase tap, so the purchase that finishes later
	/// (quantity button or confirm popup) knows which item and row it applies to.
	/// </summary>
	private string clickedItemName;
	/// <summary>
	/// Holds the index of the last species shown, so OnEnable can redraw the same fish when the
	/// screen is shown again.
	/// </summary>
	int fishDetailsIndex;
	/// <summary>
	/// Holds the price of one unit of the bait or hook being bought; the Buy10 and Buy20 cases
	/// multiply it.
	/// </summary>
	int itemValue;

	// Use this for initialization
	void Awake ()
	{
		// The popup prefab is loaded once here and instantiated for each bait or hook purchase.
		purchasePopup = Resources.Load<GameObject>("Prefabs/Popup_market");
		FishesPanelToggleGrp = transform.FindChild("FishList/FishesPanel").GetComponent<ToggleGroup>();
		t_hooksList = transform.FindChild("ItemsBG/HookScrollRect/Hooks");
		t_baitsList = transform.FindChild("ItemsBG/BaitScrollRect/Baits");
		t_reelsList = transform.FindChild("ItemsBG/LineScrollRect/Lines");
		t_rodsList =  transform.FindChild("ItemsBG/RodScrollRect/Rods");
		fishDetailsIndex = 0;
	}


	void OnEnable ()
	{
		
		// On the first enable, which runs before Start, the fish layout has no children, so
		// LockFishesByLevel returns before it reads the still-null availableSpecies. On later
		// enables, this refreshes the locks in case the player's level changed.
		LockFishesByLevel();
		if(isFishesInstantiated)
		{
			// Redraws the gear lists for the last viewed fish, so counts and selections changed
			// while the screen was hidden are shown again.
			DisplayReqDetails(fishDetailsIndex);
		}
		       
	}
	
	// Use this for initialization
	void Start ()
	{
		// If the spot about to load is the one recorded as newly unlocked, that record is cleared.
		if(GlobalVariables.GetInstance().spotToBeLoaded==UserDetails.GetInstance().unlockedLocationName)
		{
			UserDetails.GetInstance().unlockedLocationName = string.Empty;
		}

		selectedSpriteColor = new Color(0.780f,1.0f,0.720f,1.0f);

		// With no spot chosen, "Orchard_Cove" is used as the default so the XML lookup below has a
		// name to match.
		if(GlobalVariables.GetInstance().spotToBeLoaded==string.Empty)
		{
			GlobalVariables.GetInstance().spotToBeLoaded = "Orchard_Cove";
		}
		// The spot's locationId goes with its name, as LoadSpot sets both; opened from home before
		// any trip only the name is set.
		GameManager.GetInstance().SetUnderWaterFogSettings(GlobalVariables.GetInstance().spotToBeLoaded);
		
		fishTex = new List<Sprite>();
		
		XmlDocument xmldoc = new XmlDocument();
		// Parses the location data string on every Start. A Location node whose Name equals the
		// spot must exist, or availableSpecies stays null and the drawing below cannot run.
		xmldoc.LoadXml(XMLDetails.GetInstance().locationDataFromServer);
		
		XmlNodeList species = xmldoc.SelectNodes("LocationDetails/Location");
		foreach(XmlNode node in species)
		{
			if(node.Attributes.GetNamedItem("Name").Value==GlobalVariables.GetInstance().spotToBeLoaded)
			{
				// The attribute is a comma list with a trailing comma. For example, "A,B," is
				// trimmed to "A,B" and split into two names; without the trim, a final empty name
				// would fail Enum.Parse.
				availableSpecies = node.Attributes.GetNamedItem("SpeciesAvailable").Value.TrimEnd(',').Split(',');
				
				// An exchange sort by unlock level. For each pair i<j it swaps when species i
				// unlocks later than species j, so the array ends with unlock levels in ascending
				// order. Species with equal levels may not keep their XML order.
				for (int i=0; i < availableSpecies.Length; i++)
				{
					for (int j=i+1; j < availableSpecies.Length; j++)
					{
						// Enum.Parse here ignores case. Each name must be a FishType member, and
						// the enum's integer value is used as the index into XMLDetails.fishes.
						int firstFish = (int)System.Enum.Parse(typeof(XMLDetails.FishType),availableSpecies[i],true);
						int secondFish = (int)System.Enum.Parse(typeof(XMLDetails.FishType),availableSpecies[j],true);
						if(XMLDetails.GetInstance().fishes[firstFish].unlockLevel > XMLDetails.GetInstance().fishes[secondFish].unlockLevel )
						{
							string temp = availableSpecies[i];
							availableSpecies[i] = availableSpecies[j];
							availableSpecies[j] = temp;
						}
					}
				}
				
				// Sprites are loaded after sorting, so fishTex follows the sorted order, which
				// matches the toggles and DisplayReqDetails.
				for (int i=0; i < availableSpecies.Length; i++) 
				{
					int fishIndex = (int)System.Enum.Parse(typeof(XMLDetails.FishType),availableSpecies[i],true);
					
					fishTex.Add(Resources.Load<Sprite>("Textures/Fishes/" + XMLDetails.GetInstance().fishes[fishIndex].name));					
				}
				// Only the first matching location is used.
				break;
			}
		}
		
		// Draws the details for index 0, the species with the lowest unlock level after the sort.
		DisplayReqDetails(fishDetailsIndex);
		
		Button close = transform.FindChild("CloseBtn").GetComponent<Button>();
		// The lambda captures the button and passes its object name, "CloseBtn", into OnClick's
		// switch.
		close.onClick.AddListener(()=>{OnClick(close.name);});
		
		// Icons are built after DisplayReqDetails, and they finish with LockFishesByLevel, because
		// the layout is empty before this call.
		InstantiateFishesIcon();
	}
	
	// Update is called once per frame
	void Update ()
	{

		// Escape goes through CloseScreen, so it closes only the topmost layer: the quantity
		// popup, then a GameManager popup, then the screen.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			CloseScreen();
		}

		// GameManager.clickedButton is a static string set by the shared popup.
		// "Help_Purchase_Yes" is the Yes id passed in OnClick when a rod or line is tapped.
		switch(GameManager.clickedButton)
		{
		case "Help_Purchase_Yes":
			// The value is cleared before processing so the purchase runs once and not on every
			// following frame.
			GameManager.clickedButton = string.Empty;
			GameManager.GetInstance().RemovePopup();
			ProcessPurchase();
			break;
		}
	}

	/// <summary>
	/// Equips an owned item. The row name splits on '_': part 0 is the index into the XMLDetails
	/// table, and part 1 is the row's position in its list. The kind is chosen by substring in the
	/// order Bait, Hook, Rod, Line, and the name must contain one of them or selectedItem stays
	/// null.
	/// </summary>
	void EquipItem(string buttonName)
	{
		SoundHandler._instance.PlayButtonSfx();
		string[] name = buttonName.Split('_');
		int itemIndex = Convert.ToInt32(name[0]);
		Transform selectedItem = null;

		if(buttonName.Contains("Bait"))
		{
			int baitValue = XMLDetails.GetInstance().baits[itemIndex].coins;
			HideSelectedText(t_baitsList);
			// For a bait, the selection is stored and GameManager.LoadBait is called; a hook only
			// updates the stored selection.
			UserDetails.GetInstance().selectedBait = itemIndex;
			GameManager.GetInstance().LoadBait();
			selectedItem = t_baitsList.GetChild(int.Parse(name[1]));
			selectedItem.GetComponent<Image>().color = selectedSpriteColor;
		}
		else if(buttonName.Contains("Hook"))
		{
			int hookValue = XMLDetails.GetInstance().hooks[itemIndex].coins;
			HideSelectedText(t_hooksList);
			UserDetails.GetInstance().selectedHook = itemIndex;
			selectedItem =  t_hooksList.GetChild(int.Parse(name[1]));
			selectedItem.GetComponent<Image>().color = selectedSpriteColor;
		}
		else if(buttonName.Contains("Rod"))
		{
			int rodValue = XMLDetails.GetInstance().rods[itemIndex].coins;
			HideSelectedText(t_rodsList);
			UserDetails.GetInstance().selectedRod = itemIndex;
			// Raises the flag that signals the equipped rod must change.
			GlobalVariables.GetInstance().isNeedTOChangeRod = true;
			selectedItem = t_rodsList.GetChild(int.Parse(name[1]));
			selectedItem.GetComponent<Image>().color = selectedSpriteColor;
		}
		else if(buttonName.Contains("Line"))
		{
			int reelValue = XMLDetails.GetInstance().reels[itemIndex].coins;
			HideSelectedText(t_reelsList);
			UserDetails.GetInstance().selectedReel = itemIndex;
			selectedItem = t_reelsList.GetChild(int.Parse(name[1]));
			selectedItem.GetComponent<Image>().color = selectedSpriteColor;
		}

		// Runs after HideSelectedText has reset every row in the list, so exactly this row reads
		// "SELECTED".
		selectedItem.FindChild("Available/Selected").GetComponent<Text>().text = "SELECTED";

	}

	/// <summary>
	/// Resets every row of a list to white with "AVAILABLE". Rows still in the unavailable state
	/// have their hidden "Available" child changed too, which does not show.
	/// </summary>
	void HideSelectedText(Transform list)
	{
		foreach(Transform item in list)
		{
			item.GetComponent<Image>().color = Color.white;
			item.FindChild("Available/Selected").GetComponent<Text>().text ="AVAILABLE";
		}
	}
	
			
	/// <summary>
	/// Handles the fixed button names first. Any other name is treated as an unowned gear row named
	/// "itemIndex_childIndex_Kind".
	/// </summary>
	void OnClick(string buttonName)
	{
		SoundHandler._instance.PlayButtonSfx();

		switch(buttonName)
		{

		case "CloseBtn":
			CloseScreen();
			break;

		case "Close_popup":
			Destroy(instantiatedPurchasePopup);
			break;

		case "Buy1":
			Destroy(instantiatedPurchasePopup);
			ProcessPurchaseInput(itemValue,1);
			break;

		case "Buy10":
			Destroy(instantiatedPurchasePopup);
			// Ten units cost nine times the unit price and twenty cost sixteen times. For example,
			// with itemValue 50, the three buttons charge 50, 450 and 800 coins, matching the
			// labels set in InstantiatePurchasePopup.
			ProcessPurchaseInput(itemValue*9,10);
			break;

		case "Buy20":
			Destroy(instantiatedPurchasePopup);
			ProcessPurchaseInput(itemValue*16,20);
			break;

		default:
			// The name is stored because the purchase completes later, from a quantity button or
			// from the confirm popup through Update.
			clickedItemName =  buttonName;
			string[] name = buttonName.Split('_');
			int itemIndex = Convert.ToInt32(name[0]);

			// Baits and hooks can be bought in quantity, so they get the three-price popup; rods
			// and lines are bought singly after a yes/no confirm.
			if(clickedItemName.Contains("Bait") || clickedItemName.Contains("Hook"))
			{
				if(clickedItemName.Contains("Bait"))
				{
					int baitValue = XMLDetails.GetInstance().baits[itemIndex].coins;
					itemValue = baitValue;
				}
				
				if(clickedItemName.Contains("Hook"))
				{
					int hookValue = XMLDetails.GetInstance().hooks[itemIndex].coins;
					itemValue = hookValue;
				}

				InstantiatePurchasePopup();
			}
			else 
			{
				// The shared popup reports its Yes button as "Help_Purchase_Yes", which Update
				// picks up to call ProcessPurchase.
				GameManager.GetInstance().ShowPopup("Confirm Purchase?",false,false,false,"Yes","Help_Purchase_Yes","No","Popup_ok",-1,false);
			}

			break;
		}
	}

	/// <summary>
	/// Builds the quantity popup on GameManager's canvas. SetParent with false keeps the prefab's
	/// local layout instead of its world position. The labels show the same three totals that
	/// OnClick charges.
	/// </summary>
	void InstantiatePurchasePopup()
	{
		instantiatedPurchasePopup  =  Instantiate(purchasePopup) as GameObject;
	  	instantiatedPurchasePopup.transform.SetParent(GameManager.GetInstance().canvasObj,false);	  			
	 	instantiatedPurchasePopup.transform.FindChild("Value1").GetComponent<Text>().text = itemValue + "  coins";
	 	instantiatedPurchasePopup.transform.FindChild("Value2").GetComponent<Text>().text = (itemValue * 9)+ "  coins";
		instantiatedPurchasePopup.transform.FindChild("Value3").GetComponent<Text>().text = (itemValue * 16)+ "  coins";
		Button buy1 = instantiatedPurchasePopup.transform.FindChild("Buy1").GetComponent<Button>();
		buy1.onClick.AddListener(()=>{OnClick(buy1.name);});
		Button buy2 = instantiatedPurchasePopup.transform.FindChild("Buy10").GetComponent<Button>();
		buy2.onClick.AddListener(()=>{OnClick(buy2.name);});
		Button buy3 = instantiatedPurchasePopup.transform.FindChild("Buy20").GetComponent<Button>();
		buy3.onClick.AddListener(()=>{OnClick(buy3.name);});
		Button close = instantiatedPurchasePopup.transform.FindChild("Close_popup").GetComponent<Button>();
		close.onClick.AddListener(()=>{OnClick(close.name);});

	}

	/// <summary>
	/// Charges itemVal as the full price, then adds the item index itemCount times to the purchased
	/// list. Owned counts are derived later by counting repeats in that list, so buying 10 adds the
	/// index ten times. The item is also equipped, saved locally and reported to the quest check.
	/// </summary>
	void ProcessPurchaseInput(int itemVal, int itemCount)
	{
		if(clickedItemName.Contains("Bait"))
		{

			string[] name = clickedItemName.Split('_');	
			int itemIndex = Convert.ToInt32(name[0]);

			// If the player lacks coins, PurchaseItem shows a popup and nothing else changes.
			if(PurchaseItem(itemVal))
			{	
				int childIndex = Convert.ToInt32(name[1]);
				EnableAvailableIcon(childIndex,t_baitsList);
				
				// Logs an analytics event named after the item's display name.
				FlurryAndroid.logEvent(XMLDetails.GetInstance().baits[itemIndex].displayName+"_Bait Purchased");
				
				UserDetails.GetInstance().selectedBait = itemIndex;
				GameManager.GetInstance().LoadBait();

				for(int i= 0; i < itemCount; i++)
				{
					UserDetails.GetInstance().AddToPurchasedBaits(itemIndex);
				}
			
				UserDetails.GetInstance().SaveLocalData();
				QuestManager.GetInstance().CheckQuestData(InventoryUI.Categories.BAIT,UserDetails.GetInstance().selectedBait);
			}
			
		}
		
		else if(clickedItemName.Contains("Hook"))
		{

			string[] name = clickedItemName.Split('_');	
			int itemIndex = Convert.ToInt32(name[0]);

			if(PurchaseItem(itemVal))
			{
				int childIndex = Convert.ToInt32(name[1]);
				EnableAvailableIcon(childIndex,t_hooksList);

				FlurryAndroid.logEvent(XMLDetails.GetInstance().hooks[itemIndex].displayName+"_Hook Purchased");
				
				UserDetails.GetInstance().selectedHook = itemIndex;
				
				for(int i= 0; i < itemCount; i++)
				{
					 UserDetails.GetInstance().AddToPurchasedHooks(itemIndex);
				}


				UserDetails.GetInstance().SaveLocalData();
				QuestManager.GetInstance().CheckQuestData(InventoryUI.Categories.HOOK,UserDetails.GetInstance().selectedHook);
			}
			
			
		}
	}



	/// <summary>
	/// Completes a single rod or line purchase after the confirm popup. The price is read again
	/// from the rods or reels table, and this local itemValue shadows the field used for baits and
	/// hooks.
	/// </summary>
	void ProcessPurchase()
	{
		if(clickedItemName.Contains("Rod"))
		{
			string[] name = clickedItemName.Split('_');	
			int itemIndex = Convert.ToInt32(name[0]);
			int itemValue = XMLDetails.GetInstance().rods[itemIndex].coins;

			if(PurchaseItem(itemValue))
			{
				int childIndex = Convert.ToInt32(name[1]);
				EnableAvailableIcon(childIndex,t_rodsList);

				FlurryAndroid.logEvent(XMLDetails.GetInstance().rods[itemIndex].displayName+"_Rod Purchased");
				UserDetails.GetInstance().selectedRod = itemIndex;
				// As in EquipItem, buying a rod also raises the flag that signals the equipped rod
				// must change.
				GlobalVariables.GetInstance().isNeedTOChangeRod = true;
				
				UserDetails.GetInstance().AddToPurchasedRods(itemIndex);
				UserDetails.GetInstance().SaveLocalData();
				QuestManager.GetInstance().CheckQuestData(InventoryUI.Categories.ROD,UserDetails.GetInstance().selectedRod);
			}
		}	
		else if(clickedItemName.Contains("Line"))
		{
			string[] name = clickedItemName.Split('_');	
			int itemIndex = Convert.ToInt32(name[0]);
			int itemValue = XMLDetails.GetInstance().reels[itemIndex].coins;

			if(PurchaseItem(itemValue))
			{
				int childIndex = Convert.ToInt32(name[1]);
				EnableAvailableIcon(childIndex,t_reelsList);

				FlurryAndroid.logEvent(XMLDetails.GetInstance().reels[itemIndex].displayName+"_Line Purchased");
				UserDetails.GetInstance().selectedReel = itemIndex;

				UserDetails.GetInstance().AddToPurchasedReels(itemIndex);				
				UserDetails.GetInstance().SaveLocalData();
				QuestManager.GetInstance().CheckQuestData(InventoryUI.Categories.REEL,UserDetails.GetInstance().selectedReel);
			}
		}
	}

	/// <summary>
	/// Turns a just-bought row into an owned, selected row in place, without rebuilding the list.
	/// HideSelectedText first clears the other rows' highlights.
	/// </summary>
	void EnableAvailableIcon(int childIndex, Transform currentList)
	{
		Transform item = currentList.GetChild(childIndex);
		HideSelectedText(currentList);
		item.transform.FindChild("UnAvailable").gameObject.SetActive(false);
		item.transform.FindChild("Available").gameObject.SetActive(true);
		item.FindChild("Available/Selected").GetComponent<Text>().text = "SELECTED";
		item.transform.FindChild("Available/Count").GetComponent<Text>().text = "x1";
		item.GetComponent<Image>().sprite = availableSprite;
		item.GetComponent<Image>().color = selectedSpriteColor;
		// Removes the purchase listener added when the row was built, so a later tap equips the
		// item instead of starting another purchase. RemoveAllListeners only removes listeners
		// added from code.
		item.GetComponent<Button>().onClick.RemoveAllListeners();
		item.GetComponent<Button>().onClick.AddListener(()=>{EquipItem(item.name);});
	}
	
	/// <summary>
	/// Deducts the price only when the balance covers it. For example, 100 coins and a price of 100
	/// succeed and leave 0, while a price of 101 fails. A price of 0 always succeeds.
	/// </summary>
	bool PurchaseItem(int value)
	{
		if(UserDetails.GetInstance().coins>=value)
		{	
			UserDetails.GetInstance().AddCoins(-value);	
			GameManager.GetInstance().ShowPopup("PURCHASE SUCCESS",true,true,false,"OK","Popup_ok","OK","Popup_ok",-1,false);
			return true;
		}
		else
		{
				GameManager.GetInstance().ShowPopup("YOU DONT HAVE \n ENOUGH COINS",true,true,false,"OK","Popup_ok","OK","Popup_ok",-1,false);
		
			return false;
		}
		
	}
	
	/// <summary>
	/// Creates one toggle per sorted species. Each toggle is named by its index so OnToggle can
	/// parse the index back. All toggles share the panel's ToggleGroup, with the first one on.
	/// </summary>
	void InstantiateFishesIcon()
	{
		Transform componentParent = transform.FindChild("FishList/FishesPanel/FishesLayout");
		
		for (int i=0; i < availableSpecies.Length; i++) 
		{
			
			int fishIndex = (int)System.Enum.Parse(typeof(XMLDetails.FishType),availableSpecies[i],true);
			
			GameObject helpmeFishIcon =  Instantiate(helpmeFishIconPrefab) as GameObject;
			helpmeFishIcon.transform.FindChild("Background/FishImage").GetComponent<Image>().sprite = fishTex[i];	
			helpmeFishIcon.transform.FindChild("Label").GetComponent<Text>().text = XMLDetails.GetInstance().fishes[fishIndex].displayName;
			helpmeFishIcon.transform.SetParent(componentParent,false);
			Toggle toggle = helpmeFishIcon.GetComponent<Toggle>();
			toggle.name = i.ToString();
			
			if(i==0)
			{
				toggle.isOn =true;
			}
		
			// The lambda reads toggle.name when the toggle fires; each loop pass declares a new
			// local, so each listener keeps its own toggle.
			toggle.onValueChanged.AddListener((value)=>{OnToggle(value,toggle.name);});
			toggle.group = FishesPanelToggleGrp;
			
		}

		Vector2 sizedelta = componentParent.GetComponent<RectTransform>().sizeDelta;
		// Widens the layout to 220 units per icon, so 5 icons give a width of 1100 and the panel
		// can scroll through all of them.
		componentParent.GetComponent<RectTransform>().sizeDelta = new Vector2(componentParent.transform.childCount*220,sizedelta.y);
		isFishesInstantiated = true;
		LockFishesByLevel();
	}

	/// <summary>
	/// Assumes child i of the layout is the icon for availableSpecies[i], which holds because
	/// InstantiateFishesIcon adds them in that order. A fish is locked while the player's level is
	/// below its unlock level, so at level 4 a fish unlocking at 5 is locked and one unlocking at 4
	/// is open.
	/// </summary>
	void LockFishesByLevel()
	{
		Transform fishesList = transform.FindChild("FishList/FishesPanel/FishesLayout");

		if(fishesList.transform.childCount == 0)
		{
			return;
		}
		
		for (int i=0; i < availableSpecies.Length; i++) 
		{
			
			int fishIndex = (int)System.Enum.Parse(typeof(XMLDetails.FishType),availableSpecies[i],true);
			Transform fish  = fishesList.GetChild(i);
			Toggle ftoggle = fish.GetComponent<Toggle>();
			int reqLevel = XMLDetails.GetInstance().fishes[fishIndex].unlockLevel;
			if(UserDetails.GetInstance().levelNo<reqLevel)
			{
				ftoggle.interactable = false;
				fish.transform.FindChild("Background/FishImage").GetComponent<Image>().color = new Color(1.0f,1.0f,1.0f,0.6f);
				fish.transform.FindChild("UnlockLevel").GetComponent<Text>().text = "Unlocks at Level "+reqLevel.ToString();
				fish.transform.FindChild("Label").GetComponent<Text>().color = new Color(0.400f,0.400f,0.400f,1.0f);
				fish.transform.FindChild("Label").GetComponent<Outline>().enabled = false;
			}
			else
			{
				ftoggle.interactable = true;
				fish.transform.FindChild("Background/FishImage").GetComponent<Image>().color = new Color(1.0f,1.0f,1.0f,1.0f);
				fish.transform.FindChild("Label").GetComponent<Text>().color = new Color(1.0f,1.0f,1.0f,1.0f);
				fish.transform.FindChild("Label").GetComponent<Outline>().enabled = true;
				fish.transform.FindChild("UnlockLevel").gameObject.SetActive(false);
			}
		}
	}

	void OnToggle(bool value, string name)
	{
		// In a ToggleGroup, switching fish fires the old toggle with false and the new one with
		// true. Ignoring false makes the sound and the redraw happen once per switch.
		if(value==false)
		{
			return;
		}
		SoundHandler._instance.PlayButtonSfx();
		
		if(value)
		{
			DisplayReqDetails(int.Parse(name));
		}
	}

	
	/// <summary>
	/// Iterates backwards because removing a child shifts the later indices. DestroyImmediate is
	/// used so childCount is already reduced when the rebuilt lists are measured; a deferred
	/// Destroy would still count the old rows when the heights are set.
	/// </summary>
	void DestroyItems(Transform t)
	{ 
		for (int i = t.childCount - 1; i >= 0; i--) 
		{
			DestroyImmediate(t.GetChild(i).gameObject);
		}
	}


	/// <summary>
	/// fishCount is an index into availableSpecies, fishTex and the toggles, not a count. For each
	/// of the four gear kinds this method destroys the old rows, builds one row per entry, marks
	/// each row owned or unowned from the player's purchased list, and sets the list height to 146
	/// units per row.
	/// </summary>
	void DisplayReqDetails(int fishCount)
	{
		// Stored so OnEnable can redraw this fish later.
		fishDetailsIndex = fishCount;
		int fishIndex = (int)System.Enum.Parse(typeof(XMLDetails.FishType),availableSpecies[fishCount],true);
		transform.FindChild("FishList/FishIcon/FishImage").GetComponent<Image>().sprite = fishTex[fishCount];
		transform.FindChild("FishList/FishIcon/Label").GetComponent<Text>().text = XMLDetails.GetInstance().fishes[fishIndex].displayName;
		
		Text	fishTrophyWeight = transform.FindChild("FishList/AvgNTrophyWeight/TrophyValue").GetComponent<Text>();
		// Weights are cut to two decimals before display.
		float tw = UserDetails.GetInstance().Truncate(XMLDetails.GetInstance().fishes[fishIndex].trophyWeight,2);
		fishTrophyWeight.text = tw.ToString() +" lbs";
		
		Text	fishAvgWeight = transform.FindChild("FishList/AvgNTrophyWeight/AverageValue").GetComponent<Text>();
		float aw = UserDetails.GetInstance().Truncate(XMLDetails.GetInstance().fishes[fishIndex].averageWeight,2);
		fishAvgWeight.text = aw.ToString() +" lbs";
		
		// Hooks Req
		List<string> purchasedHooks = new List<string>(UserDetails.GetInstance().purchasedHooks.TrimEnd(',').Split(','));	
		DestroyItems(t_hooksList);
		
		for (int i=0; i < XMLDetails.GetInstance().fishes[fishIndex].reqHooks.Count; i++) 
		{
			int hook = XMLDetails.GetInstance().fishes[fishIndex].reqHooks[i];		
			
			GameObject hookObj = Instantiate(helpmeFishEquipment) as GameObject;
			// The name carries the hooks table index, the row position and the kind, for example
			// "4_1_Hook". EquipItem, OnClick and the purchase methods parse it back.
			hookObj.name =  hook+"_"+i+"_Hook";
			
			if(purchasedHooks.IndexOf(hook.ToString())==-1)
			{	
				hookObj.transform.FindChild("Available").gameObject.SetActive(false);
				hookObj.GetComponent<Image>().sprite = unAvailableSprite;
				// Hook icons come from two sprites: "Circle_Hook_16" uses its own sprite, and
				// every other hook uses the "Size_3_J_Hook" sprite.
				string name = "Size_3_J_Hook";
				if(XMLDetails.GetInstance().hooks[hook].name == "Circle_Hook_16")
				{
					name = "Circle_Hook_16";
				}
				
				hookObj.transform.FindChild("UnAvailable/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Hooks/"+name);	
				hookObj.transform.FindChild("UnAvailable/Name").GetComponent<Text>().text = XMLDetails.GetInstance().hooks[hook].displayName;
				hookObj.transform.FindChild("UnAvailable/PurchaseVal").GetComponent<Text>().text = XMLDetails.GetInstance().hooks[hook].coins.ToString();
				// Unowned rows start a purchase through OnClick; owned rows below equip through
				// EquipItem.
				hookObj.GetComponent<Button>().onClick.AddListener(()=>{OnClick(hookObj.name);});				
			}
			else
			{
				hookObj.transform.FindChild("Available/Count").GetComponent<Text>().text = "x"+GetItemCount(purchasedHooks,hook.ToString()).ToString();
				hookObj.transform.FindChild("UnAvailable").gameObject.SetActive(false);
				hookObj.GetComponent<Image>().sprite = availableSprite;

				if(UserDetails.GetInstance().selectedHook == hook)
				{
					hookObj.transform.FindChild("Available/Selected").GetComponent<Text>().text ="SELECTED";
					hookObj.GetComponent<Image>().color = selectedSpriteColor;
				}
				else
				{
					hookObj.transform.FindChild("Available/Selected").GetComponent<Text>().text ="AVAILABLE";
				}	
				hookObj.GetComponent<Button>().onClick.AddListener(()=>{EquipItem(hookObj.name);});
			}
			
			string hookname = "Size_3_J_Hook";
			if(XMLDetails.GetInstance().hooks[hook].name == "Circle_Hook_16")
			{
				hookname = "Circle_Hook_16";
			}
			
			hookObj.transform.FindChild("Available/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Hooks/"+hookname);	
			hookObj.transform.FindChild("Available/Name").GetComponent<Text>().text = XMLDetails.GetInstance().hooks[hook].displayName;
			hookObj.transform.SetParent(t_hooksList,false);
			
		}
		
		Vector2 sizedelta = t_hooksList.GetComponent<RectTransform>().sizeDelta;
		// Sets the scroll content height from the new row count, for example 3 rows give 438.
		t_hooksList.GetComponent<RectTransform>().sizeDelta = new Vector2(sizedelta.x, t_hooksList.transform.childCount*146);
			
		
		// Bait Req
		List<string> purchasedBaits = new List<string>(UserDetails.GetInstance().purchasedBaits.TrimEnd(',').Split(','));	
		DestroyItems(t_baitsList);
		for (int i=0; i < XMLDetails.GetInstance().fishes[fishIndex].reqBaits.Count; i++) 
		{
			// Baits follow the same row layout as hooks, but each bait's icon is loaded by its own
			// name.
			int bait = XMLDetails.GetInstance().fishes[fishIndex].reqBaits[i];
			
			GameObject baitObj = Instantiate(helpmeFishEquipment) as GameObject;	
			baitObj.name =  bait+"_"+i+"_Bait";
			if(purchasedBaits.IndexOf(bait.ToString())==-1)
			{
				baitObj.transform.FindChild("Available").gameObject.SetActive(false);
				baitObj.GetComponent<Image>().sprite = unAvailableSprite;
				baitObj.transform.FindChild("UnAvailable/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Baits/"+XMLDetails.GetInstance().baits[bait].name);	
				baitObj.transform.FindChild("UnAvailable/Name").GetComponent<Text>().text = XMLDetails.GetInstance().baits[bait].displayName;
				baitObj.transform.FindChild("UnAvailable/PurchaseVal").GetComponent<Text>().text = XMLDetails.GetInstance().baits[bait].coins.ToString();
				baitObj.GetComponent<Button>().onClick.AddListener(()=>{OnClick(baitObj.name);});
			}
			else
			{
				baitObj.transform.FindChild("Available/Count").GetComponent<Text>().text = "x"+GetItemCount(purchasedBaits,bait.ToString()).ToString();
				baitObj.transform.FindChild("UnAvailable").gameObject.SetActive(false);
				baitObj.GetComponent<Image>().sprite = availableSprite;
				if(UserDetails.GetInstance().selectedBait == bait)
				{
					baitObj.transform.FindChild("Available/Selected").GetComponent<Text>().text ="SELECTED";
					baitObj.GetComponent<Image>().color = selectedSpriteColor;
				}
				else
				{
					baitObj.transform.FindChild("Available/Selected").GetComponent<Text>().text ="AVAILABLE";
				}
				baitObj.GetComponent<Button>().onClick.AddListener(()=>{EquipItem(baitObj.name);});
			}
			baitObj.transform.FindChild("Available/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Baits/"+XMLDetails.GetInstance().baits[bait].name);	
			baitObj.transform.FindChild("Available/Name").GetComponent<Text>().text = XMLDetails.GetInstance().baits[bait].displayName;
			baitObj.transform.SetParent(t_baitsList,false);		
			
		}
		
		sizedelta = t_baitsList.GetComponent<RectTransform>().sizeDelta;
		t_baitsList.GetComponent<RectTransform>().sizeDelta = new Vector2(sizedelta.x, t_baitsList.transform.childCount*146);
			

		// Reel Line Req
		List<string> purchasedReels = new List<string>(UserDetails.GetInstance().purchasedReels.TrimEnd(',').Split(','));	
		DestroyItems(t_reelsList);
		for (int i=0; i < XMLDetails.GetInstance().fishes[fishIndex].reqReels.Count; i++) 
		{
			// Values in reqReels index XMLDetails.reels, and the rows are named with "_Line".
			int line = XMLDetails.GetInstance().fishes[fishIndex].reqReels[i];
			
			GameObject lineObj = Instantiate(helpmeFishEquipment) as GameObject;
			lineObj.name =  line+"_"+i+"_Line";
			if(purchasedReels.IndexOf(line.ToString())==-1)
			{
				lineObj.transform.FindChild("Available").gameObject.SetActive(false);
				lineObj.GetComponent<Image>().sprite = unAvailableSprite;
				lineObj.transform.FindChild("UnAvailable/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Reels/"+XMLDetails.GetInstance().reels[line].name);	
				lineObj.transform.FindChild("UnAvailable/Name").GetComponent<Text>().text = XMLDetails.GetInstance().reels[line].displayName;
				lineObj.transform.FindChild("UnAvailable/PurchaseVal").GetComponent<Text>().text = XMLDetails.GetInstance().reels[line].coins.ToString();
				lineObj.GetComponent<Button>().onClick.AddListener(()=>{OnClick(lineObj.name);});
			}
			else
			{
				lineObj.transform.FindChild("Available/Count").GetComponent<Text>().text = "x"+GetItemCount(purchasedReels,line.ToString()).ToString();
				lineObj.transform.FindChild("UnAvailable").gameObject.SetActive(false);
				lineObj.GetComponent<Image>().sprite = availableSprite;
				if(UserDetails.GetInstance().selectedReel == line)
				{
					lineObj.transform.FindChild("Available/Selected").GetComponent<Text>().text ="SELECTED";
					lineObj.GetComponent<Image>().color = selectedSpriteColor;
				}
				else
				{
					lineObj.transform.FindChild("Available/Selected").GetComponent<Text>().text ="AVAILABLE";
				}
				lineObj.GetComponent<Button>().onClick.AddListener(()=>{EquipItem(lineObj.name);});
			}
			lineObj.transform.FindChild("Available/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Reels/"+XMLDetails.GetInstance().reels[line].name);	
			lineObj.transform.FindChild("Available/Name").GetComponent<Text>().text = XMLDetails.GetInstance().reels[line].displayName;
			lineObj.transform.SetParent(t_reelsList,false);						
		}
		
		sizedelta = t_reelsList.GetComponent<RectTransform>().sizeDelta;
		t_reelsList.GetComponent<RectTransform>().sizeDelta = new Vector2(sizedelta.x, t_reelsList.transform.childCount*146);
			

		
		// Rod Req
		List<string> purchasedRods = new List<string>(UserDetails.GetInstance().purchasedRods.TrimEnd(',').Split(','));	
		DestroyItems(t_rodsList);
		
		// Rods come from the whole rods table rather than a per-fish list. They are filtered by
		// location type and by how much weight each rod can take, compared with this fish's trophy
		// weight.
		float fishWeight = XMLDetails.GetInstance().fishes[fishIndex].trophyWeight;
		// num counts only the rods that pass the filters, so it is the row's child index. For
		// example, if rod 1 is skipped, rod 2 becomes "2_1_Rod".
		int num=0;
		for (int i=0; i < XMLDetails.GetInstance().rods.Count; i++) 
		{
			// At a location of type "Fresh Water", any rod whose index appears in
			// conventionalRodIDs is left out. The location comes from GlobalVariables.locationId.
			if(XMLDetails.GetInstance().locations[GlobalVariables.GetInstance().locationId].type=="Fresh Water")
			{
				int index =  System.Array.FindIndex(GlobalVariables.GetInstance().conventionalRodIDs, (_item) => (_item ==  i ));
				if(index != -1)
				{
					continue;
				}
			}
			
			// A maxWeightOfFish of -1 means the rod has no limit. Otherwise a rod is left out when
			// its limit is below the trophy weight, so with a trophy of 12.5, a rod rated 10 is
			// skipped and one rated 15 is shown.
			if(XMLDetails.GetInstance().rods[i].maxWeightOfFish!=-1 && XMLDetails.GetInstance().rods[i].maxWeightOfFish<fishWeight)
			{
				continue;
			}		
			GameObject rodObj = Instantiate(helpmeFishEquipment) as GameObject;
			rodObj.name = i+"_"+num+"_Rod";
			if(purchasedRods.IndexOf(i.ToString())==-1)
			{
				rodObj.transform.FindChild("Available").gameObject.SetActive(false);
				rodObj.GetComponent<Image>().sprite = unAvailableSprite;
				rodObj.transform.FindChild("UnAvailable/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Rods/"+XMLDetails.GetInstance().rods[i].name);	
				rodObj.transform.FindChild("UnAvailable/Name").GetComponent<Text>().text = XMLDetails.GetInstance().rods[i].displayName;
				rodObj.transform.FindChild("UnAvailable/PurchaseVal").GetComponent<Text>().text = XMLDetails.GetInstance().rods[i].coins.ToString();
				rodObj.GetComponent<Button>().onClick.AddListener(()=>{OnClick(rodObj.name);});
			}
			else
			{
				rodObj.transform.FindChild("Available/Count").GetComponent<Text>().text = "x"+GetItemCount(purchasedRods,i.ToString()).ToString();
				rodObj.transform.FindChild("UnAvailable").gameObject.SetActive(false);
				rodObj.GetComponent<Image>().sprite = availableSprite;
				if(UserDetails.GetInstance().selectedRod == i)
				{
					rodObj.transform.FindChild("Available/Selected").GetComponent<Text>().text ="SELECTED";
					rodObj.GetComponent<Image>().color = selectedSpriteColor;
				}
				else
				{
					rodObj.transform.FindChild("Available/Selected").GetComponent<Text>().text ="AVAILABLE";
				}
				rodObj.GetComponent<Button>().onClick.AddListener(()=>{EquipItem(rodObj.name);});
			}
			rodObj.transform.FindChild("Available/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Rods/"+XMLDetails.GetInstance().rods[i].name);	
			rodObj.transform.FindChild("Available/Name").GetComponent<Text>().text = XMLDetails.GetInstance().rods[i].displayName;
			rodObj.transform.SetParent(t_rodsList,false);
			num++;			
		}
		
		sizedelta = t_rodsList.GetComponent<RectTransform>().sizeDelta;
		t_rodsList.GetComponent<RectTransform>().sizeDelta = new Vector2(sizedelta.x, t_rodsList.transform.childCount*146);
	}

	/// <summary>
	/// Returns how many entries equal item exactly, which is the owned quantity. For example,
	/// ["3","3","5"] with "3" gives 2.
	/// </summary>
	int GetItemCount( List<string> itemList, string item)
	{
		int itemCount = 0;
		foreach(string op in itemList)
		{
			if(op == item)
			{
				itemCount++;
			}
		}
		return itemCount;
	}

	/// <summary>
	/// Closes one layer per call: the quantity popup first, then any GameManager popup, then the
	/// screen itself.
	/// </summary>
	void CloseScreen()
	{
			if(instantiatedPurchasePopup!=null)
			{
				Destroy(instantiatedPurchasePopup);
			}
			else if(GameManager.GetInstance().IsPopupVisible())
			{
				GameManager.GetInstance().RemovePopup();
			}
			else
			{
				ScreenManager.GetInstance().CloseCurrentScreen();
			}
	}

	/// <summary>
	/// Sets the viewport, position and orthographic size of the camera at index 2 of
	/// Camera.allCameras to fixed values, so at least three cameras must exist.
	/// </summary>
	void SetScrollCameraValues()
	{
		Vector3 camPos= new Vector3(0.6039925f, 254.1177f, 10);
		Camera.allCameras[2].rect = new Rect(0.0f, 0.1f, 1.0f, 0.37f);
		Camera.allCameras[2].transform.position = camPos;
		Camera.allCameras[2].orthographicSize = 33.84207f;		
	}
}
