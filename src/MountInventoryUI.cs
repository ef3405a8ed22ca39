/*
 * Lets the player choose which owned baits, rods and caught fish are mounted, within per-category
 * limits taken from the property data of the player's most recent shack. On enable, the saved
 * comma-separated mounted lists are parsed into three in-memory lists, and the current tab's rows
 * are built. Each row's Mount button toggles its item in the matching list, and the label text
 * doubles as the mount state. Closing writes the lists back as comma-joined strings and saves.
 * Disabling destroys every built row so the next enable rebuilds them from fresh data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Xml;

public class MountInventoryUI : MonoBehaviour {
	
	public GameObject mountItemPrefab;
	private List<string> mountedFishes; 
	private List<string> mountedBaits;
	private List<string> mountedRods;
	/// <summary>
	/// Neither this field nor mountedCount is read here; the limits actually enforced live in
	/// GlobalVariables.
	/// </summary>
	private int maxCapacity;                    //max baits or rods can be mounted
	private int mountedCount;                   //no of mounted items
	private Transform baitList;
	private Transform fishList;
	private Transform rodList;
	private Transform mountedList;
	/// <summary>
	/// The list currently shown and assigned as the scroll rect's content; it stays null until
	/// CreateItemNFillDetails first runs.
	/// </summary>
	private Transform activeCatergory;
	private ScrollRect scrollRect;
	private InventoryUI.Categories currentTab;
	private Text mountCapacityText;

	private void Awake(){

		scrollRect = transform.FindChild("MountItemsScrollRect").GetComponent<ScrollRect>();

		mountedFishes=new List<string>();
		mountedBaits=new List<string>();
		mountedRods=new List<string>();

		mountCapacityText= transform.FindChild ("MarketItems/SubTabs/SelectedItems/BG/Capacity").GetComponent<Text>();

		Toggle[] toggles =transform.GetComponentsInChildren<Toggle>(true);
		// Each listener captures its own copy of the toggle so the name passed to OnToggle matches
		// the toggle that fired.
		foreach (Toggle toggle in toggles) {
			Toggle currentToggle=toggle;
			toggle.onValueChanged.AddListener ((bool value)=>{
				OnToggle(value,currentToggle.name);
			});
		}

		List<XmlNode> propertyList = new List<XmlNode >();
		XmlDocument xmlDoc_;
		xmlDoc_=new XmlDocument();
		xmlDoc_.LoadXml(XMLDetails.GetInstance().propertyDataFromServer);
		XmlNodeList nOde=xmlDoc_.SelectNodes("Properties/Property");
		// Only nodes whose Name contains "Shack" are kept, in document order, so index n-1 is the
		// n-th shack listed.
		foreach (XmlNode node in nOde){
			if(node.Attributes.GetNamedItem("Name").Value.Contains("Shack"))
				propertyList.Add(node);
		}
		// The last bought home scape number is used as a 1-based position among the shack nodes:
		// with a value of 2, the limits come from the second shack's MountLure, MountFish and
		// MountRod attributes.
		GlobalVariables.GetInstance ().maxBaitsCount=int.Parse(propertyList[UserDetails.GetInstance().lastBoughtHomeScapeNo-1].Attributes.GetNamedItem("MountLure").Value);
		GlobalVariables.GetInstance ().maxMountFishCount=int.Parse(propertyList[UserDetails.GetInstance().lastBoughtHomeScapeNo-1].Attributes.GetNamedItem("MountFish").Value);
		GlobalVariables.GetInstance().maxRodsCount=int.Parse(propertyList[UserDetails.GetInstance().lastBoughtHomeScapeNo-1].Attributes.GetNamedItem("MountRod").Value);

		baitList = transform.FindChild ("MountItemsScrollRect/BaitList");
		fishList = transform.FindChild ("MountItemsScrollRect/FishList");
		mountedList = transform.FindChild ("MountItemsScrollRect/MountedList");
		rodList=transform.FindChild("MountItemsScrollRect/RodList");
		Button close= transform.FindChild ("CloseBtn").GetComponent<Button> ();
		close.onClick.AddListener (()=>{
			OnClick(close);
		});
		
		currentTab = InventoryUI.Categories.BAIT;
	}
	private void OnToggle(bool value,string name){
		// A toggle group also fires for the toggle being switched off, so only the newly selected
		// one rebuilds the view.
		if(!value)
			return;
		SoundHandler._instance.PlayButtonSfx ();
		switch (name) {
		case "Fish":
			CreateItemNFillDetails (InventoryUI.Categories.FISHES);
			break;
		// Nothing is built for "Mounted", so the lines below re-enable whichever list was active
		// before.
		case "Mounted":
			break;
		case "Bait":
			CreateItemNFillDetails (InventoryUI.Categories.BAIT);
			break;
		case "Rod":
			CreateItemNFillDetails (InventoryUI.Categories.ROD);
			break;
		}
		activeCatergory.gameObject.SetActive (true);
		scrollRect.content=activeCatergory.GetComponent<RectTransform>();

	}

	void OnEnable(){
		mountedFishes.Clear ();
		// Trimming the trailing comma and then skipping empty pieces turns "3,7," into ["3","7"],
		// and turns an empty string into an empty list rather than [""].
		string[] fishes = UserDetails.GetInstance().mountedFishes.TrimEnd(new char[]{','}).Split(new char[]{','});
		for (int i=0; i<fishes.Length; i++) {
			if (fishes [i] != string.Empty)
				mountedFishes.Add (fishes [i]);
		}

		mountedRods.Clear ();
		string[] rods = UserDetails.GetInstance().mountedRods.TrimEnd(new char[]{','}).Split(new char[]{','});
		for (int i=0; i<rods.Length; i++) {
			if (rods [i] != string.Empty)
				mountedRods.Add (rods [i]);
		}
		
		mountedBaits.Clear ();
		string[] baits = UserDetails.GetInstance().mountedBaits.TrimEnd(new char[]{','}).Split(new char[]{','});
		for (int i=0; i<baits.Length; i++) {
			if (baits [i] != string.Empty)
				mountedBaits.Add (baits [i]);
		}
		
		// Awake has already run, so currentTab is BAIT on the first enable and otherwise the tab
		// last shown.
		CreateItemNFillDetails (currentTab);
		activeCatergory.gameObject.SetActive (true);
		scrollRect.content=activeCatergory.GetComponent<RectTransform>();

	}

	private void OnClick(Button button){
		SoundHandler._instance.PlayButtonSfx ();
		// Row buttons are renamed "<itemName>,Mount" when built, so the part before the comma is
		// the key stored in the mounted lists.
		if (button.name.Contains ("Mount")) {
			string[] nameArray = button.name.Split (',');
			string name = nameArray [0];
			switch (currentTab) {
			
			case InventoryUI.Categories.BAIT:
				Text buttonTxt = button.transform.GetChild (0).GetComponent<Text> ();
				// The label's text is the only record of whether this row is mounted; "UNMOUNT"
				// means it is in the list.
				if (buttonTxt.text == "MOUNT") {
					// A saved list that already exceeds a lowered shack limit blocks further mounts
					// too.
					if(mountedBaits.Count>=GlobalVariables.GetInstance().maxBaitsCount){
						GameManager.GetInstance().ShowPopup("Reached max capacity to mount",true,false,false,"OK","Popup_ok","OK","Popup_ok",-1,false);
						return;
					}
					buttonTxt.text = "UNMOUNT";
					mountedBaits.Add (name);
				}
				else {
					// IndexOf finds the first matching entry, so one unmount removes one
					// occurrence; a label without a matching entry is left unchanged.
					int bait=mountedBaits.IndexOf(name);
					if(bait>=0){
						mountedBaits.RemoveAt(bait);
						buttonTxt.text="MOUNT";
					}
				}
				// For example, three mounted baits against a limit of five shows "3/5".
				mountCapacityText.text=mountedBaits.Count.ToString()+"/"+GlobalVariables.GetInstance().maxBaitsCount.ToString(); 
				break;
			case InventoryUI.Categories.ROD:
				Text rodButtonTxt=button.transform.GetChild(0).GetComponent<Text>();
				if(rodButtonTxt.text=="MOUNT"){
					if(mountedRods.Count>=GlobalVariables.GetInstance().maxRodsCount){
						GameManager.GetInstance().ShowPopup("Reached max capacity to mount",true,false,false,"OK","Popup_ok","OK","Popup_ok",-1,false);
						return;
					}
					rodButtonTxt.text="UNMOUNT";
					mountedRods.Add(name);
				}
				else{
					int rod=mountedRods.IndexOf(name);
					if(rod>=0){
						mountedRods.RemoveAt(rod);
						rodButtonTxt.text="MOUNT";
					}
				}
				mountCapacityText.text=mountedRods.Count.ToString()+"/"+GlobalVariables.GetInstance().maxRodsCount.ToString(); 
				break;
			case InventoryUI.Categories.FISHES:
			     Text fishButtonTxt=button.transform.GetChild(0).GetComponent<Text>();
			     if(fishButtonTxt.text=="MOUNT"){
					 // The limit check happens before the label flips, so a refused mount leaves
					 // both the list and the label untouched.
					 if(mountedFishes.Count>=GlobalVariables.GetInstance().maxMountFishCount){
						 GameManager.GetInstance().ShowPopup("Reached max capacity to mount",true,false,false,"OK","Popup_ok","OK","Popup_ok",-1,false);
						 return;
					 }
			         fishButtonTxt.text="UNMOUNT";
			         mountedFishes.Add (name);
			     }
			     else{
			         int fish=mountedFishes.IndexOf(name);
			         if(fish>=0){
			             fishButtonTxt.text="MOUNT";
			             mountedFishes.RemoveAt(fish);
			         }
			     }
				mountCapacityText.text=mountedFishes.Count.ToString()+"/"+GlobalVariables.GetInstance().maxMountFishCount.ToString(); 
			     break;
			}
		} else if (button.name == "CloseBtn") {
			CloseScreen ();
		}
	}
	
	/// <summary>
	/// Sets the current tab, hides the previous list and refreshes the capacity text before
	/// anything else. Rows are built only when the category's list is empty, which is true once
	/// after each enable because OnDisable destroys them. Returning early on a populated list keeps
	/// switching tabs from duplicating rows.
	/// </summary>
	void CreateItemNFillDetails(InventoryUI.Categories category){
		currentTab=category;
		if (activeCatergory != null)
			activeCatergory.gameObject.SetActive (false);
		switch (category) {
		case InventoryUI.Categories.BAIT:
			mountCapacityText.text=mountedBaits.Count.ToString()+"/"+GlobalVariables.GetInstance().maxBaitsCount.ToString();
			activeCatergory=baitList;
			if (baitList.childCount > 0)
				return;
			if (UserDetails.GetInstance().purchasedBaits.Length > 0) {
				string[] allPurchasedBaits;
				allPurchasedBaits = UserDetails.GetInstance().purchasedBaits.TrimEnd (new char[]{','}).Split (',');
				List<int> allInstancesOfSingleBait=new List<int>();
				List<string>baits=new List<string>(allPurchasedBaits);
				// Later duplicates are removed in place, and j is stepped back so the element
				// shifted into slot j is still compared. Purchases "4,2,4" leave ["4","2"] with
				// counts [2,1].
				for (int i=0; i<baits.Count; i++) {
					int count=1;
					for (int j=i+1; j<baits.Count; j++) {
						if(baits[i]==baits[j] && i!=j) {
							count++;
							baits.RemoveAt(j);
							j--;
						}
					}
					allInstancesOfSingleBait.Add(count);
				}
				// The saved mounted-bait string is emptied here; CloseScreen rebuilds it from
				// mountedBaits, which holds the state while the screen is open.
				UserDetails.GetInstance().mountedBaits =string.Empty;
				for (int i=0; i<baits.Count; i++) {
					// Purchased entries are indices into the bait table, and Convert.ToInt32
					// throws FormatException on a non-numeric entry.
					int baitNo = System.Convert.ToInt32( baits [i]);
					string description = XMLDetails.GetInstance ().baits [baitNo].textForMarket;
					GameObject listItem = Instantiate (mountItemPrefab) as GameObject;
					listItem.transform.FindChild ("IconBG/Icon").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Textures/Baits/" + XMLDetails.GetInstance ().baits [baitNo].name);
					string displayName=XMLDetails.GetInstance ().baits [baitNo].displayName;
					listItem.transform.FindChild ("Name").GetComponent<Text> ().text = displayName;
					listItem.name=i.ToString();
					Button mount=listItem.transform.FindChild("MountButton").GetComponent<Button>();
					mount.name=XMLDetails.GetInstance ().baits [baitNo].name+",Mount";
					mount.onClick.AddListener(()=>{OnClick(mount);});
					// Rows for items already in the mounted list start with the "UNMOUNT" label,
					// which keeps OnClick's label-based state consistent.
					int alreadyMounted=mountedBaits.IndexOf(XMLDetails.GetInstance().baits[baitNo].name);
					if(alreadyMounted>=0){
						mount.transform.GetChild(0).GetComponent<Text>().text="UNMOUNT";
					}
					listItem.transform.SetParent (baitList, false);
					
				}
				Vector2 Size = baitList.GetComponent<RectTransform> ( ).sizeDelta;
				// Each row is treated as 109 units tall, so six rows give a content height of 654.
				baitList.GetComponent<RectTransform> ( ).sizeDelta = new Vector2 ( Size.x, baitList.childCount * 109);
			}
			break;
		case InventoryUI.Categories.ROD:
			mountCapacityText.text=mountedRods.Count.ToString()+"/"+GlobalVariables.GetInstance().maxRodsCount.ToString();
			activeCatergory=rodList;
			if (rodList.childCount > 0)
				return;
			if (UserDetails.GetInstance().purchasedRods.Length > 0) {
				string[] allPurchasedRods;
				allPurchasedRods = UserDetails.GetInstance().purchasedRods.TrimEnd (new char[]{','}).Split (',');
				List<int> allInstancesOfSingleBait=new List<int>();
				List<string>items=new List<string>(allPurchasedRods);
				for (int i=0; i<items.Count; i++) {
					int count=1;
					for (int j=i+1; j<items.Count; j++) {
						if(items[i]==items[j] && i!=j) {
							count++;
							items.RemoveAt(j);
							j--;
						}
					}
					allInstancesOfSingleBait.Add(count);
				}
				UserDetails.GetInstance().mountedRods=string.Empty;
				for (int i=0; i<items.Count; i++) {
					int itemNo = System.Convert.ToInt32( items [i]);
					// A null rod entry produces no row, but i still advances, so row names can
					// skip numbers.
					if(XMLDetails.GetInstance ().rods [itemNo]==null)
						continue;
					string description = XMLDetails.GetInstance ().rods [itemNo].textForMarket;
					GameObject listItem = Instantiate (mountItemPrefab) as GameObject;
					listItem.transform.FindChild("IconBG/Icon").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Textures/Rods/" + XMLDetails.GetInstance ().rods [itemNo].name);
					listItem.transform.FindChild("Name").GetComponent<Text> ().text = XMLDetails.GetInstance ().rods [itemNo].displayName;
					Button mount=listItem.transform.FindChild("MountButton").GetComponent<Button>();
					mount.name=XMLDetails.GetInstance ().rods [itemNo].name+",Mount";
					mount.onClick.AddListener(()=>{OnClick(mount);});
					listItem.name=i.ToString();
					int alreadyMounted=mountedRods.IndexOf(XMLDetails.GetInstance().rods[itemNo].name);
					if(alreadyMounted>=0){
						mount.transform.GetChild(0).GetComponent<Text>().text="UNMOUNT";
					}
					listItem.transform.SetParent (rodList, false);
				}
				Vector2 Size = rodList.GetComponent<RectTransform> ( ).sizeDelta;
				rodList.GetComponent<RectTransform> ( ).sizeDelta = new Vector2 ( Size.x, rodList.childCount * 109);
			}

			break;
		case InventoryUI.Categories.FISHES:
			mountCapacityText.text=mountedFishes.Count.ToString()+"/"+GlobalVariables.GetInstance().maxMountFishCount.ToString();
			activeCatergory=fishList;
			if (fishList.childCount > 0)
				return;
			if (UserDetails.GetInstance().inventoryCaughtFishes.Length > 0) {
				// Caught-fish entries are not merged, so a species caught twice gives two rows
				// whose buttons share a name and one mounted-list entry.
				string[] fishes= UserDetails.GetInstance().inventoryCaughtFishes.Split (',');
				for (int i = 0; i < fishes.Length; i++) {
					if (fishes[i]==string.Empty)
						continue;
					// Each entry is '#'-separated, with the fish table index in the first field.
					string[] details=fishes[i].Split('#');

					int fishNo = System.Convert.ToInt32(details[0]);
					GameObject listItem = Instantiate(mountItemPrefab) as GameObject;
					listItem.transform.FindChild ("IconBG/Icon").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Textures/Fishes/" + XMLDetails.GetInstance().fishes[fishNo].name);
					string displayName=XMLDetails.GetInstance ().fishes [fishNo].displayName;
					listItem.transform.FindChild ("Name").GetComponent<Text> ().text =displayName;
					// The weight shown is the species' maxWeightCaught passed through Truncate
					// with 2, not a weight stored in the entry itself.
					listItem.transform.FindChild ("Weight").GetComponent<Text> ().text =UserDetails.GetInstance().Truncate(XMLDetails.GetInstance().fishes[fishNo].maxWeightCaught,2).ToString(); 
					listItem.transform.SetParent (fishList, false);
					Button mount=listItem.transform.FindChild("MountButton").GetComponent<Button>();
					mount.name=XMLDetails.GetInstance().fishes[fishNo].name+",Mount";
					mount.onClick.AddListener(()=>{OnClick(mount);});
					int alreadyMounted=mountedFishes.IndexOf(XMLDetails.GetInstance().fishes[fishNo].name);
					if(alreadyMounted>=0){
						mount.transform.GetChild(0).GetComponent<Text>().text="UNMOUNT";
					}
				}
				Vector2 Size = fishList.GetComponent<RectTransform> ( ).sizeDelta;
				fishList.GetComponent<RectTransform> ( ).sizeDelta = new Vector2 ( Size.x, fishList.childCount * 109);
			}
			break;
		}
	}
	/// <summary>
	/// The lists are kept by OnDisable only in the sense that rows are destroyed here; the
	/// in-memory mounted lists are reloaded from UserDetails in OnEnable.
	/// </summary>
	void OnDisable() {
		DestroyChilds (baitList.gameObject);
		DestroyChilds (fishList.gameObject);
		DestroyChilds (rodList.gameObject);
	}
	
	void Start ()
	{	
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
			CloseScreen ();
	}

	/// <summary>
	/// Each list is joined with commas and the trailing comma trimmed, so ["a","b"] becomes "a,b".
	/// All three strings are written before SaveLocalData, so the save includes this screen's
	/// changes.
	/// </summary>
	private void CloseScreen ()
	{
		UserDetails.GetInstance().mountedFishes =string.Empty;
		for (int i=0; i<mountedFishes.Count; i++) {
			UserDetails.GetInstance().mountedFishes+=mountedFishes[i]+",";
		}
		UserDetails.GetInstance().mountedFishes = UserDetails.GetInstance().mountedFishes.TrimEnd (new char[]{','});
		UserDetails.GetInstance().mountedBaits=string.Empty;
		for (int i=0; i<mountedBaits.Count; i++) {
			UserDetails.GetInstance().mountedBaits+=mountedBaits[i]+",";
		}
		UserDetails.GetInstance().mountedBaits = UserDetails.GetInstance().mountedBaits.TrimEnd (new char[]{','});
		UserDetails.GetInstance().mountedRods=string.Empty;
		for (int i=0; i<mountedRods.Count; i++) {
			UserDetails.GetInstance().mountedRods+=mountedRods[i]+",";
		}
		UserDetails.GetInstance().mountedRods = UserDetails.GetInstance().mountedRods.TrimEnd (new char[]{','});

		ScreenManager.GetInstance ().CloseCurrentScreen ();
		UserDetails.GetInstance().SaveLocalData();
	}
		
	private void DestroyChilds (GameObject obj)
	{
		foreach (Transform child in obj.transform)
			Destroy (child.gameObject);
	}
}
