/*
 * Runs the home-base screen: it keeps the coin, level, energy, reputation and user labels in step
 * with UserDetails each frame, routes each UI button by its GameObject name to another screen or
 * action, and builds the 3D hut scene with the chosen avatar, shack, hut and mounted fish, rods
 * and lures. OnEnable places the camera and rebuilds the scene, and OnDisable destroys the mounted
 * items, except around a screenshot, when the disabledForScreenshot flag makes both skip their
 * work. GameManager.clickedButton is set during a button click and cleared again, so OnGUI can
 * open the mount screen on a hut tap only when no button is being handled. Promo codes go to the
 * server and the XML reply is parsed; Facebook login stores the id and token and then re-runs
 * OnEnable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml;
using System;
using Facebook.Unity;

public class HomeScapeUI : MonoBehaviour
{
	/// <summary>
	/// Hut camera anchor; OnEnable moves the main camera to it, and zooming out returns to its z
	/// value.
	/// </summary>
	Transform mainCamTransform;
	/// <summary>
	/// Zoom anchor; only its z value is used when zooming in, so the camera keeps its x and y.
	/// </summary>
	Transform mainCamTransform_zoom;
	public Transform homescape;
	bool isMiscSelected;
	bool isUtilsSelected;

	/// <summary>
	/// The avatar, shack and hut are kept so SetMountItems can destroy the old copies before
	/// loading new ones.
	/// </summary>
	GameObject selected_avatar;

	GameObject hut;
	GameObject shack;
	Transform stats;
	private Text coins;
	private Text experienceText;
	private Text energyText;
	private Text reputation;
	private Image experience;
	private Image energy;
	private float energyScale;
	private float experienceScale;
	private bool isAvatarClicked;
	private bool doubleTapped;
	private int tapCount;
	private float tapTimer;
	private bool zoomedIn;

	/// <summary>
	/// Camera mover on the main camera; while it has not reached its target, Update clears clicks
	/// and skips the stat refresh.
	/// </summary>
	private SimpleMovement simpleCamMovement;

	/// <summary>
	/// Everything SetMountItems spawns is added to these lists so OnDisable can destroy it when the
	/// screen closes.
	/// </summary>
	private List<GameObject> mountedRodsList;
	private List<GameObject> mountedBaitsList;
	private List<GameObject> mountedFishesList;

	private string enteredPromoCode;
	public GameObject promoCodePanel;
	public GameObject promoCodeMessage;

	/// <summary>
	/// Set by the ScreenShot button so the disable and re-enable that come with taking a screenshot
	/// leave the scene as it is.
	/// </summary>
	private bool disabledForScreenshot = false;

	private Text userID, userName;
	private GameObject questExclamation;

	/// <summary>
	/// Caches label and fill-bar components found by child path; a renamed child makes FindChild
	/// return null, and GetComponent then throws here.
	/// </summary>
	void Awake()
	{
		stats = this.transform.parent.FindChild("Stats");
		coins = transform.FindChild("Coins/Text").GetComponent<Text> ();
		experienceText = transform.FindChild ("Experience/Text").GetComponent<Text> ();
		experience = transform.FindChild ("Experience/Fill").GetComponent<Image> ();
		energy = transform.FindChild ("Energy/Fill").GetComponent<Image> ();
		energyText = transform.FindChild ("Energy/Text").GetComponent<Text> ();
		reputation = transform.FindChild ("Reputation/Text").GetComponent<Text> ();
		mountedRodsList = new List<GameObject> ();
		mountedFishesList = new List<GameObject> ();
		mountedBaitsList = new List<GameObject> ();
		userName = transform.FindChild ("UserName").GetComponent<Text> ();
		userID = transform.FindChild ("UserID").GetComponent<Text> ();
	}


	void OnEnable()
	{
		// The first enable after a screenshot only clears the flag, so the camera position and
		// mounted items stay as they were.
		if (disabledForScreenshot)
		{
			disabledForScreenshot = false;
			return;
		}
		SetScrollCameraValues();
		homescape.gameObject.SetActive (true);
		// scriptObj is switched off by the Aquarium button, so it is switched back on here.
		homescape.FindChild ("scriptObj").gameObject.SetActive (true);
		mainCamTransform_zoom = homescape.FindChild("CamZoomPos");
		mainCamTransform = homescape.FindChild("World 1/Main_menu_hut/Hut_Camera");
		Camera.main.transform.position = mainCamTransform.position;
		Camera.main.transform.localRotation = mainCamTransform.localRotation;
		// The camera has just been put back at the hut anchor, so the zoom state must start as
		// zoomed out.
		zoomedIn = false;
		SetMountItems ();
		Debug.Log ("enable done homescape");
	}


	// Use this for initialization
	void Start () {
		simpleCamMovement = Camera.main.transform.GetComponent<SimpleMovement>();
		Vector3 w = Camera.allCameras [1].ScreenToWorldPoint (new Vector3 (160, 240, 1f));
		Vector3 h = Camera.allCameras [1].ScreenToWorldPoint (new Vector3 (320, 480, 1f));

		// A positive joinedTourId means the user is in a tournament, so the remaining time is
		// requested from the server.
		if (UserDetails.GetInstance().joinedTourId > 0)
		{
			GlobalVariables.GetInstance().hasJoinedAnyTournament = true;
			TournamentManager.GetInstance().GetTimeRemainingFromServer(UserDetails.GetInstance().joinedTourId);
		}

		Button[] buttons = GetComponentsInChildren<Button>(true);
		
		foreach(Button button in buttons)
		{
			// Copying the loop variable into a local gives each listener its own button, so
			// OnClick receives the one that was pressed.
			Button clickedButton = button;
			button.onClick.AddListener(() =>
			{
				OnClick(clickedButton);
			});
		}
		StartCoroutine (EnableCrabs ());
		Debug.Log ("start done homescape");

		questExclamation = transform.FindChild ("Quest/Exclamation").gameObject;

		// All three badges are hidden first and then turned on by the delayed Invoke calls below,
		// so each one appears a short time after the screen starts.
		transform.FindChild ("Store/Exclamation").gameObject.SetActive (false);
		transform.FindChild ("MailBox/Exclamation").gameObject.SetActive (false);
		transform.FindChild ("Tournament/Exclamation").gameObject.SetActive (false);

		// Sale and mail badges wait until the tutorial is complete; the tournament badge only
		// needs its flag.
		if (UserDetails.GetInstance().isSaleAvailable == 1 && UserDetails.GetInstance().isTutorialComplete == 1)
		{
			Invoke("EnableStoreExclamation", 0.2f);
		}

		if (UserDetails.GetInstance().isNewMessageAvailable && UserDetails.GetInstance().isTutorialComplete == 1)
		{
			Invoke("EnableMailBoxExclamation", 0.5f);
		}

		if (UserDetails.GetInstance ().showTournamentExclamation)
		{
			Invoke ("EnableTournamentExclamation", 0.6f);
		}
	}

	void EnableMailBoxExclamation()
	{
		transform.FindChild ("MailBox/Exclamation").gameObject.SetActive (true);
	}

	void EnableTournamentExclamation()
	{
		transform.FindChild ("Tournament/Exclamation").gameObject.SetActive (true);
	}

	void EnableStoreExclamation()
	{
		transform.FindChild ("Store/Exclamation").gameObject.SetActive (true);
	}

	/// <summary>
	/// Turns the five crabs on one by one; counted from the start they appear at 0, 0.5, 2, 3 and
	/// 4.5 seconds.
	/// </summary>
	IEnumerator EnableCrabs()
	{
		homescape.FindChild ("Crab_new").gameObject.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		homescape.FindChild ("Crab_new 1").gameObject.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		homescape.FindChild ("Crab_new 2").gameObject.SetActive (true);
		yield return new WaitForSeconds (1f);
		homescape.FindChild ("Crab_new 3").gameObject.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		homescape.FindChild ("Crab_new 4").gameObject.SetActive (true);
	}

	void OnDisable()
	{
		// Mounted items are kept while the screen is hidden for a screenshot, to match OnEnable
		// skipping the rebuild.
		if (disabledForScreenshot)
		{
			return;
		}
		for(int i=0;i<mountedRodsList.Count;i++)
		{
			Destroy(mountedRodsList[i]);
		}
		for(int i=0;i<mountedBaitsList.Count;i++)
		{
			Destroy(mountedBaitsList[i]);
		}
		for(int i=0;i<mountedFishesList.Count;i++)
		{
			Destroy (mountedFishesList[i]);
		}
		// The lists are emptied after destroying, so the next SetMountItems starts with no stale
		// references.
		mountedRodsList.Clear();
		mountedBaitsList.Clear();
		mountedFishesList.Clear();
	}

	// Update is called once per frame
	void Update () 
	{
		// Escape asks to quit only when no popup or quest panel is open, so it never stacks on
		// another dialog.
		if (Input.GetKeyDown (KeyCode.Escape) && !GameManager.GetInstance().IsPopupVisible() && !QuestManager.GetInstance().IsQuestDataDisplayed())
		{
			GameManager.GetInstance().RemovePopup();
			GameManager.GetInstance().ShowPopup("Are you sure you want to quit?", false, false, true, "Yes", "Quit_Game", "No", "Popup_ok", -1, false);
		}
		// While the camera is still moving, any pending click is dropped and the labels are left
		// as they are for that frame.
		if (simpleCamMovement.IsReachedTarget() == false)
		{
			GameManager.clickedButton = string.Empty;
			return;
		}
		// Pending gifts open the gifts screen once; the flag is then cleared so it does not open
		// again next frame.
		if (Server.instance.isGiftsReceived && !Server.instance.IsRewardsPopupShown())
		{
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.GIFTS, false);
			Server.instance.isGiftsReceived = false;
		}
		experienceText.text = (UserDetails.GetInstance().levelNo).ToString();
		coins.text = UserDetails.GetInstance().coins.ToString ();
		reputation.text = UserDetails.GetInstance ().reputation.ToString ();
		userName.text = UserDetails.GetInstance ().userName;
		userID.text = "User_" + UserDetails.GetInstance ().uid;
		energyText.text = UserDetails.GetInstance().playerEnergy.ToString () + "/" + UserDetails.GetInstance().maxEnergy.ToString();

		// Progress inside the current level: XP past this level's total requirement, divided by
		// the span up to maxExperience; with a requirement of 100, a max of 200 and 150 XP the
		// ratio is 50 to 100. levelNo must be at least 1 for the index. Image.fillAmount clamps
		// whatever is assigned to 0..1.
		experienceScale = (UserDetails.GetInstance().xp - XMLDetails.GetInstance().levelUpDetails[UserDetails.GetInstance().levelNo - 1].totalXpReq) / (UserDetails.GetInstance().maxExperience - XMLDetails.GetInstance().levelUpDetails[UserDetails.GetInstance().levelNo - 1].totalXpReq);
		energyScale = (UserDetails.GetInstance ().playerEnergy) / (UserDetails.GetInstance ().maxEnergy);
		experience.fillAmount = experienceScale;
		energy.fillAmount = energyScale;

		// The badge is shown only after the tutorial, and hidden only when no quest is new; a new
		// quest during the tutorial leaves it as it is.
		if (QuestManager.GetInstance().IsNewQuestAvailable && UserDetails.GetInstance().isTutorialComplete == 1)
		{
			questExclamation.SetActive(true);
		}
		else if (!QuestManager.GetInstance().IsNewQuestAvailable)
		{
			questExclamation.SetActive(false);
		}
	}

	/// <summary>
	/// Called by every child button through the listeners added in Start; the button's GameObject
	/// name picks the action, so renaming a button in the scene cuts it off from its case.
	/// </summary>
	public void OnClick(Button b)
	{
		SoundHandler._instance.PlayButtonSfx ();

		// The name is published through the static field while the click is handled; it is cleared
		// again in every path, including the early returns.
		GameManager.clickedButton = b.name;
		bool isButtonVisible = false;

		switch (GameManager.clickedButton)
		{
		case "ScreenShot":
			GameManager.clickedButton = string.Empty;
			// Must be set before the screenshot coroutine hides this screen, so OnDisable sees it.
			disabledForScreenshot = true;
			StartCoroutine(GameManager.GetInstance().TakeScreenShot(false));
			break;

		case "Promo_code":
			// The promo panel does not open while gifts are pending or the rewards popup is
			// showing, so only one of these overlays is up at a time.
			if (!Server.instance.isGiftsReceived && !Server.instance.IsRewardsPopupShown())
			{
				Server.instance.isPromoCodePanelVisible = true;
				promoCodePanel.SetActive (true);
			}
			GameManager.clickedButton = string.Empty;
			break;
		
		case "Aquarium":
			GameManager.clickedButton = string.Empty;
			// Turned back on in OnEnable when the home screen returns.
			homescape.FindChild ("scriptObj").gameObject.SetActive (false);
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.AQUARIUM, false);
			break;
		case "Friends":
			// Without a stored Facebook id the button starts a login instead of opening the
			// friends list.
			if (UserDetails.GetInstance().fbId != null && UserDetails.GetInstance().fbId != string.Empty)
			{
				ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.FRIENDS, false);
			}
			else
			{
				LoginToFb();
			}
			isButtonVisible = true;
			break;
		case "GoFishing":
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.MAP_SELECTION, false);
			// The tutorial copy is taken before clickedButton is cleared on the next line;
			// swapping the two would store an empty string.
			GlobalVariables.GetInstance().tutorial_ClickedBtn = GameManager.clickedButton;
			GameManager.clickedButton = string.Empty;
			isButtonVisible = true;
			break;
		case "Misc_gifts":
			GameManager.clickedButton = string.Empty;
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.GIFTS, false);
			isButtonVisible = true;
			break;
		case "Leaderboard":
			GameManager.clickedButton = string.Empty;
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.LEADERBOARD, false);
			isButtonVisible = true;
			break;

		case "Customization":
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOMESCAPESELECTION, false);
			GameManager.clickedButton = string.Empty;
			isButtonVisible = true;
			break;
		case "Utils_inventory":
			GameManager.clickedButton = string.Empty;
			// The store screen object is fetched first so its sub-screen can be set to inventory
			// once it is active.
			StoreUI inventoryScreen = ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.STORE).GetComponent<StoreUI>();
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.STORE, false);
			inventoryScreen.SetCurrentScreen(StoreUI.StoreScreen.INVENTORY, true);
			isButtonVisible = true;
			break;
		
		case "Settings":
			GameManager.clickedButton = string.Empty;
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.SETTINGS, false);
			isButtonVisible = true;
			break;
		
		case "Store":
			GameManager.clickedButton = string.Empty;
			transform.FindChild ("Store/Exclamation").gameObject.SetActive (false);
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.STORE, false);
			isButtonVisible = true;
			break;
		
		case "Stats":
			GameManager.clickedButton = string.Empty;
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.BADGES, false);
			isButtonVisible = true;
			break;
		
		case "Tournament":
			GameManager.clickedButton = string.Empty;
			UserDetails.GetInstance().showTournamentExclamation = false;
			transform.FindChild ("Tournament/Exclamation").gameObject.SetActive (false);
			// An empty uid counts as offline, since the tournament screen needs a server account.
			if (UserDetails.GetInstance().uid == string.Empty || GameManager.GetInstance().IsNetAvailable() == false)
				GameManager.GetInstance().ShowPopup("You're not connected to the internet. Please check your internet connection!", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
			else
				ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.TOURNAMENT, false);
			isButtonVisible = true;
			break;
		
		case "char_selection":
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.AVATAR, false);
			GameManager.clickedButton = string.Empty;
			isButtonVisible = true;
			break;
		
		case "HelpBtn":
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HELP_ME_FISH, false);
			GameManager.clickedButton = string.Empty;
			isButtonVisible = true;
			break;
		
		case "MailBox":
			transform.FindChild("MailBox/Exclamation").gameObject.SetActive(false);
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.MAIL_BOX, false);
			UserDetails.GetInstance().isNewMessageAvailable = false;
			GameManager.clickedButton = string.Empty;
			isButtonVisible = true;
			break;
		
		case "Coins":
			StoreUI storeUI = ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.STORE).GetComponent<StoreUI>();
			storeUI.SetCurrentScreen(StoreUI.StoreScreen.BUY_COINS, false);
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.STORE, false);
			GameManager.clickedButton = string.Empty;
			isButtonVisible = true;
			break;
		
		case "Energy":
			StoreUI storeUIEnergy = ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.STORE).GetComponent<StoreUI>();
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.STORE, false);
			// Choosing the FOOD category before the SHOP sub-screen is set means the shop opens on
			// food, where energy is bought.
			ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.STORE).GetComponent<StoreUI>().selCategory = InventoryUI.Categories.FOOD;
			storeUIEnergy.SetCurrentScreen(StoreUI.StoreScreen.SHOP, true);
			GameManager.clickedButton = string.Empty;
			isButtonVisible = true;
			break;
		case "Quest":
			GameManager.clickedButton = string.Empty;
			if (!GameManager.GetInstance().IsNetAvailable())
			{
				GameManager.GetInstance().ShowPopup("PLEASE CHECK FOR\nINTERNET CONNECTION", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
				return;
			}
			
			QuestManager.GetInstance().ShowQuestData();
			break;
		// All five mount buttons open the same mount screen, unless a popup is already up.
		case "rods_btn":
		case "lures_btn":
		case "mount_fishes_btn":
		case "trophies_btn":
		case "antique_lures_btn":
			GameManager.clickedButton = string.Empty;
			if (GameManager.GetInstance().IsPopupVisible())
				return;
				
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.MOUNT_UI, false);
			isButtonVisible = true;
			break;

		case "zoom_btn":
			// Zooming toggles only while the camera is at rest, so a second press during a move is
			// ignored. Both directions keep the current x and y and change only z, to the zoom
			// anchor or back to the hut camera, over 1 second.
			if (simpleCamMovement.IsReachedTarget() == true)
			{
				if(zoomedIn == false)
				{
					zoomedIn = true;
					Vector3 ppp = Camera.main.transform.position;
					Vector3 posi = new Vector3(ppp.x, ppp.y, mainCamTransform_zoom.position.z);
					simpleCamMovement.SetTargetPoint(posi);
					simpleCamMovement.StartTranslate(true, 1f, true);
				}
				else
				{
					Vector3 ppp1 = Camera.main.transform.position;
					Vector3 posi1 = new Vector3(ppp1.x, ppp1.y, mainCamTransform.position.z);
					simpleCamMovement.SetTargetPoint(posi1);
					simpleCamMovement.StartTranslate(true, 1f, true);
					zoomedIn = false;
				}
			}
			GameManager.clickedButton = string.Empty;
			break;
		}
		GameManager.clickedButton = string.Empty;

		if (UserDetails.GetInstance().isTutorialComplete == 1 && !isButtonVisible)
		{
			if (TouchLogic.isScrolling)
			{
				GameManager.clickedButton = string.Empty;
			}
		}
	}

	/// <summary>
	/// Opens the mount screen when the hut is tapped in the 3D scene. Taps are ignored while any
	/// overlay, promo panel or popup is up, before the tutorial is complete, while a button click
	/// is pending, while scrolling, or while a UI element is selected.
	/// </summary>
	void OnGUI()
	{
		if (Server.instance.IsRewardsPopupShown() || QuestManager.GetInstance().IsQuestDataDisplayed() ||
		    GameManager.GetInstance().IsTournamentRewardPopupVisible())
		{
			return;
		}

		if (Server.instance.isPromoCodePanelVisible)
			return;

		if (GameManager.GetInstance().IsPopupVisible())
			return;

		if (UserDetails.GetInstance().isTutorialComplete == 1)
		{
			if(Event.current.type == EventType.mouseUp)
			{
				if(GameManager.clickedButton == string.Empty && TouchLogic.isScrolling == false && GameManager.GetInstance().eventSystem.currentSelectedGameObject == null)
				{
					Ray r = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;

					// The ray from the first camera reaches 1000 units; any collider whose name
					// contains "HutCollider" counts as the hut.
					Physics.Raycast(r, out hit, 1000f);
					
					if (hit.transform != null && hit.transform.name.Contains("HutCollider")) 
					{
						SoundHandler._instance.PlayButtonSfx ();
						ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.MOUNT_UI, false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the hut scene from the current selections. Avatar, shack and hut are each destroyed
	/// and loaded again from Resources by name, then parented under homescape; each mounted list
	/// string is split on commas and placed into numbered slots on the new hut.
	/// </summary>
	public void SetMountItems()
	{
		// The hut prefab name comes from the homescape number: number 3 gives "Hut_3".
		GlobalVariables.GetInstance().selected_hutName = "Hut_" + UserDetails.GetInstance().currentHomeScapeNo;
		if (selected_avatar)
		{
			Destroy(selected_avatar);
		}
		GameObject avPref = Resources.Load("Prefabs/Characters/" + GlobalVariables.GetInstance().selected_avatarName) as GameObject;
		selected_avatar = Instantiate(avPref);
		GameManager.GetInstance().SetActiveRecursively(selected_avatar, true, true);
		selected_avatar.transform.parent = homescape.FindChild("CharPos_hs");
		selected_avatar.transform.localRotation = Quaternion.identity;
		selected_avatar.transform.localPosition = Vector3.zero;
		selected_avatar.transform.localScale = Vector3.one;
		
		GlobalVariables.GetInstance().isNeedTOChangeAvatar = false;

		if(shack)
		{
			Destroy(shack);
		}
		GameObject shackRes = Resources.Load("Prefabs/HomeScape/" + GlobalVariables.GetInstance().selected_shackName) as GameObject;
		shack = Instantiate(shackRes);

		shack.transform.SetParent(homescape, false);
		if(hut)
		{
			Destroy(hut);
		}
		GameObject hutRes = Resources.Load("Prefabs/HomeScape/" + GlobalVariables.GetInstance().selected_hutName) as GameObject;
		hut = Instantiate(hutRes);

		hut.transform.SetParent(homescape, false);

		Transform t = hut.transform;
		if (UserDetails.GetInstance ().mountedFishes.Length > 0) {
			// The trailing comma is trimmed so "Bass,Pike," splits into two names; entry i goes to
			// slot Fish_(i+1). An empty entry, as in "Bass,,Pike", leaves its slot empty, and
			// entries with no matching slot on this hut are skipped.
			string[] flist = UserDetails.GetInstance ().mountedFishes.TrimEnd (',').Split (',');
			for (int fl = 0; fl < flist.Length; fl++) {
				Transform fmount = t.FindChild ("Items/Fish_" + (fl + 1));
				if (flist [fl].Length > 0 && fmount != null) {
					GameObject fishMount = Resources.Load ("Prefabs/Fishes/" + flist [fl]) as GameObject;
					GameObject mFishIN = (GameObject)(Instantiate (fishMount));
					// The Fish behaviour and base animation are removed so the mounted fish stays
					// still as a display.
					Destroy (mFishIN.GetComponent<Fish> ());
					Destroy (mFishIN.transform.FindChild ("FishObj/Base").GetComponent<Animation> ());
					mFishIN.transform.parent = t.FindChild ("Items/Fish_" + (fl + 1));
					mFishIN.transform.localPosition = Vector3.zero;
					mFishIN.transform.localRotation = Quaternion.identity;
					mFishIN.transform.localScale = Vector3.one;
					mountedFishesList.Add (mFishIN);
				}
			}
		}
		if (UserDetails.GetInstance ().mountedRods.Length > 0) {
			string[] rod_list = UserDetails.GetInstance ().mountedRods.TrimEnd (',').Split (',');
			for (int rl = 0; rl < rod_list.Length; rl++) {
				Transform rMount = t.FindChild ("Items/Rods_" + (rl + 1));
				if (rod_list [rl].Length > 0 && rMount != null) {
					GameObject mountRodIN = null;
					// The rod prefab is picked by substring, and "Spin Casting" is tested before
					// "Spinning", so a spin-casting name never falls through to the spinning
					// prefab.
					if (rod_list [rl].Contains ("Spin Casting")) {
						GameObject mountRod = Resources.Load ("Prefabs/Rods/Basic_Ultralight_Spin_Casting_Combo") as GameObject;
						mountRodIN = (GameObject)(Instantiate (mountRod));
					} else if (rod_list [rl].Contains ("Spinning")) {
						GameObject mountRod = Resources.Load ("Prefabs/Rods/Ultralight Spinning Combo") as GameObject;
						mountRodIN = (GameObject)(Instantiate (mountRod));
					} else if (rod_list [rl].Contains ("Baitcasting")) {
						GameObject mountRod = Resources.Load ("Prefabs/Rods/Basic Light Baitcasting Combo") as GameObject;
						mountRodIN = (GameObject)(Instantiate (mountRod));
					} else if (rod_list [rl].Contains ("Conventional")) {
						GameObject mountRod = Resources.Load ("Prefabs/Rods/Basic Conventional Combo") as GameObject;
						mountRodIN = (GameObject)(Instantiate (mountRod));
					}
					// A rod that matches none of the four has no prefab and is not shown.
					if (mountRodIN == null)
						continue;
					// Only the position is reset for rods; their rotation and scale stay as the
					// prefab had them.
					mountRodIN.transform.parent = t.FindChild ("Items/Rods_" + (rl + 1));
					mountRodIN.transform.localPosition = Vector3.zero;
					mountedRodsList.Add (mountRodIN);
				}
			}
		}
		if (UserDetails.GetInstance ().mountedBaits.Length > 0) {
			string[] bait_list = UserDetails.GetInstance ().mountedBaits.TrimEnd (',').Split (',');
			for (int bl = 0; bl < bait_list.Length; bl++) {
				Transform bMount = t.FindChild ("Items/Lures_" + (bl + 1));
				if (bait_list [bl].Length > 0 && bMount != null) {
					GameObject mountBait = Resources.Load ("Prefabs/Baits/" + bait_list [bl]) as GameObject;
					GameObject mountBaitIN = (GameObject)(Instantiate (mountBait));
					// The lure's base animation is removed so it hangs still on its slot.
					Destroy (mountBaitIN.transform.FindChild ("Base").GetComponent<Animation> ());
					mountBaitIN.transform.parent = t.FindChild ("Items/Lures_" + (bl + 1));
					mountBaitIN.transform.localPosition = Vector3.zero;
					mountBaitIN.transform.localRotation = Quaternion.identity;
					mountBaitIN.transform.localScale = Vector3.one;
					mountedBaitsList.Add (mountBaitIN);
				}
			}
		}
	}
	
	/// <summary>
	/// Converts 0..255 channel values to Unity's 0..1 range: (255, 128, 0, 255) gives (1, about
	/// 0.502, 0, 1).
	/// </summary>
	Color SetColorValue(int r, int g, int b, int a)
	{
		return new Color((float)r/255f, (float)g/255f, (float)b/255f, (float)a/255f);
	}

	/// <summary>
	/// Wired to the panel's submit action; reads the typed code and sends it.
	/// </summary>
	public void PromoCodeEntered()
	{
		enteredPromoCode = promoCodePanel.transform.FindChild ("InputField").GetComponent<InputField> ().text;
		StartCoroutine (SendPromoCode ());
	}

	IEnumerator SendPromoCode()
	{
		// The code is URL-escaped so spaces or symbols in it cannot break the query string.
		WWW promoCode = new WWW(Server.urlPrelink + "promoCodeReward.php?akey=" + UserDetails.GetInstance().userKey + "&plf=" + UserDetails.GetInstance().platform + "&code=" + WWW.EscapeURL(enteredPromoCode));
		yield return promoCode;
		// WWW reports success as a null or empty error; any other value is treated as the server
		// being unreachable.
		if (promoCode.error == null || promoCode.error == string.Empty)
		{
			XmlDocument p_status = new XmlDocument ();
			// With no resolver the parser loads no external DTDs or entities named in the reply.
			p_status.XmlResolver = null;
			p_status.LoadXml(promoCode.text);
			XmlNodeList promoState = p_status.SelectNodes("promo/status");
			XmlNodeList rewardState = p_status.SelectNodes("promo/reward");
			// The reply must contain promo/status, and on success promo/reward as an integer, or
			// these lines throw. A status that matches none of the three checks shows no message.
			string status = promoState[0].InnerText;
			if(status.Contains("success"))
			{
				int reward = Convert.ToInt32(rewardState[0].InnerText);
				promoCodePanel.SetActive(false);
				promoCodeMessage.SetActive(true);
				promoCodeMessage.transform.FindChild("Text").GetComponent<Text>().text = "Successfully Redeemed. " + reward + " Coins Added";
				// Coins are added on the client and saved locally right away.
				UserDetails.GetInstance().AddCoins(reward);
				UserDetails.GetInstance().SaveLocalData();
				Server.instance.promoCodeAccepted = false;
			}
			else if(status.Contains("CodeExpired"))
			{
				// The flag stays set while the error message shows, so OnGUI keeps ignoring hut
				// taps.
				Server.instance.isPromoCodePanelVisible = true;
				promoCodeMessage.SetActive(true);
				promoCodeMessage.transform.FindChild("Text").GetComponent<Text>().text = "Code Has Been Expired.";
			}
			else if(status.Contains("InvalidCode"))
			{
				Server.instance.isPromoCodePanelVisible = true;
				promoCodeMessage.SetActive(true);
				promoCodeMessage.transform.FindChild("Text").GetComponent<Text>().text = "Invalid Code Entered.";
			}
		}
		else
		{
			Server.instance.isPromoCodePanelVisible = true;
			promoCodeMessage.SetActive(true);
			promoCodeMessage.transform.FindChild("Text").GetComponent<Text>().text = "Couldn't Reach Server. Please Try Again Later";
		}
	}

	/// <summary>
	/// Clearing the flag lets hut taps through OnGUI again.
	/// </summary>
	public void ClosePromoCodePanel()
	{
		Server.instance.isPromoCodePanelVisible = false;
		promoCodePanel.SetActive (false);
	}

	public void ClosePromoCodeMessage()
	{
		Server.instance.isPromoCodePanelVisible = false;
		promoCodeMessage.SetActive(false);
	}

	/// <summary>
	/// Copies the position and orthographic size of the second camera onto the third and makes it
	/// cover the whole screen; this depends on the order of Camera.allCameras, which lists only
	/// enabled cameras.
	/// </summary>
	void SetScrollCameraValues()
	{
		Vector3 mainCamPos = Camera.allCameras [1].transform.position;
		float mainCamSize = Camera.allCameras [1].orthographicSize;

		Camera.allCameras[2].rect = new Rect (0, 0, 1, 1);
		Camera.allCameras [2].transform.position = mainCamPos;
		Camera.allCameras [2].orthographicSize = mainCamSize;
	}
	
	/// <summary>
	/// Offline users get a popup and no login attempt; otherwise login asks for profile, email and
	/// friends permissions, and the result arrives in HandleResult.
	/// </summary>
	private void LoginToFb()
	{
		if(GameManager.GetInstance().IsNetAvailable() == false)
		{
			GameManager.GetInstance().ShowPopup("Unable to Login \n Please try again later", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
			return;
		}

		Debug.Log("LoginToFb");
		List<string> permissions = new List<string>();
		permissions.Add("public_profile");
		permissions.Add("email");
		permissions.Add("user_friends");
		FB.LogInWithReadPermissions(permissions, HandleResult);
	}
	
	void HandleResult(IResult result)
	{
		// Empty results and any raw text that contains "error" are ignored, so a cancelled or
		// failed login changes nothing.
		if (string.IsNullOrEmpty(result.RawResult) == false)
		{
			if (result.RawResult.Contains("error") ==  false)
			{
				// The raw JSON gives the Facebook user_id and access_token, which are stored
				// before authentication.
				var dict = SimpleJSON.JSON.Parse(result.RawResult);	

				UserDetails.GetInstance().fbId = (string)dict["user_id"];
				UserDetails.GetInstance().fbAccessToken = (string)dict["access_token"];
				
				SendAuthentication();
			}
		}
	}

	/// <summary>
	/// Saves the Facebook details, starts server authentication without waiting for it, then calls
	/// OnEnable directly to reset the camera and rebuild the hut scene before setting the home
	/// state.
	/// </summary>
	void SendAuthentication()
	{
		UserDetails.GetInstance().SaveFbDetails();
		StartCoroutine(Server.instance.SendAuthenticationRequest());
		OnEnable();
		GameManager.GetInstance().SetGameState(GameManager.GameState.HOME_SCAPE);
	}
}
