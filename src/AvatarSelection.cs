/*
 * Drives a customization screen with three tabs: picking a male or female avatar, and viewing and
 * upgrading the owned hut and aquarium. Awake routes every Toggle and Button under this object to
 * OnToggle and OnClick by the control's name. The tabs switch panels and set currentScreen, which
 * then decides what the upgrade, buy and arrow buttons act on. Hut and aquarium data come from the
 * XML node lists in UserDetails, indexed with 1-based lastBought counters: counter minus one is
 * the owned item, and the counter itself is the next one. Purchases go through a confirm popup
 * whose answer Update reads back from GameManager.clickedButton, and CloseScreen backs out one
 * layer at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarSelection : MonoBehaviour {

	/// <summary>
	/// One value per tab; OnToggle sets it, and OnClick, Update and ChangeText branch on it.
	/// </summary>
	public enum CustomizationScreen
	{
		AVATAR,
		HUT,
		AQUARIUM
	}

	/// <summary>
	/// Picks the node list the upgrade and purchase code uses: HUT uses hutsNodes and AQUARIUM uses
	/// aquariumsNodes, while AVATAR gates the Previous and Next buttons.
	/// </summary>
	private CustomizationScreen currentScreen;
	private Transform charSelectionScreen;
	private Transform upgradePanel;

	private Transform hutSelection;
	private Transform shackSelection;
	private Transform hutNAquarium;

	private Text hutName;
	private Transform hutSelectBtn;
	private Transform hutBuyBtn;


	/// <summary>
	/// Public, but Awake overwrites both with children found by path, so values set in the
	/// Inspector are replaced.
	/// </summary>
	public Transform male_avatarsInsideCamera;
	public Transform female_avatarsInsideCamera;
	private Transform leftArrow;
	private Transform rightArrow;
	/// <summary>
	/// These pick which container the arrows, Previous/Next and Select act on; both are cleared on
	/// the hut and aquarium tabs, so Update stops touching the arrows there.
	/// </summary>
	bool isMaleSelected;
	bool isFemaleSelected;
	/// <summary>
	/// Child index of the avatar shown in the male container; fem_avatarNum plays the same role for
	/// the female one.
	/// </summary>
	int avatarNum;
	int fem_avatarNum;
	/// <summary>
	/// Horizontal spacing between the first two male avatars, set in Start.
	/// </summary>
	float offsetX;

	/// <summary>
	/// Indexed like the node lists, where element n-1 is item n: the owned item sits at
	/// lastBought-1 and the upgrade preview at lastBought.
	/// </summary>
	public System.Collections.Generic.List<Sprite> aquariumImages;
	public System.Collections.Generic.List<Sprite> hutImages;

	/// <summary>
	/// Set by PurchaseItem on a successful buy and cleared in OnEnable; while it is true,
	/// CloseScreen closes the whole screen instead of one layer.
	/// </summary>
	private bool isPurchaseSucces=false;
	/// <summary>
	/// Set by SetCurrentScreen and read by the next OnEnable to choose which tab opens.
	/// </summary>
	private bool forceDisplayCurrentScreen=false;
	
	// Use this for initialization
	void Awake() 
	{
		// Lookups use fixed child names and paths, so the hierarchy must keep these names for the
		// later calls to find them.
		charSelectionScreen = transform.FindChild("CharacterSelection");
		hutNAquarium = transform.FindChild("HutNAquarium");
		hutSelection= hutNAquarium.FindChild("Huts");
		shackSelection = hutNAquarium.FindChild("Shack");
		upgradePanel = hutNAquarium.FindChild("UpgradePanel");
		
		male_avatarsInsideCamera = transform.FindChild("CharacterSelection/MaleCharacters");
		female_avatarsInsideCamera = transform.FindChild("CharacterSelection/FemaleCharacters");
		leftArrow = charSelectionScreen.FindChild("PreviousButton");
		rightArrow = charSelectionScreen.FindChild("NextButton");
		hutSelectBtn = transform.FindChild("HutSelection/SelectHutButton");
		hutBuyBtn = transform.FindChild("HutSelection/BuyButton");
		
		
		isMaleSelected=false;
		isFemaleSelected=false;

		// Passing true includes inactive children, so controls on hidden panels are wired too.
		// Each listener forwards the control's GameObject name, which is the key the switch
		// statements in OnToggle and OnClick match.
		foreach (Toggle currentToggle in transform.GetComponentsInChildren<Toggle>(true))
		{			
			// Copying into a local gives each lambda its own captured variable, so each listener
			// reports its own toggle's name.
			Toggle toggle = currentToggle;
			toggle.onValueChanged.AddListener((bool value) => OnToggle(value,toggle.name));
		}

		foreach (Button clickedButton in transform.GetComponentsInChildren<Button>(true))
		{
			// Same per-iteration copy, so each button reports its own name.
			Button button = clickedButton;
			button.onClick.AddListener(() => OnClick(button.name));
		}
	}

	void Start()
	{	
		// Needs at least two male avatar children; for example, children at x 0 and x 3 give an
		// offsetX of 3.
		offsetX=male_avatarsInsideCamera.GetChild(1).position.x-male_avatarsInsideCamera.GetChild(0).position.x;
		// The screen opens on the male list.
		SetMaleAvatarsActive();
	}

	void OnEnable()
	{
		// Each time the screen is enabled, no purchase has been made yet.
		isPurchaseSucces=false;
		if(forceDisplayCurrentScreen)
		{
			forceDisplayCurrentScreen=false;
			// With the flag set, only the HUT screen is switched here; any other value leaves
			// whichever tab was already on.
			if(currentScreen==CustomizationScreen.HUT)
			{
				// Toggle raises onValueChanged only when isOn changes, so switching off and then
				// on forces a change. OnToggle ignores the off call and rebuilds the hut tab on
				// the on call.
				transform.FindChild("CharNHutTabs/TabsLayout/HutTab").GetComponent<Toggle>().isOn=false;
				transform.FindChild("CharNHutTabs/TabsLayout/HutTab").GetComponent<Toggle>().isOn=true;
			}
		}
		else
		{
			// Without a forced screen, the aquarium tab is opened, using the same off-then-on
			// step.
			transform.FindChild("CharNHutTabs/TabsLayout/ShackTab").GetComponent<Toggle>().isOn=false;
			transform.FindChild("CharNHutTabs/TabsLayout/ShackTab").GetComponent<Toggle>().isOn=true;
		}
	}

	/// <summary>
	/// Only stores the values; they take effect in the next OnEnable, so call this before the
	/// object is enabled.
	/// </summary>
	public void SetCurrentScreen(CustomizationScreen screen,bool forceDisplay=false)
	{
		forceDisplayCurrentScreen=forceDisplay;
		currentScreen=screen;

	}
	
	void OnToggle(bool value,string name)
	{
		// Switch-off events are ignored, so only the toggle turned on rebuilds its tab and plays
		// the sound.
		if(!value)
			return;
		
		SoundHandler._instance.PlayButtonSfx();
		
		switch(name)
		{
		case "CharacterTab":
			currentScreen=CustomizationScreen.AVATAR;
			charSelectionScreen.gameObject.SetActive(true);
			hutNAquarium.gameObject.SetActive(false);
			SetMaleAvatarsActive();
			break;
		case "HutTab":
			currentScreen=CustomizationScreen.HUT;
			charSelectionScreen.gameObject.SetActive(false);
			shackSelection.gameObject.SetActive(false);
			hutNAquarium.gameObject.SetActive(true);	
			hutSelection.gameObject.SetActive(true);	
			
			// lastBoughtHomeScapeNo counts from 1, so with 2 huts owned the image at index 1 is
			// shown.
			hutNAquarium.FindChild("Hut").GetComponent<Image>().sprite=hutImages[UserDetails.GetInstance().lastBoughtHomeScapeNo-1];
			// ChangeText branches on currentScreen, so it must come after the assignment above.
			ChangeText(UserDetails.GetInstance().lastBoughtHomeScapeNo);
			// Clearing both flags stops Update from managing the avatar arrows while the avatar
			// panel is hidden.
			isMaleSelected=false;
			isFemaleSelected=false;
			break;
		case "ShackTab":
			currentScreen=CustomizationScreen.AQUARIUM;
			charSelectionScreen.gameObject.SetActive(false);
			shackSelection.gameObject.SetActive(true);
			hutNAquarium.gameObject.SetActive(true);
			hutSelection.gameObject.SetActive(false);
			
			// Same 1-based lookup as the hut tab, using the aquarium counter.
			hutNAquarium.FindChild("Hut").GetComponent<Image>().sprite=aquariumImages[UserDetails.GetInstance().lastBoughtAquariumNo-1];
			
			ChangeText(UserDetails.GetInstance().lastBoughtAquariumNo);
			isMaleSelected=false;
			isFemaleSelected=false;
			break;
		default:
			break;
			
		}
	}
	
	void Update()
	{
		// Escape backs out one layer through CloseScreen, or closes the whole screen after a
		// purchase.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			CloseScreen();
		}
		// GameManager.clickedButton is matched against the action ids this class passes to
		// ShowPopup; each handled case clears it so its action runs once rather than every frame.
		switch( GameManager.clickedButton) 
		{
			// Reached when the success popup from PurchaseItem is confirmed; isPurchaseSucces is
			// then true, so CloseScreen closes the whole screen.
			case "Upgrade_ok" :
				GameManager.clickedButton=string.Empty;
				GameManager.GetInstance().RemovePopup();
				upgradePanel.gameObject.SetActive(false);
				CloseScreen();
				break;
			case "yesSure":
				GameManager.clickedButton=string.Empty;
				if(currentScreen==CustomizationScreen.HUT)
				{
					GameManager.GetInstance().RemovePopup();
					// The price comes from node lastBoughtHomeScapeNo, which is the next hut: with
					// 2 huts owned, node 2 is the third hut. PurchaseItem charges the coins and
					// shows the result popup.
					if(PurchaseItem(int.Parse(UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo].Attributes.GetNamedItem("CostsCoins").Value)))
					{
						// After the increment to 3, node 3-1 is the hut just paid for, so the
						// reputation and xp below come from the same node as the price.
						UserDetails.GetInstance().lastBoughtHomeScapeNo++;
						UserDetails.GetInstance().currentHomeScapeNo=UserDetails.GetInstance().lastBoughtHomeScapeNo;
						// Names the chosen hut as Hut_ plus its 1-based number and raises
						// isNeedTOChangeHut.
						GlobalVariables.GetInstance().selected_hutName="Hut_"+UserDetails.GetInstance().lastBoughtHomeScapeNo.ToString();
						GlobalVariables.GetInstance().isNeedTOChangeHut=true;
						UserDetails.GetInstance().reputation+=int.Parse(UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo-1].Attributes.GetNamedItem("Reputation").Value);
						UserDetails.GetInstance().xp+=int.Parse(UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo-1].Attributes.GetNamedItem("Xp").Value);
						ChangeText(UserDetails.GetInstance().lastBoughtHomeScapeNo);
						FlurryAndroid.logEvent("HomeScape_Upgraded");
					}
				}
				else if(currentScreen==CustomizationScreen.AQUARIUM)
				{
					GameManager.GetInstance().RemovePopup();
					// Mirrors the hut branch with aquariumsNodes and lastBoughtAquariumNo,
					// recording the new aquarium as currentShackNo and as Shack_ plus its number.
					if(PurchaseItem(int.Parse(UserDetails.GetInstance().aquariumsNodes[UserDetails.GetInstance().lastBoughtAquariumNo].Attributes.GetNamedItem("CostsCoins").Value)))
					{
						UserDetails.GetInstance().lastBoughtAquariumNo++;
						UserDetails.GetInstance().currentShackNo=UserDetails.GetInstance().lastBoughtAquariumNo;
						GlobalVariables.GetInstance().selected_shackName="Shack_"+UserDetails.GetInstance().lastBoughtAquariumNo.ToString();
						GlobalVariables.GetInstance().isNeedTOChangeHut=true;
						UserDetails.GetInstance().reputation+=int.Parse(UserDetails.GetInstance().aquariumsNodes[UserDetails.GetInstance().lastBoughtAquariumNo-1].Attributes.GetNamedItem("Reputation").Value);
						UserDetails.GetInstance().xp+=int.Parse(UserDetails.GetInstance().aquariumsNodes[UserDetails.GetInstance().lastBoughtAquariumNo-1].Attributes.GetNamedItem("Xp").Value);
						ChangeText(UserDetails.GetInstance().lastBoughtAquariumNo);
						FlurryAndroid.logEvent("HomeScape_Upgraded");
					}
				}
				// Saving runs after either branch, whether or not the purchase went through.
				UserDetails.GetInstance().SaveHomeScapeData();
				UserDetails.GetInstance().SaveLocalData();	
				break;
			case "NotSure":
				// Declining only drops the popup; the upgrade panel stays open.
				GameManager.GetInstance().RemovePopup();
				GameManager.clickedButton=string.Empty;
				break;
				default:
				break;
			}
		
		// Arrow visibility is recomputed every frame from the current index. The left arrow hides
		// at index 0 and the right arrow at the last child; with 4 avatars at index 3, only the
		// left arrow shows. The activeInHierarchy checks skip re-activating an arrow that is
		// already visible.
		if(isMaleSelected)
		{			
			
			if(avatarNum == 0 )
			{
				leftArrow.gameObject.SetActive(false);
			}
			else if(!leftArrow.gameObject.activeInHierarchy)
				leftArrow.gameObject.SetActive(true);
			
			if(avatarNum == male_avatarsInsideCamera.childCount-1)
			{
				rightArrow.gameObject.SetActive(false);
			}
			else if(!rightArrow.gameObject.activeInHierarchy)
				rightArrow.gameObject.SetActive(true);
		}
		else if(isFemaleSelected)
		{
			// Same rules for the female container and fem_avatarNum.
			if(fem_avatarNum == 0 )
			{
				leftArrow.gameObject.SetActive(false);
			}
			else if(!leftArrow.gameObject.activeInHierarchy)
				leftArrow.gameObject.SetActive(true);
			
			if(fem_avatarNum == female_avatarsInsideCamera.childCount-1)
			{
				rightArrow.gameObject.SetActive(false);
			}
			else if(!rightArrow.gameObject.activeInHierarchy)
				rightArrow.gameObject.SetActive(true);
		}
	}
	
	void OnClick(string buttonName)
	{
		SoundHandler._instance.PlayButtonSfx();

		switch(buttonName)
		{
		case "UpgradeButton":
			// The panel previews the next item, at node index lastBought, while the
			// GlobalVariables limits still hold the current item's values as set by ChangeText.
			upgradePanel.gameObject.SetActive(true);
			if(currentScreen==CustomizationScreen.HUT)
			{
				upgradePanel.FindChild("AquaCapacity").gameObject.SetActive(false);
				upgradePanel.FindChild("HutCapacity").gameObject.SetActive(true);

				upgradePanel.FindChild("Hut").GetComponent<Image>().sprite=hutImages[UserDetails.GetInstance().lastBoughtHomeScapeNo];

				upgradePanel.FindChild("HutName").GetComponent<Text>().text=UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo].Attributes.GetNamedItem("DisplayName").Value;
				upgradePanel.FindChild("Rewards/Xp/Value").GetComponent<Text>().text=UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo].Attributes.GetNamedItem("Xp").Value;
				upgradePanel.FindChild("Rewards/Reputation/Value").GetComponent<Text>().text=UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo].Attributes.GetNamedItem("Reputation").Value;


				upgradePanel.FindChild("HutCapacity/FishCapacity").GetComponent<Text>().text=GlobalVariables.GetInstance().maxMountFishCount.ToString();
				int fishCount=int.Parse(UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo].Attributes.GetNamedItem("MountFish").Value);
				// The gain is shown as a difference: with maxMountFishCount at 10 and the next
				// hut's MountFish at 15, the label reads +5.
				upgradePanel.FindChild("HutCapacity/AddFishCapacity").GetComponent<Text>().text="+"+(fishCount-GlobalVariables.GetInstance().maxMountFishCount).ToString();
				
				// Rods and lures follow the same pattern of current value plus difference.
				upgradePanel.FindChild("HutCapacity/RodCapacity").GetComponent<Text>().text=GlobalVariables.GetInstance().maxRodsCount.ToString();
				int rodCount=int.Parse(UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo].Attributes.GetNamedItem("MountRod").Value);
				upgradePanel.FindChild("HutCapacity/AddRodCapacity").GetComponent<Text>().text="+"+(rodCount-GlobalVariables.GetInstance().maxRodsCount).ToString();
				
				upgradePanel.FindChild("HutCapacity/LureCapacity").GetComponent<Text>().text=GlobalVariables.GetInstance().maxBaitsCount.ToString();
				int lureCount=int.Parse(UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo].Attributes.GetNamedItem("MountLure").Value);
				upgradePanel.FindChild("HutCapacity/AddLureCapacity").GetComponent<Text>().text="+"+(lureCount-GlobalVariables.GetInstance().maxBaitsCount).ToString();
				
				string cost=UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo].Attributes.GetNamedItem("CostsCoins").Value;
				upgradePanel.FindChild("BuyButton/Value").GetComponent<Text>().text=cost;
			}
			else if(currentScreen==CustomizationScreen.AQUARIUM)
			{
				upgradePanel.FindChild("AquaCapacity").gameObject.SetActive(true);
				upgradePanel.FindChild("HutCapacity").gameObject.SetActive(false);

				upgradePanel.FindChild("Hut").GetComponent<Image>().sprite=aquariumImages[UserDetails.GetInstance().lastBoughtAquariumNo];

				upgradePanel.FindChild("HutName").GetComponent<Text>().text=UserDetails.GetInstance().aquariumsNodes[UserDetails.GetInstance().lastBoughtAquariumNo].Attributes.GetNamedItem("DisplayName").Value;
				upgradePanel.FindChild("Rewards/Xp/Value").GetComponent<Text>().text=UserDetails.GetInstance().aquariumsNodes[UserDetails.GetInstance().lastBoughtAquariumNo].Attributes.GetNamedItem("Xp").Value;
				upgradePanel.FindChild("Rewards/Reputation/Value").GetComponent<Text>().text=UserDetails.GetInstance().aquariumsNodes[UserDetails.GetInstance().lastBoughtAquariumNo].Attributes.GetNamedItem("Reputation").Value;
				
				
				// Aquarium capacity is shown as stored fish over current capacity, with the next
				// tank's MaxFishCapacity minus the current capacity as the gain.
				upgradePanel.FindChild("AquaCapacity/FishCapacity").GetComponent<Text>().text=UserDetails.GetInstance().invFishCount.ToString()+"/"+UserDetails.GetInstance().maxInvFishCapacity.ToString();
				int tankCount=int.Parse(UserDetails.GetInstance().aquariumsNodes[UserDetails.GetInstance().lastBoughtAquariumNo].Attributes.GetNamedItem("MaxFishCapacity").Value);
				upgradePanel.FindChild("AquaCapacity/AddFishCapacity").GetComponent<Text>().text="+"+(tankCount-UserDetails.GetInstance().maxInvFishCapacity).ToString();
								
				string cost=UserDetails.GetInstance().aquariumsNodes[UserDetails.GetInstance().lastBoughtAquariumNo].Attributes.GetNamedItem("CostsCoins").Value;
				upgradePanel.FindChild("BuyButton/Value").GetComponent<Text>().text=cost;
			}

			break;
		case "UpgradePanelClose":
			// Closes only the preview; the confirm popup is a separate layer.
			upgradePanel.gameObject.SetActive(false);
			break;
		case "PreviousButton":
			// Arrows act only on the avatar tab. The shown avatar is swapped by deactivating the
			// current child and activating its neighbour; at index 0 nothing changes.
			if(currentScreen==CustomizationScreen.AVATAR)
			{
				if (isMaleSelected) 
				{
					if (avatarNum != 0) {
						male_avatarsInsideCamera.GetChild (avatarNum).gameObject.SetActive (false);
						avatarNum--;
						male_avatarsInsideCamera.GetChild (avatarNum).gameObject.SetActive (true);
					}
				} else if (isFemaleSelected) 
				{
					if (fem_avatarNum != 0) {
						female_avatarsInsideCamera.GetChild (fem_avatarNum).gameObject.SetActive (false);
						fem_avatarNum--;
						female_avatarsInsideCamera.GetChild (fem_avatarNum).gameObject.SetActive (true);
		
					}
				}
			}
			break;
		case "NextButton":
			// Mirrors PreviousButton, moving one child forward.
			if(currentScreen==CustomizationScreen.AVATAR)
			{	
				if (isMaleSelected) 
				{	if(avatarNum != male_avatarsInsideCamera.childCount)
					{
						male_avatarsInsideCamera.GetChild(avatarNum).gameObject.SetActive(false);
						avatarNum++;
						male_avatarsInsideCamera.GetChild(avatarNum).gameObject.SetActive(true);
					}
				} 
				else if (isFemaleSelected) 
				{
					if(fem_avatarNum != female_avatarsInsideCamera.childCount)
					{
						female_avatarsInsideCamera.GetChild(fem_avatarNum).gameObject.SetActive(false);
						fem_avatarNum++;
						female_avatarsInsideCamera.GetChild(fem_avatarNum).gameObject.SetActive(true);
					}
				}
						
			}
			break;
		case "SelectCharButton":
			// The avatar name is written only when it differs, so isNeedTOChangeAvatar is raised
			// only for a real change; the data is saved and the screen closed either way.
			if(isMaleSelected)
			{
				if(GlobalVariables.GetInstance().selected_avatarName!=male_avatarsInsideCamera.GetChild(avatarNum).name)
				{
					GlobalVariables.GetInstance().selected_avatarName=male_avatarsInsideCamera.GetChild(avatarNum).gameObject.name;
					GlobalVariables.GetInstance().isNeedTOChangeAvatar=true;
				}
			}
			else if(isFemaleSelected)
			{
				if(GlobalVariables.GetInstance().selected_avatarName!=female_avatarsInsideCamera.GetChild(fem_avatarNum).name)
				{
					GlobalVariables.GetInstance().selected_avatarName=female_avatarsInsideCamera.GetChild(fem_avatarNum).gameObject.name;
					GlobalVariables.GetInstance().isNeedTOChangeAvatar=true;
				}
			}

			UserDetails.GetInstance().SaveLocalData();
			CloseScreen();
			break;

		case "CloseBtn":
			CloseScreen();
			break;
		case "MaleButton":
			SetMaleAvatarsActive();
			break;
		case "FemaleButton":
			SetFemaleAvatarsActive();
			break;
		// Purchase button
		case "BuyButton":
			if(currentScreen==CustomizationScreen.AQUARIUM)
			{
				string dependency=UserDetails.GetInstance().aquariumsNodes[UserDetails.GetInstance().lastBoughtAquariumNo].Attributes.GetNamedItem("Dependency").Value;
				// An empty Dependency means the aquarium needs no hut first.
				if(dependency!=null&&dependency!=string.Empty)
				{
					// GetDependencyShackNumber returns a 0-based hut index while
					// lastBoughtHomeScapeNo counts huts from 1, so greater-than means that hut is
					// owned: a dependency at index 2 needs at least 3 huts bought.
					if(UserDetails.GetInstance().lastBoughtHomeScapeNo>GetDependencyShackNumber(dependency))
					{
						GameManager.GetInstance().ShowPopup("Confirm Purchase?", false, false, true, "YES", "yesSure", "NO", "NotSure", -1, false);
					}
					else
					{
						// Only an OK: the aquarium cannot be bought before its hut.
						GameManager.GetInstance().ShowPopup("This Requires "+dependency+" Please Purchase it First.", true, false, true, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
					}
				}
				else
				{
					GameManager.GetInstance().ShowPopup("Confirm Purchase?", false, false, true, "YES", "yesSure", "NO", "NotSure", -1, false);
				}
			}
			else
			{
				// Huts go straight to confirmation with no dependency check.
				GameManager.GetInstance().ShowPopup("Confirm Purchase?", false, false, true, "YES", "yesSure", "NO", "NotSure", -1, false);
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Searches hutsNodes in order for a Name attribute equal to the argument and returns the
	/// 0-based index of the first match, or 0 when none matches.
	/// </summary>
	int GetDependencyShackNumber(string depedency)
	{
		for(int i=0;i<UserDetails.GetInstance().hutsNodes.Count;i++)
		{
			string shackName=UserDetails.GetInstance().hutsNodes[i].Attributes.GetNamedItem("Name").Value;
			if(depedency==shackName)
			{
				return i;
			}
		}
		return 0;
	}

	void CloseScreen()
	{
		// After a purchase, everything is torn down at once and the screen closes.
		if(isPurchaseSucces)
		{
			GameManager.GetInstance().RemovePopup();
			upgradePanel.gameObject.SetActive(false);
			male_avatarsInsideCamera.gameObject.SetActive(false);
			female_avatarsInsideCamera.gameObject.SetActive(false);
			ScreenManager.GetInstance().CloseCurrentScreen();
		}
		else
		{
			// Otherwise each call removes one layer: the popup first, then the upgrade panel, then
			// the screen itself, so repeated Escape presses step outward.
			if(GameManager.GetInstance().IsPopupVisible())
			{
				GameManager.GetInstance().RemovePopup();
			}
			else if(upgradePanel.gameObject.activeInHierarchy)
			{
				upgradePanel.gameObject.SetActive(false);
			}
			else
			{
				// The avatar containers are switched off before the screen closes; the character
				// tab turns them back on through SetMaleAvatarsActive.
				male_avatarsInsideCamera.gameObject.SetActive(false);
				female_avatarsInsideCamera.gameObject.SetActive(false);
				ScreenManager.GetInstance().CloseCurrentScreen();
			}
		}
	}

	void SetFemaleAvatarsActive()
	{
		// The two flags are set as opposites; Update and the arrow and select buttons read them to
		// pick a container.
		isMaleSelected=false;
		isFemaleSelected=true;
		GameManager.GetInstance().SetActiveRecursively(male_avatarsInsideCamera.gameObject,false,true);
		GameManager.GetInstance().SetActiveRecursively(female_avatarsInsideCamera.gameObject,true,true);
	}

	void SetMaleAvatarsActive()
	{
		// Mirror of SetFemaleAvatarsActive; also called from Start and the character tab.
		isMaleSelected=true;
		isFemaleSelected=false;
		GameManager.GetInstance().SetActiveRecursively(male_avatarsInsideCamera.gameObject,true,true);
		GameManager.GetInstance().SetActiveRecursively(female_avatarsInsideCamera.gameObject,false,true);
	}

	/// <summary>
	/// Refreshes the current tab's labels from the owned item, node lastBought-1, rather than from
	/// hsNo; hsNo only decides the upgrade button.
	/// </summary>
	void ChangeText(int hsNo)
	{
		if(currentScreen==CustomizationScreen.HUT)
		{
			hutNAquarium.FindChild("HutName").GetComponent<Text>().text=UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo-1].Attributes.GetNamedItem("DisplayName").Value;
			// These limits are written to GlobalVariables here and reused by the UpgradeButton
			// preview, so its + differences are relative to the hut last shown here.
			GlobalVariables.GetInstance().maxBaitsCount=int.Parse(UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo-1].Attributes.GetNamedItem("MountLure").Value);
			GlobalVariables.GetInstance().maxMountFishCount=int.Parse(UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo-1].Attributes.GetNamedItem("MountFish").Value);
			GlobalVariables.GetInstance().maxRodsCount=int.Parse(UserDetails.GetInstance().hutsNodes[UserDetails.GetInstance().lastBoughtHomeScapeNo-1].Attributes.GetNamedItem("MountRod").Value);

			hutSelection.FindChild("Capacity/FishCapacity").GetComponent<Text>().text=GlobalVariables.GetInstance().maxMountFishCount.ToString();
			hutSelection.FindChild("Capacity/RodCapacity").GetComponent<Text>().text=GlobalVariables.GetInstance().maxRodsCount.ToString();
			hutSelection.FindChild("Capacity/LureCapacity").GetComponent<Text>().text=GlobalVariables.GetInstance().maxBaitsCount.ToString();
		}
		else if(currentScreen==CustomizationScreen.AQUARIUM)
		{
			hutNAquarium.FindChild("HutName").GetComponent<Text>().text=UserDetails.GetInstance().aquariumsNodes[UserDetails.GetInstance().lastBoughtAquariumNo-1].Attributes.GetNamedItem("DisplayName").Value;
			
			// Aquarium capacity is stored on UserDetails itself rather than on GlobalVariables.
			UserDetails.GetInstance().maxInvFishCapacity=int.Parse(UserDetails.GetInstance().aquariumsNodes[UserDetails.GetInstance().lastBoughtAquariumNo-1].Attributes.GetNamedItem("MaxFishCapacity").Value);
			shackSelection.FindChild("Capacity/FishCapacity").GetComponent<Text>().text=UserDetails.GetInstance().invFishCount.ToString()+"/"+UserDetails.GetInstance().maxInvFishCapacity.ToString();
		}
		
		// When hsNo equals 6 the upgrade button is hidden; any other value shows it.
		if(hsNo==6)
		{
			hutNAquarium.FindChild("UpgradeButton").gameObject.SetActive(false);
		}
		else
		{
			hutNAquarium.FindChild("UpgradeButton").gameObject.SetActive(true);
		}
	}
	
	bool PurchaseItem( int value)
	{
		// Having exactly enough coins is sufficient: with 300 coins and a cost of 300, the
		// purchase goes through and AddCoins receives -300.
		if(UserDetails.GetInstance().coins >= value)
		{
			// Setting this flag makes the popup's OK, handled as Upgrade_ok in Update, close the
			// whole screen.
			isPurchaseSucces=true;
			UserDetails.GetInstance().AddCoins(-value);
			
			if(currentScreen==CustomizationScreen.HUT)
			{
				GameManager.GetInstance().ShowPopup("Hut has been upgraded",true, false, false, "OK", "Upgrade_ok", "OK", "Popup_ok", -1, false);
			}
			else if(currentScreen==CustomizationScreen.AQUARIUM)
			{
				GameManager.GetInstance().ShowPopup("Aquarium has been upgraded",true, false, false, "OK", "Upgrade_ok", "OK", "Popup_ok", -1, false);
			}
			return true;
		}
		else 
		{
			// This popup's OK carries Popup_ok, which Update here does not handle, so the screen
			// stays open.
			GameManager.GetInstance().ShowPopup("YOU DONT HAVE \n ENOUGH COINS",true, false, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
		}
		
		// Returning false makes Update skip the counter, reward and label changes; only its save
		// calls still run.
		return false;
	}
}
