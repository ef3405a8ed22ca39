/*
 * Runs a store screen with shop, inventory and buy-coins tabs. Awake caches child panels, hooks
 * every Toggle to OnToggle and fills the shop rows from XMLDetails, and Start hooks every Button
 * to OnClick. Tab toggles swap panels, and sub-tab toggles go through SetCategory, which swaps the
 * visible list and the ScrollRect content. Bait and hook rows open a quantity popup that is
 * charged in ProcessPurchaseInput. Rod, line and food rows open a GameManager confirm popup
 * instead, and Update polls GameManager.clickedButton for its answer. The fields itemValue,
 * itemId, selCategory and purchaseItemName carry the chosen item from the click to the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class StoreUI : MonoBehaviour 
{
	public enum StoreScreen
	{
		SHOP,
		INVENTORY,
		BUY_COINS
	}
	/// <summary>
	/// Tab that HighliteCurrentScreenTab turns on when the forced-screen flag is set; OnToggle also
	/// updates it when a tab is chosen, and SetCategory reads it to pick the store or inventory
	/// list.
	/// </summary>
	private StoreScreen currentScreen;

	/// <summary>
	/// Prefab loaded once in Awake; instantiatedPurchasePopup is the live copy, and it is non-null
	/// only while a quantity popup is open.
	/// </summary>
	private GameObject purchasePopup;
	private GameObject instantiatedPurchasePopup;
	private Text coinsMesh;

	private Transform activeCatergory;
	private Transform prevCatergory;

	/// <summary>
	/// Unit price of the bait or hook last clicked, multiplied by the Buy10 and Buy20 handlers.
	/// </summary>
	private int itemValue;
	/// <summary>
	/// Index into XMLDetails.baits or hooks, parsed from the clicked row name.
	/// </summary>
	private int itemId;
	public InventoryUI.Categories selCategory;

	private Transform storeItemsRect;
	private Transform inventoryItemsRect;
	private Transform marketItemsLayout;
	private Transform buyCoinsPanel;

	private Transform baitsList;
	private Transform rodsList;
	private Transform reelsList;
	private Transform hooksList;
	private Transform foodsList;

	/// <summary>
	/// Row name such as "2_Rod", kept until Update sees the confirm answer and parses the index
	/// back out.
	/// </summary>
	private string purchaseItemName;

	void Awake()
	{
		purchasePopup = (GameObject)Resources.Load("Prefabs/Popup_market");
		GameManager.GetInstance().forceDisplayStoreScreen = false;
		// These lookups need the prefab's exact child names; SetShopItemDetails, called at the end
		// of Awake, depends on storeItemsRect being found here.
		coinsMesh = transform.FindChild("Coins/Text").GetComponent<Text>();
		storeItemsRect = transform.FindChild("StoreItemsScrollRect");
		inventoryItemsRect =  transform.FindChild("InventoryItemsScrollRect");
		marketItemsLayout = transform.FindChild("MarketItems");
		buyCoinsPanel = transform.FindChild("BuyCoinsPanel");

		Toggle[] toggle = GetComponentsInChildren<Toggle>(true);

		foreach(Toggle currentToggle in toggle)
		{
			// The copy into a loop-local variable gives each lambda its own toggle, so OnToggle
			// receives that toggle's name.
			var toggleItem = currentToggle;
			toggleItem.onValueChanged.AddListener((value) => { OnToggle(value, toggleItem.name); });
		}
		SetShopItemDetails();
	}

	void OnEnable()
	{
		// Clearing all three tabs first makes the following isOn = true a real change, so
		// onValueChanged fires and OnToggle lays out the chosen tab even if it was already on.
		transform.FindChild("ShopNInventoryTabs/TabsLayout/ShopTab").GetComponent<Toggle>().isOn = false;
		transform.FindChild("ShopNInventoryTabs/TabsLayout/InventoryTab").GetComponent<Toggle>().isOn = false;
		transform.FindChild("ShopNInventoryTabs/TabsLayout/BuyCoinsTab").GetComponent<Toggle>().isOn = false;
		HighliteCurrentScreenTab();
	}

	void HighliteCurrentScreenTab()
	{
		// The flag is consumed here: it is cleared after use, so later enables fall back to
		// BUY_COINS unless SetCurrentScreen sets it again.
		if(GameManager.GetInstance().forceDisplayStoreScreen)
		{
			if(currentScreen == StoreScreen.SHOP)
			{
				transform.FindChild("ShopNInventoryTabs/TabsLayout/ShopTab").GetComponent<Toggle>().isOn = true;
			}
			else if (currentScreen == StoreScreen.INVENTORY)
			{
				transform.FindChild("ShopNInventoryTabs/TabsLayout/InventoryTab").GetComponent<Toggle>().isOn = true;
			}
			else if (currentScreen == StoreScreen.BUY_COINS)
			{
				transform.FindChild("ShopNInventoryTabs/TabsLayout/BuyCoinsTab").GetComponent<Toggle>().isOn = true;
			}
			GameManager.GetInstance().forceDisplayStoreScreen = false;
		}
		else
		{
			currentScreen = StoreScreen.BUY_COINS;
			transform.FindChild("ShopNInventoryTabs/TabsLayout/BuyCoinsTab").GetComponent<Toggle>().isOn = true;
		}
	}

	/// <summary>
	/// With makeThisScreenVisible false the flag is false, so HighliteCurrentScreenTab takes its
	/// else branch and selects BUY_COINS whatever screen was passed. The BuyCoins button passes
	/// true.
	/// </summary>
	public void SetCurrentScreen(StoreScreen screen, bool makeThisScreenVisible =  false)
	{
		GameManager.GetInstance().forceDisplayStoreScreen = makeThisScreenVisible;
		currentScreen = screen;
		HighliteCurrentScreenTab();
	}

	void Start()
	{
		Button[] buttons = GetComponentsInChildren<Button>(true);
		
		foreach(Button button in buttons)
		{
			var clickedButton = button;
			// Every Button is routed by its GameObject name, so renaming a row or button in the
			// hierarchy changes which OnClick branch runs.
			button.onClick.AddListener(() => { OnClick(clickedButton.name); });
		}
	}

	/// <summary>
	/// Clears every sub-tab and then turns one on, so OnToggle fires for that name and SetCategory
	/// shows its list. An unmatched category leaves every sub-tab off.
	/// </summary>
	public void DisplayList(InventoryUI.Categories index)
	{
		transform.FindChild("MarketItems/SubTabs/Bait").GetComponent<Toggle>().isOn = false;
		transform.FindChild("MarketItems/SubTabs/Fishes").GetComponent<Toggle>().isOn = false;
		transform.FindChild("MarketItems/SubTabs/Food").GetComponent<Toggle>().isOn = false;
		transform.FindChild("MarketItems/SubTabs/Hook").GetComponent<Toggle>().isOn = false;
		transform.FindChild("MarketItems/SubTabs/Reel").GetComponent<Toggle>().isOn = false;
		transform.FindChild("MarketItems/SubTabs/Rod").GetComponent<Toggle>().isOn = false;
		switch (index)
		{
			case InventoryUI.Categories.BAIT:
			transform.FindChild("MarketItems/SubTabs/Bait").GetComponent<Toggle>().isOn = true;
			break;
			case InventoryUI.Categories.FISHES:
			transform.FindChild("MarketItems/SubTabs/Fishes").GetComponent<Toggle>().isOn = true;
			break;
			case InventoryUI.Categories.FOOD:
			transform.FindChild("MarketItems/SubTabs/Food").GetComponent<Toggle>().isOn = true;
			break;
			case InventoryUI.Categories.HOOK:
			transform.FindChild("MarketItems/SubTabs/Hook").GetComponent<Toggle>().isOn = true;
			break;
			case InventoryUI.Categories.REEL:
			transform.FindChild("MarketItems/SubTabs/Reel").GetComponent<Toggle>().isOn = true;
			break;
			case InventoryUI.Categories.ROD:
			transform.FindChild("MarketItems/SubTabs/Rod").GetComponent<Toggle>().isOn = true;
			break;
		}
	}

	void OnToggle(bool value, string name)
	{
		// A toggle switching off also raises onValueChanged, so only the toggle turning on does
		// any work.
		if(!value)
		{
			return;
		}

		SoundHandler._instance.PlayButtonSfx();
		switch(name)
		{
		case "ShopTab":
			currentScreen = StoreScreen.SHOP;
			buyCoinsPanel.gameObject.SetActive(false);
			marketItemsLayout.gameObject.SetActive(true);
			storeItemsRect.gameObject.SetActive(true);
			inventoryItemsRect.gameObject.SetActive(false);
			DisplayList(selCategory);
			// The shop hides the Fishes sub-tab, so a Fishes selection carried over from the
			// inventory is moved to Reel before Fishes is deactivated.
			if(transform.FindChild("MarketItems/SubTabs/Fishes").GetComponent<Toggle>().isOn)
			{
				transform.FindChild("MarketItems/SubTabs/Reel").GetComponent<Toggle>().isOn = true;
			}
			transform.FindChild("MarketItems/SubTabs/Fishes").gameObject.SetActive(false);
			transform.FindChild("MarketItems/SubTabs/Food").gameObject.SetActive(true);
			break;
		case "InventoryTab":
			currentScreen = StoreScreen.INVENTORY;
			buyCoinsPanel.gameObject.SetActive(false);
			storeItemsRect.gameObject.SetActive(false);
			marketItemsLayout.gameObject.SetActive(true);
			inventoryItemsRect.gameObject.SetActive(true);
			DisplayList(selCategory);
			// The inventory hides the Food sub-tab, so a Food selection carried over from the shop
			// is moved to Reel.
			if(transform.FindChild("MarketItems/SubTabs/Food").GetComponent<Toggle>().isOn)
			{
				transform.FindChild("MarketItems/SubTabs/Reel").GetComponent<Toggle>().isOn = true;
			}
			transform.FindChild("MarketItems/SubTabs/Fishes").gameObject.SetActive(true);
			transform.FindChild("MarketItems/SubTabs/Food").gameObject.SetActive(false);
			break;
		case "BuyCoinsTab":
			currentScreen = StoreScreen.BUY_COINS;
			storeItemsRect.gameObject.SetActive(false);
			inventoryItemsRect.gameObject.SetActive(false);
			marketItemsLayout.gameObject.SetActive(false);
			buyCoinsPanel.gameObject.SetActive(true);
			break;

		case "Reel":
			SetCategory (InventoryUI.Categories.REEL);
			break;
		case "Bait":
			SetCategory (InventoryUI.Categories.BAIT);
			break;
		case "Rod":
			SetCategory (InventoryUI.Categories.ROD);
			break;
		case "Food":
			SetCategory (InventoryUI.Categories.FOOD);
			break;
		case "Hook":
			SetCategory (InventoryUI.Categories.HOOK);
			break;
		case "Fishes":
			SetCategory (InventoryUI.Categories.FISHES);
			break;
		}
	}

	void OnClick(string buttonName)
	{
		// While a GameManager popup is up, clicks on store buttons are ignored. Clicks from the
		// quantity popup still pass, because instantiatedPurchasePopup is set.
		if(GameManager.GetInstance().IsPopupVisible() && instantiatedPurchasePopup == null)
		{
			return;
		}
		SoundHandler._instance.PlayButtonSfx();
		switch(buttonName)
		{
		case "CloseBtn":
		{
			CloseScreenNPopup();
			break;
		}

		case "BuyCoins":
		{	
			// Passing true sets the forced flag, so HighliteCurrentScreenTab turns the BuyCoins
			// tab on and OnToggle shows the coin panel.
			SetCurrentScreen(StoreScreen.BUY_COINS, true);
			break;
		}
		case "Close_popup":
		{
			Destroy (instantiatedPurchasePopup);
		}
		break;
		case "Buy1":
		{
			// The popup is destroyed first; itemValue, itemId and selCategory stay in fields for
			// ProcessPurchaseInput.
			Destroy (instantiatedPurchasePopup);
			ProcessPurchaseInput (itemValue, 1);
		}
		break;
		case "Buy10":
		{
			Destroy (instantiatedPurchasePopup);
			// Ten units cost nine times the unit price. For example, a unit price of 5 charges 45
			// coins for 10, and Buy20 charges 80 coins for 20.
			ProcessPurchaseInput (itemValue*9, 10);
		}
		break;
		case "Buy20":
		{
			Destroy (instantiatedPurchasePopup);
			ProcessPurchaseInput (itemValue*16, 20);
		}
		break;
		}

		// These name checks run after the switch on the same name. Row names come from
		// SetShopItemDetails ("3_Bait"), and the part before '_' is the index into the XMLDetails
		// list.
		if(buttonName.Contains("Bait")) 
		{
			string[] buttonND = buttonName.Split('_');
			int index =Convert.ToInt32(buttonND[0]);
			int value = XMLDetails.GetInstance().baits[index].coins;
			itemValue = value ;
			itemId = index;
			selCategory = InventoryUI.Categories.BAIT;
			InstantiatePurchasePopup ();
		}

		else if (buttonName.Contains("Hook")) 
		{
			string[] buttonND = buttonName.Split('_');
			int index =Convert.ToInt32(buttonND[0]);
			int value = XMLDetails.GetInstance().hooks[index].coins;
			itemValue = value ;
			itemId = index;
			selCategory = InventoryUI.Categories.HOOK;
			InstantiatePurchasePopup ();
			
		}
		else if (buttonName.Contains("Rod") || buttonName.Contains("Line") )
		{
			purchaseItemName = buttonName;
			GameManager.GetInstance ().ShowPopup("Confirm Purchase?", false, false, false , "Yes", "Store_Purchase_Yes", "No", "Popup_ok", -1 , false);
		}

		else if (buttonName.Contains("Food") )
		{
			purchaseItemName = buttonName;
			GameManager.GetInstance ().ShowPopup("Confirm Purchase?", false, false, false , "Yes", "Store_Purchase_Yes", "No", "Popup_ok", -1 , false);
		}

	}

	/// <summary>
	/// A fresh copy is made for each bait or hook click. Its buttons are wired to OnClick by name,
	/// the same way Start wires the store's buttons.
	/// </summary>
	void InstantiatePurchasePopup()
	{
		instantiatedPurchasePopup = (GameObject)GameObject.Instantiate(purchasePopup);
		// Passing false keeps the prefab's local layout under the canvas instead of keeping its
		// world position.
		instantiatedPurchasePopup.transform.SetParent(GameManager.GetInstance().canvasObj, false);
		instantiatedPurchasePopup.transform.FindChild("Value1").GetComponent<Text>().text = itemValue.ToString() + "  coins";
		// The price labels use the same multipliers as the Buy10 and Buy20 handlers, so the shown
		// and charged amounts match.
		instantiatedPurchasePopup.transform.FindChild("Value2").GetComponent<Text>().text = (itemValue * 9).ToString() + "  coins";
		instantiatedPurchasePopup.transform.FindChild("Value3").GetComponent<Text>().text = (itemValue * 16).ToString() + "  coins";
		var buy1 = instantiatedPurchasePopup.transform.FindChild("Buy1").GetComponent<Button>();
		buy1.onClick.AddListener(() => { OnClick(buy1.name); });
		var buy2 = instantiatedPurchasePopup.transform.FindChild("Buy10").GetComponent<Button>();
		buy2.onClick.AddListener(() => { OnClick(buy2.name); });
		var buy3 = instantiatedPurchasePopup.transform.FindChild("Buy20").GetComponent<Button>();
		buy3.onClick.AddListener(() => { OnClick(buy3.name); });
		var close = instantiatedPurchasePopup.transform.FindChild("Close_popup").GetComponent<Button>();
		close.onClick.AddListener(() => { OnClick(close.name); });
	}

	void SetShopItemDetails()
	{
		// Fills preexisting row objects rather than creating them, so each list in the scene must
		// have at least as many children as its data rows.
		for(int j=0; j<storeItemsRect.childCount;j++ )
		{
			var category = storeItemsRect.GetChild(j); 
			if(category.name.Contains("BaitList"))
			{
				List<XMLDetails.BaitDetails> baits = XMLDetails.GetInstance().baits;
				// Data entry 0 is not shown for baits, reels, rods or hooks. Entry i goes to child
				// i-1; for example, 4 baits fill children 0 to 2 named "1_Bait" to "3_Bait".
				for(int i=1; i<baits.Count;i++)
				{
					var item = category.GetChild(i-1);
					string text = baits[i].textForMarket;
					item.name = i.ToString() + "_Bait";
					Sprite spr = Resources.Load<Sprite>("Textures/Baits/"+baits[i].name);
					item.FindChild("IconBG/Icon").GetComponent<Image>().sprite = spr;
					item.FindChild("Description").GetComponent<Text>().text = text;
					item.FindChild("Name").GetComponent<Text>().text = baits[i].displayName;
					item.FindChild("IconBG/Value").GetComponent<Text>().text = baits[i].coins.ToString();
				}
			}

			if(category.name.Contains("ReelList"))
			{
				List<XMLDetails.ReelDetails> reels = XMLDetails.GetInstance().reels;
				for(int i=1; i<reels.Count;i++)
				{
					var item = category.GetChild(i-1);
					string text = reels[i].textForMarket;
					// Reel rows get the "_Line" suffix, which OnClick and Update match on instead
					// of "Reel".
					item.name = i.ToString() + "_Line";
					item.FindChild("IconBG/Icon").GetComponent<Image>().sprite =  Resources.Load<Sprite>("Textures/Reels/"+reels[i].name);
					item.FindChild("Description").GetComponent<Text>().text = text;
					item.FindChild("Name").GetComponent<Text>().text = reels[i].displayName;
					item.FindChild("IconBG/Value").GetComponent<Text>().text = reels[i].coins.ToString();
				}
			}

			if(category.name.Contains("RodList"))
			{
				List<XMLDetails.RodsDetails> rods = XMLDetails.GetInstance().rods;
				for(int i=1; i<rods.Count;i++)
				{
					var item = category.GetChild(i-1);
					string text = rods[i].textForMarket;
					item.name = i.ToString() + "_Rod";
					item.FindChild("IconBG/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Rods/"+rods[i].name);
					item.FindChild("Description").GetComponent<Text>().text = text;
					item.FindChild("Name").GetComponent<Text>().text = rods[i].displayName;
					item.FindChild("IconBG/Value").GetComponent<Text>().text = rods[i].coins.ToString();
				}
			}

			if(category.name.Contains("HookList"))
			{
				List<XMLDetails.HookDetails> hooks = XMLDetails.GetInstance().hooks;
				for(int i=1; i<hooks.Count;i++)
				{
					var item = category.GetChild(i-1);
					string text = hooks[i].textForMarket;
					item.name = i.ToString() + "_Hook";
					// Each hook uses the J-hook sprite unless its name is exactly
					// "Circle_Hook_16".
					string hookBasename = "Size_3_J_Hook";
					if(hooks[i].name == "Circle_Hook_16")
						hookBasename = "Circle_Hook_16";
					
					item.FindChild("IconBG/Icon").GetComponent<Image>().sprite =  Resources.Load<Sprite>("Textures/Hooks/"+hookBasename);
					item.FindChild("Description").GetComponent<Text>().text = text;
					item.FindChild("Name").GetComponent<Text>().text = hooks[i].displayName;
					item.FindChild("IconBG/Value").GetComponent<Text>().text = hooks[i].coins.ToString();
				}
			}

			if(category.name.Contains("FoodList"))
			{
				List<XMLDetails.FoodDetails> food = XMLDetails.GetInstance().food;
				// Food starts at entry 0, so child i and name index i both equal the data index.
				for(int i=0; i<food.Count;i++)
				{
					var item = category.GetChild(i);
					string text = food[i].textForMarket;
					item.name = i.ToString() + "_Food";
					item.FindChild("IconBG/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Foods/"+food[i].name);
					item.FindChild("Description").GetComponent<Text>().text = text;
					item.FindChild("Name").GetComponent<Text>().text = food[i].displayName;
					item.FindChild("IconBG/Value").GetComponent<Text>().text = food[i].coins.ToString();
				}
			}

			 
		}
	}


	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			CloseScreenNPopup();
		}
		// The balance label is refreshed every frame, so coin changes from PurchaseItem or
		// elsewhere show up without an explicit update.
		coinsMesh.text = UserDetails.GetInstance().coins.ToString();
		switch (GameManager.clickedButton) {
		case "Store_Purchase_Yes": {
			// The shared value is cleared before anything else, so the purchase runs once and not
			// again on the next frame.
			GameManager.clickedButton = string.Empty;
			GameManager.GetInstance ().RemovePopup ();
			// "Rod" is checked before "Line" and "Food"; the index parsed from the name selects
			// the row in XMLDetails.rods.
			if (purchaseItemName.Contains ("Rod")) {
				string[] buttonND = purchaseItemName.Split ('_');
				int index = Convert.ToInt32 (buttonND [0]);
				int value = XMLDetails.GetInstance ().rods [index].coins;
				if (PurchaseItem (value)) {
					FlurryAndroid.logEvent (XMLDetails.GetInstance ().rods [index].displayName + "_Rod Purchased");
					UserDetails.GetInstance ().selectedRod = index;
					// Marks that the equipped rod changed, right after selectedRod is set to the
					// purchase.
					GlobalVariables.GetInstance ().isNeedTOChangeRod = true;
					UserDetails.GetInstance ().AddToPurchasedRods (index);
					UserDetails.GetInstance ().SaveLocalData ();
					QuestManager.GetInstance ().CheckQuestData (InventoryUI.Categories.ROD, UserDetails.GetInstance ().selectedRod);
				}
			} else if (purchaseItemName.Contains ("Line")) {
				string[] buttonND = purchaseItemName.Split ('_');
				int index = Convert.ToInt32 (buttonND [0]);
				int value = XMLDetails.GetInstance ().reels [index].coins;
				if (PurchaseItem (value)) {
					FlurryAndroid.logEvent (XMLDetails.GetInstance ().reels [index].displayName + "_Line Purchased");
					UserDetails.GetInstance ().selectedReel = index;
					UserDetails.GetInstance ().AddToPurchasedReels (index);
					UserDetails.GetInstance ().SaveLocalData ();
					QuestManager.GetInstance ().CheckQuestData (InventoryUI.Categories.REEL, UserDetails.GetInstance ().selectedReel);
				}
			}  else if (purchaseItemName.Contains ("Food")) {

				// A full-energy check stops food purchases before any coins are spent;
				// clickedButton is already cleared, so this popup replaces the confirm.
				if (UserDetails.GetInstance ().playerEnergy == UserDetails.GetInstance ().maxEnergy) {
					GameManager.GetInstance ().ShowPopup ("Your ENERGY is already FULL", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
					return;
				}

				string[] buttonND = purchaseItemName.Split ('_');
				int index = Convert.ToInt32 (buttonND [0]);
				int value = XMLDetails.GetInstance ().food [index].coins;
				int energyToAdd = XMLDetails.GetInstance ().food [index].energy;
				if (PurchaseItem (value)) {
					FlurryAndroid.logEvent (XMLDetails.GetInstance ().food [index].displayName + "_FoodItem Purchased");
					// Energy is added only after PurchaseItem has deducted the coins.
					UserDetails.GetInstance ().AddEnergy (energyToAdd);
					UserDetails.GetInstance ().SaveLocalData ();
				}
			}
		}
			break;
		}

	}

	/// <summary>
	/// itemVal is the total already scaled by quantity and is charged once; the item is then added
	/// itemCount times. Only BAIT and HOOK are handled, so any other selCategory does nothing.
	/// </summary>
	void ProcessPurchaseInput(int itemVal, int itemCount)
	{
		switch(selCategory)
		{
		case InventoryUI.Categories.BAIT:
		{
			if (PurchaseItem (itemVal)) {
				FlurryAndroid.logEvent (XMLDetails.GetInstance ().baits [itemId].displayName + "_Bait Purchased");
				UserDetails.GetInstance ().selectedBait = itemId;
				// The purchased bait becomes selected before LoadBait runs, then the units are
				// recorded and saved.
				GameManager.GetInstance ().LoadBait ();
				for (int i = 0; i < itemCount; i++) {
					UserDetails.GetInstance ().AddToPurchasedBaits (itemId);
				}
				UserDetails.GetInstance ().SaveLocalData ();
				QuestManager.GetInstance ().CheckQuestData (InventoryUI.Categories.BAIT, UserDetails.GetInstance ().selectedBait);
			}
		}
			break;
		case InventoryUI.Categories.HOOK:
		{
			if (PurchaseItem (itemVal)) {
				FlurryAndroid.logEvent (XMLDetails.GetInstance ().hooks [itemId].displayName + "_Hook Purchased");
				UserDetails.GetInstance ().selectedHook = itemId;
				for (int i = 0; i < itemCount; i++) {
					UserDetails.GetInstance ().AddToPurchasedHooks (itemId);
				}
				UserDetails.GetInstance ().SaveLocalData ();
				QuestManager.GetInstance ().CheckQuestData (InventoryUI.Categories.HOOK, UserDetails.GetInstance ().selectedHook);
			}
		}
			break;
		}
	}


	public void SetCategory(InventoryUI.Categories index)
	{
		this.selCategory = index;
		// The outgoing list is remembered so it can be hidden after the new one is chosen. If the
		// same category is picked again, both point to the same list: it is hidden and then shown
		// again.
		prevCatergory = activeCatergory;

		switch (index)
		{
			case InventoryUI.Categories.BAIT: 
			{
			if(currentScreen == StoreScreen.SHOP)
			{
				this.activeCatergory = storeItemsRect.FindChild("BaitList");
			}
			else  //current screen is inventory
			{
				this.activeCatergory = inventoryItemsRect.FindChild("BaitList");
				// Inventory lists are rebuilt by InventoryUI each time their category is opened,
				// while shop lists were filled once in Awake.
				inventoryItemsRect.GetComponent<InventoryUI>().CreateItemNFillDetails(InventoryUI.Categories.BAIT);
			}
			
			break;
			}
			case InventoryUI.Categories.REEL:
			{
			if(currentScreen == StoreScreen.SHOP)
			{
				this.activeCatergory = storeItemsRect.FindChild("ReelList");
			}
			else
			{
				this.activeCatergory = inventoryItemsRect.FindChild("ReelList");
				inventoryItemsRect.GetComponent<InventoryUI>().CreateItemNFillDetails(InventoryUI.Categories.REEL);
			}
			
			break;
			}
			case InventoryUI.Categories.ROD:
			{
			if(currentScreen == StoreScreen.SHOP)
			{
				this.activeCatergory = storeItemsRect.FindChild("RodList");
			}
			else
			{
				this.activeCatergory = inventoryItemsRect.FindChild("RodList");
				inventoryItemsRect.GetComponent<InventoryUI>().CreateItemNFillDetails(InventoryUI.Categories.ROD);
			}
			
			break;
			}
			case InventoryUI.Categories.HOOK:
			{
			if(currentScreen == StoreScreen.SHOP)
			{
				this.activeCatergory = storeItemsRect.FindChild("HookList");
			}
			else
			{
				this.activeCatergory = inventoryItemsRect.FindChild("HookList");
				inventoryItemsRect.GetComponent<InventoryUI>().CreateItemNFillDetails(InventoryUI.Categories.HOOK);
			}
			
			break;
			}
			case InventoryUI.Categories.FOOD:
			{
			// Outside the shop, FOOD leaves activeCatergory unchanged, so the previous list's
			// content is used below.
			if(currentScreen == StoreScreen.SHOP)
			{
				this.activeCatergory = storeItemsRect.FindChild("FoodList");
			}
			break;
			}
			
			case InventoryUI.Categories.FISHES:
			{
			if(currentScreen == StoreScreen.SHOP)
			{
				this.activeCatergory = inventoryItemsRect.FindChild("FishList");
			}
			else
			{
				this.activeCatergory = inventoryItemsRect.FindChild("FishList");
				inventoryItemsRect.GetComponent<InventoryUI>().CreateItemNFillDetails(InventoryUI.Categories.FISHES);
			}
			
			break;
			}
			
		}

		// The ScrollRect of whichever panel is showing is pointed at the chosen list, so scrolling
		// moves that list.
		if(currentScreen == StoreScreen.SHOP)
		{
			storeItemsRect.GetComponent<ScrollRect>().content = this.activeCatergory.GetComponent<RectTransform>();
		}
		else
		{
			inventoryItemsRect.GetComponent<ScrollRect>().content = this.activeCatergory.GetComponent<RectTransform>();

		}

		if(prevCatergory != null)
		{
			prevCatergory.gameObject.SetActive(false);
		}
		if(activeCatergory != null)
		{
			activeCatergory.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Succeeds when coins are at least the price; for example, 100 coins and a price of 45 leave
	/// 55, and an equal balance also passes. The success or failure popup is shown from here, so
	/// callers show none of their own.
	/// </summary>
	bool PurchaseItem(int value)
	{
		if(UserDetails.GetInstance().coins >= value)
		{
			UserDetails.GetInstance().AddCoins(-value);
			GameManager.GetInstance().ShowPopup("PURCHASE SUCCESS", true, true, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
			StartCoroutine(PlayCoinParticle());
			return true;
		}
		GameManager.GetInstance().ShowPopup("YOU DONT HAVE \n ENOUGH COINS", true, true, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
		return false;
	}


	IEnumerator PlayCoinParticle()
	{
		// Flashes the particles next to the coin label for half a second after each successful
		// purchase.
		coinsMesh.transform.parent.FindChild("HudParticles").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		coinsMesh.transform.parent.FindChild("HudParticles").gameObject.SetActive(false);
	}

	/// <summary>
	/// Closes one layer per call: the quantity popup first, then any GameManager popup, and only
	/// then the screen itself. This lets Escape and CloseBtn back out step by step.
	/// </summary>
	void CloseScreenNPopup()
	{
		if(instantiatedPurchasePopup != null)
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

}
