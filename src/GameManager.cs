/*
 * Acts as the single persistent controller that steers the game between the home scene and a
 * fishing-location scene and runs the in-game state machine through SetGameState. On each scene
 * load it registers that scene's UI objects with ScreenManager. In the location scene,
 * LoadSpotPrefab builds the chosen spot, wires pause, badge and screenshot buttons to OnClick, and
 * starts above water. ToggleLocation then swaps the camera, fog, lighting and scenery between the
 * above-water and underwater views. Tackle wear is counted by UseUpItems and applied by
 * RemoveUsedUpItems, which strip worn items from the comma-separated purchase lists in
 * UserDetails. The same object also refills energy over time, shows popups and messages, and takes
 * screenshots in two steps: a coroutine first, then a capture in OnGUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Prime31;
using MeldeLia;
using Facebook.Unity;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Starts at NONE so the first real SetGameState call is never skipped by the same-state early
	/// return.
	/// </summary>
	public GameState currentState = GameState.NONE;
	/// <summary>
	/// Screen to open instead of the home screen the next time HOME_SCAPE is entered; SetGameState
	/// resets it to NONE after using it, and Pause_Map sets it before returning home.
	/// </summary>
	[HideInInspector] public ScreenManager.UIScreens screenToSet;

	private GameObject screenshotFishproLogo;
	[HideInInspector] public static Transform clickedBtnTransform;
	/// <summary>
	/// Holds the name of the last button passed to OnClick; many cases clear it, but the
	/// screenshot, badge and unmatched cases leave the name in place after OnClick returns.
	/// </summary>
	[HideInInspector] public static string clickedButton = string.Empty;
	/// <summary>
	/// Set by GetScreenPixels and consumed on the next OnGUI pass, so each request produces exactly
	/// one capture.
	/// </summary>
	private bool takeScreenshot;

	/// <summary>
	/// The first GameManager to run Awake; any later copy destroys itself, so every GetInstance
	/// call returns this object.
	/// </summary>
	private static GameManager instance;
	/// <summary>
	/// The next four fields are children of the instantiated spot prefab, found in LoadSpotPrefab;
	/// ToggleLocation toggles the scenery roots and reparents the camera under the look-at points.
	/// </summary>
	private GameObject onWater;
	private GameObject underWater;
	private Transform onWaterLookAt;
	private Transform underWaterLookAt;
	private Transform fishingRod;
	
	private CustomImage loadingBG;
	/// <summary>
	/// Seconds of scaled play time per energy point; OnApplicationPause uses the same 120 as a
	/// literal.
	/// </summary>
	private float energyReplenishDuration = 120f;
	/// <summary>
	/// Accumulates Time.deltaTime until it reaches energyReplenishDuration.
	/// </summary>
	private float energyTime = 0f;
	private string spotName;

	public GameObject fishBiteBubbles;

	/// <summary>
	/// The underwater fog and ambient values below are filled per location by
	/// SetUnderWaterFogSettings and pushed into RenderSettings by SetUnderWaterRenderSettings.
	/// </summary>
	[HideInInspector] public float fogDensity_uw;
	[HideInInspector] public Color ambientLightColor_uw;
	[HideInInspector] public Color fogColor_uw;
	[HideInInspector] public int fogStartDist_uw;
	[HideInInspector] public int fogEndDist_uw;

	[HideInInspector] public float fogDensity_ow;
	[HideInInspector] public Color ambientLightColor_ow;
	[HideInInspector] public Color fogColor_ow;
	[HideInInspector] public int fogStartDist_ow;
	[HideInInspector] public int fogEndDist_ow;

	[HideInInspector] public GameObject directionLight;
	
	private GameObject locationPrefab;
	private Transform popup;
	private Transform connectivityPopup;
	private Transform tournamentRewardPopup;
	private Text inGameMessage;
	private Transform pauseMenu;
	
	/// <summary>
	/// Static guard so OnLevelWasLoaded does its setup once per load; it is cleared just before
	/// each Application.LoadLevel call.
	/// </summary>
	[HideInInspector] public static bool isSceneLoaded = false;
	[HideInInspector] public GameObject loadingObj = null;
	/// <summary>
	/// Read by CheckIfTackleIsCorrect to decide whether to suggest a lighter line.
	/// </summary>
	[HideInInspector] public bool isProperLineUsed = false;
	[HideInInspector] public GameObject tutorial = null;
	[HideInInspector] public Transform canvasObj = null;
	[HideInInspector] public int fishCatchCountForInterstitialAd = 0;

	[HideInInspector] public Image focusEffect;
	
	/// <summary>
	/// Index of the bait last removed by DestroyBait, or -1; DestroyHook uses it to decide whether
	/// the hook goes too, and resets it.
	/// </summary>
	private int destroyedBait = -1;
	private bool isHookRequired = false;
	/// <summary>
	/// One-shot request that Update consumes during a tournament; it is set on app resume and on
	/// unpause.
	/// </summary>
	private bool getRemainingTimeFromServer;
	private Transform defaultPopup;
	private Transform badgeUnlockPopup;
	/// <summary>
	/// Lets the resume branch of OnApplicationPause set its flag only after a real pause.
	/// </summary>
	private bool isAppPaused = false;
	private Transform loadingPanel;
	private Transform screenshotPanel;
	/// <summary>
	/// The most recent capture, kept so ShareScreenShot can send it; OnGUI destroys it before
	/// making a new one.
	/// </summary>
	[HideInInspector] private Texture2D screenshotTexture;
	[HideInInspector] public bool forceDisplayStoreScreen = false;
	[HideInInspector] public bool animateHelpIcon;
    public EventSystem eventSystem;
	
	public enum GameState
	{
		LOGIN,
		HOME_SCAPE,
		IN_GAME,
		LOADING,
		LINE_SNAPPED,
		CAUGHT_FISH,
		LEVEL_UP,
		PAUSED,
		GAMEOVER,
		NONE
	}

	/***************************Awake, SetGameState (FIND_ALL_SCREENS SHOULD CALLED IN ALL SCENES)***********************************/
	void Awake()
	{
		// A copy arriving with a reloaded scene is destroyed at once, so only one instance
		// survives.
		if (instance != null)
		{
			DestroyImmediate(this.gameObject);
			return;
		}

		instance = this;
		// Keeps this object, and every field it caches, alive across Application.LoadLevel calls.
		DontDestroyOnLoad(this.gameObject);
	}

	public static GameManager GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// On pause it saves the session end time and schedules an energy-full notification. On resume
	/// it replenishes energy from the saved time and cancels that notification.
	/// </summary>
	void OnApplicationPause(bool isPaused)
	{
		if (isPaused)
		{
			// Sends an analytics event when the app is backgrounded before the tutorial is
			// finished.
			if (UserDetails.GetInstance().isTutorialComplete == 0)
				FlurryAndroid.logEvent ("Tutorial is not completed : enteredBackGround");

			ScreenManager.GetInstance().SendCurrentScreenFlurryEvent(": Entered background");
			
			isAppPaused = true;
			
			// Written with the invariant culture, so the saved text does not depend on the device
			// locale.
			PlayerPrefs.SetString("lastSessionEndTime", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));

			// Seconds until energy is full: each missing point takes 120 s. For example, max 10
			// and current 7 gives 3 * 120 = 360 s.
			int timeToCompleteEnergy = ((int) UserDetails.GetInstance().maxEnergy - (int) UserDetails.GetInstance().playerEnergy) * 120;		//energyReplenishDuration(2 mins)

			// Zero or less means energy is already full, so nothing is scheduled.
			if (timeToCompleteEnergy > 0)
				LocalNotification.SendNotification(1, timeToCompleteEnergy, "FishPro Extreme", "Your energy is full, Lets start fishing.", new Color32(0xff, 0x44, 0x44, 255), true, true, true, "");
		}
		else if (isAppPaused)
		{
			// Makes the next Update ask the server for tournament time once, if the player is in a
			// tournament.
			getRemainingTimeFromServer = true;
			isAppPaused = false;
		}

		// This block runs on every resume, including one with no recorded pause before it.
		if (! isPaused)
		{
			UserDetails.GetInstance().ReplenishEnergyBasedOnLastSession();
			LocalNotification.CancelNotification(1);
		}
	}
	
	/// <summary>
	/// Runs scene setup once per load. Scene index 1 gets the fishing spot; any other index is
	/// treated as the home scene and opens HOME_SCAPE.
	/// </summary>
	void OnLevelWasLoaded(int sceneNum)
	{
		if (isSceneLoaded)
			return;

		isSceneLoaded = true;
		if (sceneNum == 1)
		{
			LoadSpotPrefab();
		}
		else
		{
			FindAllScreens();
			SetGameState(GameState.HOME_SCAPE);
		}

        // The EventSystem is looked up by name again after each load, since the object found
        // belongs to the scene just loaded.
        eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
	}
	
	/// <summary>
	/// Runs once, because the instance persists. ScreenManager.Init must run before FindAllScreens
	/// registers screens with it.
	/// </summary>
	IEnumerator Start()
	{
        eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        // Builds the names of the selected hut and shack from the indices stored in UserDetails.
        GlobalVariables.GetInstance().selected_hutName = "Hut_" + UserDetails.GetInstance().currentHomeScapeNo;
		GlobalVariables.GetInstance().selected_shackName = "Shack_" + UserDetails.GetInstance().currentShackNo;

		ScreenManager.GetInstance().Init();
		FindAllScreens();

		// DownloadRodDetails is called first, because it has to be completed to load baits.
		yield return StartCoroutine(Server.instance.DownloadRodDetails());
		
		// Background that OnGUI draws whenever the state is LOADING.
		loadingBG = new CustomImage();
        loadingBG.Init(new Rect(0, 0, 768, 1024), "Textures/loading", false);
		
		FB.Init(null, null, null);
		GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, true);
		
		PrivadorAds.GetInstance().ShowBanner();

		Transform defaultPopup = Resources.Load("Prefabs/Popup", typeof(Transform)) as Transform;

		// Clears any pending energy notification at launch.
		LocalNotification.CancelNotification(1);
	}
	/***************************End Awake, SetGameState***********************************/



	/***************************FindAllScreens***********************************/
	public void FindAllScreens()
	{
		// Registers the home scene's UI objects with ScreenManager. GameObject.Find only returns
		// active objects, while canvas FindChild also reaches inactive children. A missing object
		// throws at .gameObject.
		screenshotFishproLogo = Camera.main.transform.FindChild("FishProScreenShotLogo").gameObject;
		screenshotFishproLogo.SetActive(false);

		canvasObj = GameObject.Find("Canvas").transform;

		GameObject screenObj = GameObject.Find("UI_AvatarSelection");
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.AVATAR, screenObj);

		screenObj = canvasObj.FindChild("Stats").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.BADGES, screenObj);
		
		screenObj = canvasObj.FindChild("Gifts").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.GIFTS, screenObj);

		screenObj = canvasObj.FindChild("HomeScapeUI").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.HOME_SCAPE, screenObj);

		// Cached for ShowLoadingPanel and IsLoadingPanelVisible.
		loadingPanel = canvasObj.FindChild("LoadingPanel");
		// Needs canvasObj, which is assigned above, to find the screenshot panel.
		AssignScreenshotButtonEvents();

		// The outer Aquarium object is found in the scene; the child of the same name is what gets
		// registered.
		GameObject refObj = GameObject.Find("Aquarium");
		GameObject aquariumObj = refObj.transform.FindChild("Aquarium").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.AQUARIUM, aquariumObj);
		
		screenObj = canvasObj.FindChild("Customization").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.HOMESCAPESELECTION, screenObj);
		
		screenObj = GameObject.Find("UI_Inventory");
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.INVENTORY, screenObj);
		
		screenObj = canvasObj.FindChild("LeaderboardUI").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.LEADERBOARD, screenObj);
		
		screenObj = canvasObj.Find("Map").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.MAP_SELECTION, screenObj);
		
		screenObj = canvasObj.FindChild("Settings").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.SETTINGS, screenObj);
		
		screenObj = canvasObj.FindChild("Store").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.STORE, screenObj);
		
		screenObj = canvasObj.FindChild("Tournament").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.TOURNAMENT, screenObj);
		
		screenObj = canvasObj.FindChild("Login").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.LOGIN, screenObj);
		
		screenObj = GameObject.Find("UI_HelpMeFish");
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.HELP_ME_FISH, screenObj);

		screenObj = canvasObj.FindChild("Credits").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.CREDITS, screenObj);

		screenObj = canvasObj.FindChild("FriendsScreen").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.FRIENDS, screenObj);

		screenObj = canvasObj.FindChild("MountScreen").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.MOUNT_UI, screenObj);

		screenObj = canvasObj.FindChild("MailBox").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.MAIL_BOX, screenObj);
	}
	/***************************End FindAllScreens***********************************/
	
	/***** Update ******/
	void Update()
	{
		// Refreshes tournament time once per request, then clears the flag.
		if (GlobalVariables.GetInstance().isInTournament && getRemainingTimeFromServer)
		{
			TournamentManager.GetInstance().GetTimeRemainingFromServer();
			getRemainingTimeFromServer = false;
		}

		// Uses scaled time, so the energy timer stops while PAUSED sets timeScale to 0.
		ReplenishEnergy();
	}
	/***** Update ******/


	/**** ON CLICK *****/
	public void OnClick(string buttonName) {
		// global effects for all button clicks.
		SoundHandler._instance.PlayButtonSfx();
		// Stored before the switch. Cases that do not clear it leave this name in the static
		// field.
		clickedButton = buttonName;
		
		switch(buttonName) {
			case "Quit_Game":
				clickedButton = string.Empty;
				Application.Quit();
				break;
			case "UserDetails_Retry":
				Server.instance.SendDetailsToServer();
				clickedButton = string.Empty;
				break;
			case "ShareScreenShot":
				// Hides the panel, then hands the texture captured in OnGUI to the share manager.
				screenshotPanel.gameObject.SetActive(false);
				FBShareManager.GetInstance().ShareScreenshot(screenshotTexture);
				break;
			case "CloseScreenshot":
				screenshotPanel.gameObject.SetActive(false);
				break;
			case "Version_ok":
				clickedButton = string.Empty;
				Application.Quit();
				break;
			case "Badge_Collect":
				badgeUnlockPopup.gameObject.SetActive(false);
				break;
			case "ViewBadges":
				ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.BADGES, false);
				badgeUnlockPopup.gameObject.SetActive(false);
				break;
			// Both popup buttons fall through to the same close action.
			case "Popup_cancel":
			case "Popup_ok":
				clickedButton = string.Empty;
				RemovePopup();
				break;
				
			// PAUSE MENU
			case "Pause_Settings":
				clickedButton = string.Empty;
				ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.SETTINGS, false);
				break;
			case "Pause_Store":
				clickedButton = string.Empty;
				ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.STORE, false);
				break;
			case "Pause_FishStats":
				clickedButton = string.Empty;
				ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.BADGES, false);
				break;
			case "Pause_Resume":
				clickedButton = string.Empty;
				UnPauseGame();
				break;
			case "Pause_MainMenu":
				clickedButton = string.Empty;
				// PAUSED set timeScale to 0; it must go back to 1 before the scene changes.
				Time.timeScale = 1;
				pauseMenu.gameObject.SetActive(false);
				// LOADING makes OnGUI draw the loading background during the scene switch.
				SetGameState(GameState.LOADING);

				// The spot instance is destroyed and the guard cleared before loading, so
				// OnLevelWasLoaded sets up the home scene afresh.
				DestroyLocation();
				isSceneLoaded = false;
				Application.LoadLevel("Location_01");
				break;
			case "Pause_Map":
				clickedButton = string.Empty;
				// SetGameState(HOME_SCAPE) in the home scene will open the map instead of the home
				// screen; otherwise this case matches Pause_MainMenu.
				screenToSet = ScreenManager.UIScreens.MAP_SELECTION;
				Time.timeScale = 1;
				pauseMenu.gameObject.SetActive(false);
				SetGameState(GameState.LOADING);
				
				DestroyLocation();
				isSceneLoaded = false;
				Application.LoadLevel("Location_01");
				break;
			// Each Retry case below restarts one server download coroutine and closes the error
			// popup that offered it.
			case "Authenticate_Retry":
				clickedButton = string.Empty;
				StartCoroutine(Server.instance.SendAuthenticationRequest());
				RemovePopup();
				break;
			case "RodDetails_Retry":
				clickedButton = string.Empty;
				StartCoroutine(Server.instance.DownloadRodDetails());
				RemovePopup();
				break;
			case "LineDetails_Retry":
				clickedButton = string.Empty;
				StartCoroutine(Server.instance.DownloadLineDetails());
				RemovePopup();
				break;
			case "HookDetails_Retry":
				clickedButton = string.Empty;
				StartCoroutine(Server.instance.DownloadHookDetails());
				RemovePopup();
				break;
			case "FoodDetails_Retry":
				clickedButton = string.Empty;
				StartCoroutine(Server.instance.DownloadFoodDetails());
				RemovePopup();
				break;
			case "BaitDetails_Retry":
				clickedButton = string.Empty;
				StartCoroutine(Server.instance.DownloadBaitDetails());
				RemovePopup();
				break;
			case "FishDetails_Retry":
				clickedButton = string.Empty;
				StartCoroutine(Server.instance.DownloadFishDetails());
				RemovePopup();
				break;
			case "LocationDetails_Retry":
				clickedButton = string.Empty;
				StartCoroutine(Server.instance.DownloadLocationDetails());
				RemovePopup();
				break;
			case "LevelupDetails_Retry":
				clickedButton = string.Empty;
				StartCoroutine(Server.instance.DownloadLevelUpdDetails());
				RemovePopup();
				break;
			case "IAPDetails_Retry":
				clickedButton = string.Empty;
				StartCoroutine(Server.instance.DownloadIAPDetails());
				RemovePopup();
				break;
			case "SettingsDetails_Retry":
				clickedButton = string.Empty;
				StartCoroutine(Server.instance.DownloadSettingDetails());
				RemovePopup();
				break;
			case "PropertyDetails_Retry":
				clickedButton = string.Empty;
				StartCoroutine(Server.instance.DownloadPropertyDetails());
				RemovePopup();
				break;
		}
	}


	/****** PAUSE METHODS ******/
	public void UnPauseGame()
	{
		// Reverses what PAUSED did, then asks Update for a fresh tournament time.
		Time.timeScale = 1;
		ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.IN_GAME).transform.GetComponent<InGameUI>().SetPauseBtnActive(true);
		SetGameState(GameState.IN_GAME);
		pauseMenu.gameObject.SetActive(false);

		getRemainingTimeFromServer = true;
	}
	/****** PAUSE METHODS ******/


	/******* ENERGY ******/
	private void ReplenishEnergy()
	{
		// Adds one energy point for every 120 s of scaled time. For example, at 60 fps about 7200
		// frames pass before a point is added; the leftover fraction is dropped on reset.
		energyTime += Time.deltaTime;
		
		if (energyTime >= energyReplenishDuration)
		{
			energyTime = 0;
			UserDetails.GetInstance().AddEnergy(1);
		}
	}
	/******* ENERGY ******/
	
	
	void OnGUI()
	{
		// Draws the loading background on every GUI pass while the state is LOADING.
		if (currentState == GameState.LOADING)
		{
			loadingBG.DrawGUI();
		}

		// Second half of a screenshot. TakeScreenShot set up the view and GetScreenPixels raised
		// this flag, so ReadPixels here copies the full screen from its lower-left corner.
		if (takeScreenshot)
		{
			takeScreenshot = false;
			
			int width = Screen.width;
			int height = Screen.height;
			
			// A new RGB24 texture with no alpha is made for every shot, sized to the current
			// screen; the previous shot's texture and sprite go first.
			if (screenshotTexture != null)
			{
				Destroy(screenshotTexture);
				Destroy(screenshotPanel.FindChild("Image").GetComponent<Image>().sprite);
			}
			screenshotTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
			screenshotTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			screenshotTexture.Apply();
			
			Rect spriteRect = new Rect(0, 0, screenshotTexture.width, screenshotTexture.height);
			Image screenshot = screenshotPanel.FindChild("Image").GetComponent<Image>();
			// A pivot of Vector2.zero anchors the sprite at its lower-left corner.
			screenshot.sprite = Sprite.Create(screenshotTexture, spriteRect, Vector2.zero);

			screenshotPanel.gameObject.SetActive(true);
			// TakeScreenShot hid the canvas for non-result shots; it is shown again after the
			// capture along with the preview panel.
			canvasObj.gameObject.SetActive(true);

			screenshotFishproLogo.SetActive(false);

			// Restores the result-screen heading and buttons that TakeScreenShot hid for the
			// capture.
			if (currentState == GameState.GAMEOVER)
			{
				GameObject resultScreen = ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.RESULTSCREEN);
				resultScreen.transform.FindChild("HeadingText").gameObject.SetActive(true);
				resultScreen.transform.FindChild("Panel/FbShare").gameObject.SetActive(true);
				resultScreen.transform.FindChild("Panel/ScreenShot").gameObject.SetActive(true);
			}
		}
	}
	/***************************End OnGui***********************************/
	
	/***************************Various Methods***********************************/
	public void ToggleLocation(bool isUnderWater)
	{
		// Switches to the underwater view: tournament timer and ambient sound off, fog on, light
		// off, camera moved under underWaterLookAt, and bait path computed. The else branch
		// reverses this and returns to the rod.
		if (isUnderWater)
		{
			if (GlobalVariables.GetInstance().isInTournament)
				TournamentManager.GetInstance().tournamentTimer.gameObject.SetActive(false);

			GameObject audioSrcObj = GameObject.Find("AmbientSounds");
			// The ambient object's first child is silenced underwater and re-enabled above water.
			audioSrcObj.transform.GetChild(0).gameObject.SetActive(false);

			// Make changes to Graphic settings, enable underwater fogEffect.
			SetUnderWaterRenderSettings();

			if (directionLight)
			{
				directionLight.SetActive(false);
			}

			GlobalVariables.GetInstance().isUnderWaterEnabled = true;
			GlobalVariables.GetInstance().isOnWater = false;
			// The camera is parented two levels under underWaterLookAt, with its local transform
			// zeroed, so it sits exactly at that point.
			Camera.main.transform.parent = underWaterLookAt.GetChild(0).GetChild(0).gameObject.transform;
			Camera.main.transform.localRotation = Quaternion.identity;
			Camera.main.transform.localPosition = Vector3.zero;

			Camera.main.transform.FindChild("FishingRod").gameObject.SetActive(false);

			if (GlobalVariables.GetInstance().bait != null)
				GlobalVariables.GetInstance().bait.gameObject.SetActive(true);

			// Viewport (0, 1) is the top-left corner; at depth 15 this gives the bait's start
			// point in world space.
			GlobalVariables.GetInstance().baitStartPos = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 15));
			
			SetActiveRecursively(onWater, false);
			SetActiveRecursively(underWater, true);
			
			GlobalVariables.GetInstance().baitEndPos = locationPrefab.transform.FindChild ("underWaterLookAt_E").position;
			// The end point takes the start's z, so the bait travels in a plane of constant z.
			GlobalVariables.GetInstance().baitEndPos.z = GlobalVariables.GetInstance().baitStartPos.z;
			GlobalVariables.GetInstance().bait.transform.position = GlobalVariables.GetInstance().baitStartPos;
			
			// Two opposite unit vectors along the start-to-end path.
			GlobalVariables.GetInstance().baitPosDir = Vector3.Normalize(GlobalVariables.GetInstance().baitEndPos - GlobalVariables.GetInstance().baitStartPos);
			GlobalVariables.GetInstance().baitNegDir = Vector3.Normalize(GlobalVariables.GetInstance().baitStartPos - GlobalVariables.GetInstance().baitEndPos);
			
			// The camera follows vertically between the look-at height and the bait end height.
			Camera.main.GetComponent<CameraController>().followStartY = underWaterLookAt.position.y;
			Camera.main.GetComponent<CameraController>().followLimitY = GlobalVariables.GetInstance().baitEndPos.y;
			
			FishManager.GetInstance().LoadSpawnPoints();

			// Analytics
			FlurryAndroid.logEvent(XMLDetails.GetInstance().baits[UserDetails.GetInstance().selectedBait].displayName + "_Bait Used");
			FlurryAndroid.logEvent("Time_To_Catch_Fish", true);

			// Gives the player 3 seconds underwater before the tackle hint appears.
			Invoke("CheckIfTackleIsCorrect", 3f);

			isHookRequired = XMLDetails.GetInstance().baits[UserDetails.GetInstance().selectedBait].isHookRequired;
			ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.IN_GAME).transform.GetComponent<InGameUI>().EnableUI(false);
		}
		else
		{
			// The cast button is shown again only in button-casting mode, and only when no fish is
			// hooked.
			if (UserDetails.GetInstance().castingStatus == "BUTTON" && ! FishManager.GetInstance().isHooked)
				Camera.main.transform.FindChild("FishingRod").GetChild(0).GetComponent<RodMovement>().DisplayCastButton();

			GameObject audioSrcObj = GameObject.Find("AmbientSounds");
			audioSrcObj.transform.GetChild(0).gameObject.SetActive(true);

			// Revert to normal, i.e disable underwater fogEffect.
			SetOverWaterRenderSettings();

			if (GlobalVariables.GetInstance().bait != null)
				GlobalVariables.GetInstance().bait.gameObject.SetActive(false);

			if (directionLight)
			{
				directionLight.SetActive(true);
			}
			
			GlobalVariables.GetInstance().isOnWater = true;
			GlobalVariables.GetInstance().isUnderWaterEnabled = false;
			
			SetActiveRecursively(onWater, true);
			SetActiveRecursively(underWater, false);

			Camera.main.transform.FindChild ("FishingRod").gameObject.SetActive (true);
			Camera.main.transform.FindChild ("FishingRod").GetChild(0).GetComponent<RodMovement>().rope.SetActive(false);

			// SetParent with false keeps local values, so the camera's local position is then
			// zeroed onto onWaterLookAt, and its rotation is restored from before the cast.
			Camera.main.transform.SetParent(onWaterLookAt, false);
			Camera.main.transform.eulerAngles = Camera.main.GetComponent<CameraController>().camRotationBeforeCasting;
			Camera.main.transform.localPosition = Vector3.zero;

			// With a fish hooked, the catch meter is shown instead of the regular in-game UI.
			if (! FishManager.GetInstance().isHooked)
			{
				fishingRod.GetChild(0).GetComponent<RodMovement>().PlayIdleAnim();
				
				GameObject inGameScreen = ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.IN_GAME);
				inGameScreen.transform.GetComponent<InGameUI>().EnableUI(true);
			}
			else
			{
				GetInstance().canvasObj.FindChild("FishCatchMeter").gameObject.SetActive(true);
			}

			// Stops the vibration animation 0.4 s after surfacing.
			StartCoroutine(GetInstance().StopCameraAnimation("CameraVibration", 0.4f));
		}
	}

	/// <summary>
	/// Sets the state and runs its entry actions. Asking for the current state does nothing, so
	/// entry actions never repeat back to back.
	/// </summary>
	public void SetGameState(GameState state)
	{
		if (currentState == state)
			return;

		currentState = state;

		switch (state)
		{
		case GameState.LOGIN:
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.LOGIN, false);
			break;

		case GameState.HOME_SCAPE:
			SoundManager._instance.PlayBG("Sounds/music_mainscreen");
			
			if (GlobalVariables.GetInstance().isInTournament)
				GlobalVariables.GetInstance().isInTournament = false;
			
			// When screenToSet holds its enum's zero value, the home screen opens. Otherwise the
			// requested screen opens, and screenToSet resets to NONE so the choice is used once.
			if (screenToSet == 0)
			{
				ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOME_SCAPE, false);
			}
			else
			{
				ScreenManager.GetInstance().SetUIScreen(screenToSet, false);
				screenToSet = ScreenManager.UIScreens.NONE;
			}
			
			break;

		case GameState.CAUGHT_FISH:
			// Updates the caught species' record. For example, a stored max of 3.2 and a catch of
			// 4.0 sets the max to 4.0, adds 4.0 to the total, and adds 1 to the count.
			int caughtFishId = FishManager.GetInstance().caughtFishId;

			if (FishManager.GetInstance().caughtFishWeight > XMLDetails.GetInstance().fishes[caughtFishId].maxWeightCaught)				
				XMLDetails.GetInstance().fishes[caughtFishId].maxWeightCaught = FishManager.GetInstance().caughtFishWeight;

			XMLDetails.GetInstance().fishes[caughtFishId].totalWeightCaught += FishManager.GetInstance().caughtFishWeight;
			XMLDetails.GetInstance().fishes[caughtFishId].catchCount += 1;
			
			ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.IN_GAME).transform.GetComponent<InGameUI>().EnableUI(false);
			// Moves straight on to GAMEOVER, so CAUGHT_FISH never stays the current state.
			SetGameState(GameState.GAMEOVER);
			break;

		case GameState.GAMEOVER:
			FishManager.GetInstance().isFishAttracted = false;

			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.RESULTSCREEN, false);
			break;

		case GameState.PAUSED:
			// Freezes scaled time, including the energy timer, until UnPauseGame restores it.
			Time.timeScale = 0;

			ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.IN_GAME).transform.GetComponent<InGameUI>().SetPauseBtnActive(false);

			pauseMenu.gameObject.SetActive(true);
			break;

		case GameState.LEVEL_UP:
			// Fetches new quests from the server while the level-up screen opens.
			StartCoroutine(QuestManager.GetInstance().GetQuestFromServer());
			
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.LEVEL_UP, false);
			break;

		case GameState.IN_GAME:
			// Shows a pending badge unlock each time play resumes.
			CheckForBadgeUnlock();
			break;
		}
	}

	/// <summary>
	/// Counts one use of each tackle piece after a catch. Only items with a positive limit are
	/// counted, and the hook only when the bait needs one.
	/// </summary>
	public void UseUpItems()
	{
		if (XMLDetails.GetInstance().baits[UserDetails.GetInstance().selectedBait].usageLimit > 0)
		{
			XMLDetails.GetInstance().baits[UserDetails.GetInstance().selectedBait].usageCount++;
		}

		if (XMLDetails.GetInstance().baits[UserDetails.GetInstance().selectedBait].isHookRequired &&
		    XMLDetails.GetInstance().hooks[UserDetails.GetInstance().selectedHook].usageLimit > 0)
		{
			XMLDetails.GetInstance().hooks[UserDetails.GetInstance().selectedHook].usageCount++;
		}

		if (XMLDetails.GetInstance().reels[UserDetails.GetInstance().selectedReel].maxNoOfFishes > 0)
		{
			XMLDetails.GetInstance().reels[UserDetails.GetInstance().selectedReel].noOfFishes++;
		}

		if (XMLDetails.GetInstance().rods[UserDetails.GetInstance().selectedRod].maxNoOfFishes > 0)
		{
			XMLDetails.GetInstance().rods[UserDetails.GetInstance().selectedRod].noOfFishes++;
		}
	}
	
	/// <summary>
	/// Removes any rod, reel, hook or bait whose count has reached its limit; a limit of -1 skips
	/// the check. For example, a rod with maxNoOfFishes 5 and noOfFishes 5 is removed, and its
	/// count resets.
	/// </summary>
	public void RemoveUsedUpItems()
	{
		int maxNoOfFishes = 0;
		int noOfFishes = 0;

		if (UserDetails.GetInstance().selectedRod != -1)
		{
			maxNoOfFishes = XMLDetails.GetInstance().rods[UserDetails.GetInstance().selectedRod].maxNoOfFishes;
			noOfFishes = XMLDetails.GetInstance().rods[UserDetails.GetInstance().selectedRod].noOfFishes;
			
			if (maxNoOfFishes != -1 && noOfFishes >= maxNoOfFishes)
			{
				XMLDetails.GetInstance().rods[UserDetails.GetInstance().selectedRod].noOfFishes = 0;
				
				// The trailing comma is trimmed before splitting. For example, "0,3,5," becomes
				// ["0","3","5"], and RemoveItem rebuilds the list without the selected id.
				string purchasedRods = UserDetails.GetInstance().purchasedRods.TrimEnd(',');
				char[] delimiters = { ',' };
				string[] arr = purchasedRods.Split(delimiters);
				UserDetails.GetInstance().purchasedRods = UserDetails.GetInstance().RemoveItem(UserDetails.GetInstance().selectedRod, arr);
				
				// The name is read before the selection is reset, so the popup names the worn
				// item; the rod then falls back to index 0.
				string name = XMLDetails.GetInstance().rods[UserDetails.GetInstance().selectedRod].displayName;
				ShowPopup(name + " Rod wore out and has been removed from inventory", true);
				
				UserDetails.GetInstance().selectedRod = 0;
				GlobalVariables.GetInstance().isNeedTOChangeRod = true;
			}
		}
		
		if (UserDetails.GetInstance().selectedReel != -1)
		{
			maxNoOfFishes = XMLDetails.GetInstance().reels[UserDetails.GetInstance().selectedReel].maxNoOfFishes;
			noOfFishes = XMLDetails.GetInstance().reels[UserDetails.GetInstance().selectedReel].noOfFishes;
			
			if (maxNoOfFishes != -1 && noOfFishes >= maxNoOfFishes)
			{
				XMLDetails.GetInstance().reels[UserDetails.GetInstance().selectedReel].noOfFishes = 0;
				
				string purchasedReels = UserDetails.GetInstance().purchasedReels.TrimEnd(',');
				char[] delimiters = { ',' };
				string[] arr = purchasedReels.Split(delimiters);
				UserDetails.GetInstance().purchasedReels = UserDetails.GetInstance().RemoveItem(UserDetails.GetInstance().selectedReel, arr);
				
				string name = XMLDetails.GetInstance().reels[UserDetails.GetInstance().selectedReel].displayName;
				ShowPopup(name + " Line wore out and has been removed from inventory", true);
				
				UserDetails.GetInstance().selectedReel = 0;
			}
		}
		
		if (UserDetails.GetInstance().selectedHook != -1)
		{
			maxNoOfFishes = XMLDetails.GetInstance().hooks[UserDetails.GetInstance().selectedHook].usageLimit;
			noOfFishes = XMLDetails.GetInstance().hooks[UserDetails.GetInstance().selectedHook].usageCount;
			
			if (maxNoOfFishes != -1 && noOfFishes >= maxNoOfFishes)
			{
				XMLDetails.GetInstance().hooks[UserDetails.GetInstance().selectedHook].usageCount = 0;
				
				string purchasedHooks = UserDetails.GetInstance().purchasedHooks.TrimEnd(',');
				char[] delimiters = { ',' };
				string[] arr = purchasedHooks.Split(delimiters);
				UserDetails.GetInstance().purchasedHooks = UserDetails.GetInstance().RemoveItem(UserDetails.GetInstance().selectedHook, arr);
				
				string name = XMLDetails.GetInstance().hooks[UserDetails.GetInstance().selectedHook].displayName;
				ShowPopup(name + " Hook wore out and has been removed from inventory", true);
				
				// The hook stays selected if its id still appears in the rebuilt list; otherwise
				// it falls back to 0.
				List<string> removeList = new List<string>(UserDetails.GetInstance().purchasedHooks.TrimEnd(',').Split(delimiters));
				
				if (removeList.IndexOf(UserDetails.GetInstance().selectedHook.ToString()) == -1)
				{
					UserDetails.GetInstance().selectedHook = 0;
				}
			}
		}
		
		if (UserDetails.GetInstance().selectedBait != -1)
		{
			// Hooks and baits use usageLimit and usageCount, while rods and reels use
			// maxNoOfFishes and noOfFishes.
			maxNoOfFishes = XMLDetails.GetInstance().baits[UserDetails.GetInstance().selectedBait].usageLimit;
			noOfFishes = XMLDetails.GetInstance().baits[UserDetails.GetInstance().selectedBait].usageCount;
			
			if (maxNoOfFishes != -1 && noOfFishes >= maxNoOfFishes)
			{
				XMLDetails.GetInstance().baits[UserDetails.GetInstance().selectedBait].usageCount = 0;
				
				string purchasedBaits = UserDetails.GetInstance().purchasedBaits.TrimEnd(',');
				char[] delimiters = { ',' };
				string[] arr = purchasedBaits.Split(delimiters);
				UserDetails.GetInstance().purchasedBaits = UserDetails.GetInstance().RemoveItem(UserDetails.GetInstance().selectedBait, arr);
				
				string name = XMLDetails.GetInstance().baits[UserDetails.GetInstance().selectedBait].displayName;
				
				List<string> removeList = new List<string>(UserDetails.GetInstance().purchasedBaits.TrimEnd(',').Split(delimiters));
				
				if (removeList.IndexOf(UserDetails.GetInstance().selectedBait.ToString()) == -1)
				{
					// With no copy left, the bait selection becomes -1, and LoadBait then leaves
					// no bait object.
					UserDetails.GetInstance().selectedBait = -1;
				}
				
				LoadBait();
			}
		}
	}
	
	/// <summary>
	/// Shows the badge popup for the caught fish when GlobalVariables holds a tier: 0 is bronze, 1
	/// silver, 2 gold, and -1 none. The tier is reset to -1, so each unlock is shown once.
	/// </summary>
	public void CheckForBadgeUnlock()
	{
		if (GlobalVariables.GetInstance().badgeUnlocked != -1)
		{
			string badge = string.Empty;
			int badgeLevel = GlobalVariables.GetInstance().badgeUnlocked;
			badgeUnlockPopup.gameObject.SetActive(true);

			if (badgeLevel != -1)
			{
				switch (badgeLevel)
				{
				case 0:
					badgeUnlockPopup.FindChild("Panel/Badge").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Badges/bronze medal");
					// The coin value is the caught species' reward for that tier.
					badgeUnlockPopup.FindChild("Panel/CoinsImg/CoinsValue").GetComponent<Text>().text = XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].bronzeBadgeReward.ToString();
					badgeUnlockPopup.FindChild("Panel/BadgeText/Text").GetComponent<Text>().text = "BRONZE";
					break;
				case 1:
					badgeUnlockPopup.FindChild("Panel/Badge").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Badges/silver-medal");
					badgeUnlockPopup.FindChild("Panel/CoinsImg/CoinsValue").GetComponent<Text>().text = XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].silverBadgeReward.ToString();
					badgeUnlockPopup.FindChild("Panel/BadgeText/Text").GetComponent<Text>().text = "SILVER";
					break;
				case 2:
					badgeUnlockPopup.FindChild("Panel/Badge").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Badges/gold-medal");
					badgeUnlockPopup.FindChild("Panel/CoinsImg/CoinsValue").GetComponent<Text>().text = XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].goldBadgeReward.ToString();
					badgeUnlockPopup.FindChild("Panel/BadgeText/Text").GetComponent<Text>().text = "GOLD";
					break;
				}

				badgeUnlockPopup.FindChild("Panel/FishIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Fishes/" + XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].name);
				badgeUnlockPopup.FindChild("Panel/FishName").GetComponent<Text>().text = XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].displayName;
			}

			GlobalVariables.GetInstance().badgeUnlocked = -1;
		}
	}

	/// <summary>
	/// Invoked 3 s after going underwater. It suggests a new bait if no available species accepts
	/// the selected one, or else a lighter line if isProperLineUsed is false.
	/// </summary>
	private void CheckIfTackleIsCorrect()
	{
		bool isRightBate = false;

		List<FishManager.Species> availableSpecies = FishManager.GetInstance().GetAvailableSpecies();

		// The loop does not stop early; any match sets the flag.
		for (int i = 0; i < availableSpecies.Count; i++)
		{
			int fishIndex = (int) availableSpecies[i].fishtype;
			if (XMLDetails.GetInstance().fishes[fishIndex].reqBaits.Contains(UserDetails.GetInstance().selectedBait))
				isRightBate = true;
		}

		if (! isRightBate)
		{
			animateHelpIcon = true;
			// ShowPopup ignores this when another popup is already open.
			ShowPopup("Try different bait or lure.", true);
		}
		else if (! isProperLineUsed)
		{
			animateHelpIcon = true;
			ShowPopup("Try Lighter Line", true);
		}
	}

	/// <summary>
	/// Removes the selected bait from the purchase list, except the default bait 0 or no bait (-1).
	/// It records the index so a later DestroyHook call can remove the hook too.
	/// </summary>
	public void DestroyBait(bool destroyBait = false)
	{
		if (UserDetails.GetInstance().selectedBait == 0 || UserDetails.GetInstance().selectedBait == -1)
			return;

		XMLDetails.GetInstance().baits[UserDetails.GetInstance().selectedBait].usageCount = 0;
		
		string purchasedBaits = UserDetails.GetInstance().purchasedBaits.TrimEnd(',');
		char[] delimiters = { ',' };
		string[] arr = purchasedBaits.Split(delimiters);
		UserDetails.GetInstance().purchasedBaits = UserDetails.GetInstance().RemoveItem(UserDetails.GetInstance().selectedBait, arr);
		
		destroyedBait = UserDetails.GetInstance().selectedBait;
		
		List<string> removeList = new List<string>(UserDetails.GetInstance().purchasedBaits.TrimEnd(',').Split(delimiters));
		
		if (removeList.IndexOf(UserDetails.GetInstance().selectedBait.ToString()) == -1)
			UserDetails.GetInstance().selectedBait = -1;
		
		LoadBait();
	}
	
	/// <summary>
	/// Removes the selected hook only after DestroyBait removed a bait that needs a hook, and never
	/// the default hook 0; clearing destroyedBait makes a second call do nothing.
	/// </summary>
	public void DestroyHook()
	{
		if (destroyedBait == -1 || ! XMLDetails.GetInstance().baits[destroyedBait].isHookRequired)
			return;

		if (UserDetails.GetInstance().selectedHook == 0)
			return;

		destroyedBait = -1;

		XMLDetails.GetInstance().hooks[UserDetails.GetInstance().selectedHook].usageCount = 0;

		string purchasedHooks = UserDetails.GetInstance().purchasedHooks.TrimEnd(',');
		char[] delimiters = { ',' };
		string[] arr = purchasedHooks.Split(delimiters);
		UserDetails.GetInstance().purchasedHooks = UserDetails.GetInstance().RemoveItem(UserDetails.GetInstance().selectedHook, arr);
		
		List<string> removeList = new List<string>(UserDetails.GetInstance().purchasedHooks.TrimEnd(',').Split(delimiters));
		
		if (removeList.IndexOf(UserDetails.GetInstance().selectedHook.ToString()) == -1)
			UserDetails.GetInstance().selectedHook = 0;

		isHookRequired = false;
	}
	
	/// <summary>
	/// Rebuilds the bait object for the current selection. The old one is removed with
	/// DestroyImmediate, so the reference is gone before a new one is made.
	/// </summary>
	public void LoadBait()
	{
		GlobalVariables.GetInstance().isNeedTOChangeBait = true;

		if (GlobalVariables.GetInstance().bait)
			DestroyImmediate(GlobalVariables.GetInstance().bait.gameObject);

		if (UserDetails.GetInstance().selectedBait == -1)
			return;
			
		// The prefab path uses the BaitTypes enum name for the selected index.
		GameObject prefab = Resources.Load ("Prefabs/Baits/" + (XMLDetails.BaitTypes) UserDetails.GetInstance().selectedBait) as GameObject;
		GameObject bait = Instantiate(prefab) as GameObject;
		GlobalVariables.GetInstance().bait = bait.transform;

		// Created inactive; ToggleLocation(true) activates it when going underwater.
		bait.SetActive(false);
	}
	
	public void LoadReel()
	{
	}
	
	public void LoadRod()
	{
		// The texture path ends with the selected rod index.
		GlobalVariables.GetInstance().customizableRod.GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load("Textures/Rods/Textures" + UserDetails.GetInstance().selectedRod);
	}
	
	public GameState GetGameState()
	{
		return currentState;
	}
	
	public void GameOver()
	{
		SetGameState(GameState.GAMEOVER);
	}
	
	/// <summary>
	/// Toggles only the given object, skipping null; its children follow through activeInHierarchy.
	/// </summary>
	public void SetActiveRecursively(GameObject go, bool active, bool isNeedToDoRecursively = true)
	{
		if (go)
		{
			go.SetActive(active);
		}
	}

	public void SetLayerRecursively(GameObject go, int layerNumber)
	{
		// GetComponentsInChildren includes the root and, with true, inactive children, so every
		// object in the tree gets the layer.
		foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
		{
			trans.gameObject.layer = layerNumber;
		}
	}

	/// <summary>
	/// Sets up the location scene. It instantiates the spot named by spotToBeLoaded, caches its
	/// scenery and look-at points, registers the in-game screens, wires buttons to OnClick, and
	/// ends in the above-water view.
	/// </summary>
	public void LoadSpotPrefab()
	{
		canvasObj = GameObject.Find("Canvas").transform;
		GlobalVariables.GetInstance().isOnWater = true;
		
		GameObject prefab = (GameObject) Resources.Load ("Prefabs/Locations/" + GlobalVariables.GetInstance().spotToBeLoaded);

		screenshotFishproLogo = Camera.main.transform.FindChild("FishProScreenShotLogo").gameObject;
		screenshotFishproLogo.SetActive(false);

		locationPrefab = Instantiate(prefab) as GameObject;
		
		// These four lookups need the exact child names inside the spot prefab.
		onWater = locationPrefab.transform.FindChild("OnWater").gameObject;
		underWater = locationPrefab.transform.FindChild("UnderWater").gameObject;
		
		onWaterLookAt = locationPrefab.transform.FindChild("onWaterLookAt");
		underWaterLookAt = locationPrefab.transform.FindChild("underWaterLookAt");

		SetGameState(GameState.IN_GAME);
		
		GameObject screenObj = canvasObj.FindChild("InGame").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.IN_GAME, screenObj);

		if (Camera.main.transform.FindChild("FishingRod"))
			Camera.main.transform.FindChild("FishingRod").gameObject.SetActive(true);
		ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.IN_GAME, false);
		
		directionLight = GameObject.Find ("Directional light");
		AssignScreenshotButtonEvents();

		// Badge unlock popup
		badgeUnlockPopup = canvasObj.FindChild("BadgeUnlock");
		Button collect = badgeUnlockPopup.FindChild("Panel/Badge_Collect").GetComponent<Button>();
		// Each listener captures its own local Button and passes its name to OnClick, which
		// dispatches on that name.
		collect.onClick.AddListener(() => { OnClick(collect.name); });
		
		Button viewBadges = badgeUnlockPopup.FindChild("Panel/ViewBadges").GetComponent<Button>();
		viewBadges.onClick.AddListener(() => { OnClick(viewBadges.name); });
		
		screenObj = canvasObj.FindChild("ResultScreen").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.RESULTSCREEN, screenObj);
		
		screenObj = canvasObj.FindChild("Customization").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.AVATAR, screenObj);

		screenObj = canvasObj.FindChild("Stats").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.BADGES, screenObj);
		
		screenObj = canvasObj.FindChild("Settings").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.SETTINGS, screenObj);

		screenObj = canvasObj.FindChild("Store").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.STORE, screenObj);

		screenObj = GameObject.Find("UI_Credits");
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.CREDITS, screenObj);

		screenObj = canvasObj.FindChild("HelpMeFishScreen").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.HELP_ME_FISH, screenObj);

		screenObj = GameObject.Find("UI_LevelUp").transform.FindChild("UI_LevelUp").gameObject;
		ScreenManager.GetInstance().AddScreen(ScreenManager.UIScreens.LEVEL_UP, screenObj);
		
		// Creates the bait object for the current selection, inactive until the first dive.
		LoadBait();
		
		fishingRod = Camera.main.transform.FindChild("FishingRod");
		
		if (GlobalVariables.GetInstance().isInTournament)
		{
			TournamentManager.GetInstance().GetTimeRemainingFromServer();
		}
		
		inGameMessage = canvasObj.Find ("InGameMessage").GetComponent<Text>();
		inGameMessage.gameObject.SetActive(false);
		
		pauseMenu = canvasObj.FindChild ("Pause");
		pauseMenu.gameObject.SetActive(false);
		
		Button mainmenu = pauseMenu.FindChild("Panel/Pause_MainMenu").GetComponent<Button>();
		mainmenu.onClick.AddListener(() => { OnClick(mainmenu.name); });
		
		Button map = pauseMenu.FindChild("Panel/Pause_Map").GetComponent<Button>();
		map.onClick.AddListener(() => { OnClick(map.name); });
		
		Button resume = pauseMenu.FindChild("Panel/Pause_Resume").GetComponent<Button>();
		resume.onClick.AddListener(() => { OnClick(resume.name); });

		Button store = pauseMenu.FindChild("Panel/Pause_Store").GetComponent<Button>();
		store.onClick.AddListener(() => { OnClick(store.name); });

		Button settings = pauseMenu.FindChild("Panel/Pause_Settings").GetComponent<Button>();
		settings.onClick.AddListener(() => { OnClick(settings.name); });

		Button stats = pauseMenu.FindChild("Panel/Pause_FishStats").GetComponent<Button>();
		stats.onClick.AddListener(() => { OnClick(stats.name); });

		// On screens 1024 pixels tall or less, a larger pixel error makes the terrain render with
		// coarser detail.
		if (Screen.height <= 1024)
			GameObject.Find("Terrain").GetComponent<Terrain>().heightmapPixelError = 200f;
		
		SoundManager._instance.PlayBG("Sounds/music_seashore", true);
		SoundManager._instance.SetMusicVolume(0.8f);
		
		// The tournament details popup is stored on TournamentManager, given the objective text,
		// and hidden until opened.
		TournamentManager.GetInstance().tourInGamePopUp = canvasObj.FindChild("TournamentDetails");
		TournamentManager.GetInstance().tourInGamePopUp.FindChild("Panel/Objective").GetComponent<Text>().text =
				TournamentManager.GetInstance().objectiveText;
		TournamentManager.GetInstance().tourInGamePopUp.gameObject.SetActive(false);

		Button torn_Close = TournamentManager.GetInstance().tourInGamePopUp.FindChild("Panel/tourDetails_close").GetComponent<Button>();
		torn_Close.onClick.AddListener(() => { OnClick(torn_Close.name); });
		
		// Every spot starts in the above-water view.
		ToggleLocation(false);
		FlurryAndroid.logEvent(GlobalVariables.GetInstance().spotToBeLoaded + "_Played", true);
	}

	/// <summary>
	/// Records the spot, prepares its underwater fog values on this persistent object, and clears
	/// the guard so OnLevelWasLoaded sets up the new scene.
	/// </summary>
	public void LoadSpot(string spotName)
	{
		GlobalVariables.GetInstance().spotToBeLoaded = spotName;
		SetUnderWaterFogSettings(GlobalVariables.GetInstance().spotToBeLoaded);

		isSceneLoaded = false;
		Application.LoadLevel("Location");
	}
	
	public void DestroyLocation()
	{
		// Destroy takes effect at the end of the frame; the reference is cleared at once.
		Destroy(locationPrefab);
		locationPrefab = null;
	}

	public void SelectedAvatar(GameObject gObj)
	{
	}

	public void SetBaitPosition(Vector3 pos)
	{
		if (GlobalVariables.GetInstance().bait != null)
		{
			GlobalVariables.GetInstance().bait.position = pos;
		}
	}
	/***************************End Various Methods***********************************/


	public void SetUnderWaterRenderSettings()
	{
		// Linear fog uses the start and end distances; the density value matters only in the
		// exponential modes.
		RenderSettings.fog = true;
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogDensity = fogDensity_uw;
		RenderSettings.fogColor = fogColor_uw;
		RenderSettings.fogStartDistance = fogStartDist_uw;
		RenderSettings.fogEndDistance = fogEndDist_uw;
		RenderSettings.ambientLight = ambientLightColor_uw;
	}

	public void SetOverWaterRenderSettings()
	{
		// Fog is off above water; the other values are what the settings hold until the next dive.
		RenderSettings.fog = false;
		RenderSettings.fogMode = FogMode.Exponential;
		RenderSettings.fogDensity = 0.03f;
		RenderSettings.fogColor = new Color(0.074f, 0.254f, 0.44f, 1);
		RenderSettings.fogStartDistance = 0;
		RenderSettings.fogEndDistance = 300;
		RenderSettings.ambientLight = SetColorValue(170, 170, 170, 255);
	}

	/// <summary>
	/// Splits on spaces and breaks lines near noOfChars. For "big red fish swims" with 8: "big"
	/// 3&lt;8, "red" 4+3=7&lt;8, "fish" 8+4≥8 starts a line, and "swims" 5+5≥8 starts another,
	/// giving "big red \nfish \nswims ".
	/// </summary>
	public string InsertLineBreak(string str, int noOfChars)
	{
		string fResult = string.Empty;
		string localResult = string.Empty;
		int lastCounter = 0;
		char[] separator = { ' ' };
		string[] arrayOfNames = str.Split(separator);
		
		for (int i = 0; i < arrayOfNames.Length; i++)
		{
			// The length test excludes the space after the new word, and a word longer than the
			// limit still takes a whole line.
			int length = lastCounter + arrayOfNames[i].Length;
			
			if (length < noOfChars)
			{
				localResult += arrayOfNames[i] + " ";
				lastCounter = localResult.Length;
				fResult += arrayOfNames[i] + " ";
			}
			else
			{
				fResult += "\n";
				localResult = string.Empty;
				lastCounter = arrayOfNames[i].Length + 1;
				localResult += arrayOfNames[i] + " ";
				fResult += arrayOfNames[i] + " ";
			}
		}
		
		return fResult;		
	}

	Color SetColorValue(int r, int g, int b, int a)
	{
		// Converts 0–255 channels to the 0–1 range. For example, 170 becomes about 0.667.
		return new Color((float)r / 255.0f, (float)g / 255.0f, (float)b / 255.0f, (float)a / 255.0f);
	}

	// POPUP METHODS

	public void RemovePopup()
	{
		// Destroy is deferred, but the field is cleared at once, so IsPopupVisible reports false
		// straight away.
		if (popup != null)
			Destroy(popup.gameObject);

		popup = null;
	}
	
	public void RemoveConnectivityPopup()
	{
		if (connectivityPopup != null)
			Destroy(connectivityPopup.gameObject);
		
		connectivityPopup = null;
	}

	/// <summary>
	/// Opens the shared popup prefab. An existing popup wins unless forceDisplay is set. Renamed
	/// buttons carry the names OnClick dispatches on, so a button1Name of "RodDetails_Retry" makes
	/// the button retry that download.
	/// </summary>
	public void ShowPopup(string popuptext, bool displaySingleButton, bool isNeedToShowAlphaBG = false, bool forceDisplay = false, 
	                      string button1Label = "OK", string button1Name = "Popup_ok",
	                      string button2Label = "OK", string button2Name = "Popup_ok", int badgeIndex = -1, bool showInventoryFullButtons = false)
	{
		if (popup != null && ! forceDisplay)
			return;

		RemovePopup();
		
		float xShift = 1.5f;
		string text = string.Empty;
		
		// The prefab is loaded once, then reused from the field.
		if (defaultPopup == null)
			defaultPopup = Resources.Load("Prefabs/DefaultPopup", typeof(Transform)) as Transform;
		popup = Instantiate(defaultPopup);
		popup.SetParent(canvasObj, false);
		popup.FindChild("Text").GetComponent<Text>().text = popuptext;

		if (showInventoryFullButtons)
		{
			popup.FindChild("InventoryFullButtons").gameObject.SetActive(true);
		}
		else
		{
			popup.FindChild("DefaultSet").gameObject.SetActive(true);

			// Single-button mode keeps Button1; two-button mode uses Button2 plus Popup_cancel,
			// with both labels and names taken from the parameters.
			if(displaySingleButton)
			{
				popup.FindChild("DefaultSet/Button2").gameObject.SetActive(false);
				popup.FindChild("DefaultSet/Popup_cancel").gameObject.SetActive(false);
				Transform popup_ok = popup.FindChild("DefaultSet/Button1");
				popup_ok.GetChild(0).GetComponent<Text>().text = button1Label;
				popup_ok.name = button1Name;
			}
			else
			{
				popup.FindChild("DefaultSet/Button1").gameObject.SetActive(false);
				Transform popup_ok = popup.FindChild("DefaultSet/Button2");
				popup_ok.GetChild(0).GetComponent<Text>().text = button1Label;
				popup_ok.name = button1Name;
				Transform popup_cancel = popup.FindChild("DefaultSet/Popup_cancel");
				popup_cancel.GetChild(0).GetComponent<Text>().text = button2Label;
				popup_cancel.name = button2Name;
			}
		}

		// Listeners go on every Button under the popup, inactive ones included, and forward the
		// button's name to OnClick.
		Button[] bArray = popup.GetComponentsInChildren<Button>(true);
		
		foreach(Button clickedButton in bArray)
		{
			clickedButton.onClick.AddListener(() => { OnClick(clickedButton.name); });
		}
	}

	/// <summary>
	/// Kept in its own field, apart from the generic popup, and always single-button. A visible one
	/// blocks another, and any generic popup is closed first.
	/// </summary>
	public void ShowConnectivityPopup(string popuptext, string button1Label = "OK", string button1Name = "Popup_ok")
	{
		if (connectivityPopup != null && connectivityPopup.gameObject.activeInHierarchy == true)
			return;
		
		RemovePopup();
		
		if (defaultPopup == null)
			defaultPopup = Resources.Load("Prefabs/DefaultPopup", typeof(Transform)) as Transform;
		connectivityPopup = Instantiate(defaultPopup);
		connectivityPopup.SetParent(canvasObj, false);
		connectivityPopup.FindChild("Text").GetComponent<Text>().text = popuptext;
		
		connectivityPopup.FindChild("DefaultSet").gameObject.SetActive(true);
		connectivityPopup.FindChild("DefaultSet/Button2").gameObject.SetActive(false);
		connectivityPopup.FindChild("DefaultSet/Popup_cancel").gameObject.SetActive(false);
		Transform popup_ok = connectivityPopup.FindChild("DefaultSet/Button1");
		popup_ok.GetChild(0).GetComponent<Text>().text = button1Label;
		popup_ok.name = button1Name;
		
		Button[] bArray = connectivityPopup.GetComponentsInChildren<Button>(true);
		
		foreach(Button clickedButton in bArray)
		{
			clickedButton.onClick.AddListener(() => { OnClick(clickedButton.name); });
		}
	}

	public void RemoveTournamentRewardsPopup()
	{
		if (tournamentRewardPopup != null)
			Destroy(tournamentRewardPopup.gameObject);
		
		tournamentRewardPopup = null;
	}
	
	public void ShowTournamentRewardsPopup()
	{
		// Only one reward popup is built until RemoveTournamentRewardsPopup clears it.
		if (tournamentRewardPopup == null)
		{
			RemovePopup();
			
			float xShift = 1.5f;
			
			Transform popup = Resources.Load("Prefabs/TournamentReward", typeof(Transform)) as Transform;
			tournamentRewardPopup = Instantiate(popup);
			tournamentRewardPopup.SetParent(canvasObj, false);

			int coins = 0;
			int rep = 0;
			int xp = 0;
			// Ranks 1–3 read their rewards from PlayerPrefs, which returns 0 for a missing key.
			// Any other rank shows 0 for coins, reputation and XP.
			switch (TournamentManager.GetInstance().playerRank)
			{
			case 1:
				coins = PlayerPrefs.GetInt("Gold_Coins_Reward");
				rep = PlayerPrefs.GetInt("Gold_Rep_Reward");
				xp = PlayerPrefs.GetInt("Gold_XP_Reward");
				break;
			case 2:
				coins = PlayerPrefs.GetInt("Silver_Coins_Reward");
				rep = PlayerPrefs.GetInt("Silver_Rep_Reward");
				xp = PlayerPrefs.GetInt("Silver_XP_Reward");
				break;
			case 3:
				coins = PlayerPrefs.GetInt("Bronze_Coins_Reward");
				rep = PlayerPrefs.GetInt("Bronze_Rep_Reward");
				xp = PlayerPrefs.GetInt("Bronze_XP_Reward");
				break;
			}

			tournamentRewardPopup.FindChild("Panel/Layout/CoinsImg/CoinsValue").GetComponent<Text>().text = coins.ToString();
			tournamentRewardPopup.FindChild("Panel/Layout/RepImg/RepValue").GetComponent<Text>().text = rep.ToString();
			tournamentRewardPopup.FindChild("Panel/Layout/XpImg/XpValue").GetComponent<Text>().text = xp.ToString();
			
			Button claim = tournamentRewardPopup.FindChild("Panel/TournamentRewardClaim").GetComponent<Button>();
			claim.onClick.AddListener(() => { OnClick(claim.name); });
		}
	}
	
	public bool IsTournamentRewardPopupVisible()
	{
		if (tournamentRewardPopup != null)
			return true;
		
		return false;
	}

	// generic popup visibility
	public bool IsPopupVisible()
	{
		// True for the generic popup if it exists, or for the badge or connectivity popups if they
		// are active; the tournament reward popup has its own check.
		if (popup != null
		    || (badgeUnlockPopup != null && badgeUnlockPopup.gameObject.activeInHierarchy)
		    || (connectivityPopup != null && connectivityPopup.gameObject.activeInHierarchy))
			return true;

		return false;
	}

	public bool IsNetAvailable()
	{
		// Reflects only whether a network connection type exists, not whether a request will
		// succeed.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	public void ShowMessage(string message, bool isForceDisplay = true)
	{
		// Messages are suppressed while the tournament result is shown.
		if (TournamentManager.GetInstance().isTournamentResultShown)
			return;

		// By default a new message replaces the current one; with isForceDisplay false it only
		// appears when none is showing. Either way, HideMessage runs 2 s later.
		if (isForceDisplay || ! IsMessageShown())
		{
			inGameMessage.gameObject.SetActive(true);
			inGameMessage.text = message;
			inGameMessage.GetComponent<Animation>().Play("Texteffect");
			Invoke("HideMessage", 2f);
		}
	}
	
	public bool IsMessageShown()
	{
		return inGameMessage.gameObject.activeInHierarchy;
	}

	public void HideMessage()
	{
		inGameMessage.gameObject.SetActive(false);
		inGameMessage.text = string.Empty;
	}

	public void SetUnderWaterFogSettings(string locationName)
	{
		// Sets locationId and the underwater fog fields for each known location name; an unknown
		// name leaves the previous values in place.
		switch (locationName)
		{
		case "Red_Hat_Creek":
			GlobalVariables.GetInstance().locationId = 0;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = 15;
			GetInstance().fogEndDist_uw = 150;
			GetInstance().fogColor_uw = SetColorValue(130, 205, 85, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(150, 150, 150, 255);
			break;

		case "Kingfish_Reef":
			GlobalVariables.GetInstance().locationId = 1;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = 5;
			GetInstance().fogEndDist_uw = 97;
			GetInstance().fogColor_uw = SetColorValue(102, 174, 251, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(155, 155, 155, 255);
			break;

		case "Sailing_Away":
			GlobalVariables.GetInstance().locationId = 2;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = 0;
			GetInstance().fogEndDist_uw = 90;
			GetInstance().fogColor_uw = SetColorValue(8, 194, 231, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(150, 150, 150, 255);
			break;

		case "Salty_Wreck":
			GlobalVariables.GetInstance().locationId = 3;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = -20;
			GetInstance().fogEndDist_uw = 95;
			GetInstance().fogColor_uw = SetColorValue(41, 178, 223, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(150, 150, 150, 255);
			break;

		case "Dorado_Grass":
			GlobalVariables.GetInstance().locationId = 4;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = 5;
			GetInstance().fogEndDist_uw = 97;
			GetInstance().fogColor_uw = SetColorValue(38, 174, 225, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(155, 155, 155, 255);
			break;

		case "Tico_Reef":
			GlobalVariables.GetInstance().locationId = 5;
			GetInstance().fogDensity_uw = 0.035f;
			GetInstance().fogStartDist_uw = 1;
			GetInstance().fogEndDist_uw = 85;
			GetInstance().fogColor_uw = SetColorValue(57, 101, 154, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(154, 160, 154, 255);
			break;

		case "Hoos_Corner":
			GlobalVariables.GetInstance().locationId = 6;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = 5;
			GetInstance().fogEndDist_uw = 97;
			GetInstance().fogColor_uw = SetColorValue(38, 174, 225, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(155, 155, 155, 255);
			break;

		case "Mermaid_Rocks":
			GlobalVariables.GetInstance().locationId = 7;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = 5;
			GetInstance().fogEndDist_uw = 120;
			GetInstance().fogColor_uw = SetColorValue(0, 202, 255, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(150, 150, 150, 255);
			break;

		case "Mimi_River":
			GlobalVariables.GetInstance().locationId = 8;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = -5;
			GetInstance().fogEndDist_uw = 120;
			GetInstance().fogColor_uw = SetColorValue(0, 111, 106, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(120, 120, 120, 255);
			break;

		case "Orchard_Cove":
			GlobalVariables.GetInstance().locationId = 9;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = 5;
			GetInstance().fogEndDist_uw = 97;
			GetInstance().fogColor_uw = SetColorValue(38, 174, 225, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(155, 155, 155, 255);
			break;

		case "Maya_Shores":
			GlobalVariables.GetInstance().locationId = 10;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = -30;
			GetInstance().fogEndDist_uw = 195;
			GetInstance().fogColor_uw = SetColorValue(0, 185, 235, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(81, 81, 81, 255);
			break;

		case "Mid_Rocks":
			GlobalVariables.GetInstance().locationId = 11;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = -5;
			GetInstance().fogEndDist_uw = 195;
			GetInstance().fogColor_uw = SetColorValue(35, 236, 228, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(150, 150, 150, 255);
			break;

		case "Native_Reef":
			GlobalVariables.GetInstance().locationId = 12;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = 30;
			GetInstance().fogEndDist_uw = 150;
			GetInstance().fogColor_uw = SetColorValue(68, 214, 214, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(120, 120, 120, 255);
			break;

		case "Riverside_Reef":
			GlobalVariables.GetInstance().locationId = 13;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = 20;
			GetInstance().fogEndDist_uw = 125;
			GetInstance().fogColor_uw = SetColorValue(112, 221, 249, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(120, 120, 120, 255);
			break;

		case "Newbie_Shallows":
			GlobalVariables.GetInstance().locationId = 14;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = 25;
			GetInstance().fogEndDist_uw = 165;
			GetInstance().fogColor_uw = SetColorValue(38, 184, 160, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(200, 200, 200, 255);
			break;

		case "Sunken_Rocks":
			GlobalVariables.GetInstance().locationId = 15;
			GetInstance().fogDensity_uw = 0.03f;
			GetInstance().fogStartDist_uw = 5;
			GetInstance().fogEndDist_uw = 120;
			GetInstance().fogColor_uw = SetColorValue(85, 210, 238, 255);
			GetInstance().ambientLightColor_uw = SetColorValue(130, 130, 130, 255);
			break;
		}
	}

	/// <summary>
	/// Returns from a catch to fishing. Worn tackle is removed first, then the meter is hidden, the
	/// hooked fish destroyed and IN_GAME entered (which checks for badges), before the rod and UI
	/// come back.
	/// </summary>
	public void ChangeStateToInGame()
	{
		RemoveUsedUpItems();

		canvasObj.FindChild("FishCatchMeter").gameObject.SetActive(false);
		ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.IN_GAME, false);
	
		Destroy(FishManager.GetInstance().hookedFish);
		
		SetGameState(GameState.IN_GAME);

		fishingRod.GetChild(0).GetComponent<RodMovement>().PlayIdleAnim();
		ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.IN_GAME).transform.GetComponent<InGameUI>().EnableUI(true);
		Camera.main.transform.FindChild("FishingRod").gameObject.SetActive(true);
		
		// In button-casting mode the cast button is shown again for the next cast.
		if (UserDetails.GetInstance().castingStatus == "BUTTON")
			fishingRod.GetChild(0).GetComponent<RodMovement>().DisplayCastButton();
	}

	public void DisplayTutorial(int tutIndex)
	{
		// The tutorial field must be assigned before these calls.
		tutorial.GetComponent<Tutorial>().DisplayTutorialOfIndex(tutIndex);
	}

	public void HideTutorial()
	{
		tutorial.GetComponent<Tutorial>().HideTutorial();
	}

	public bool IsLoadingPanelVisible()
	{
		return loadingPanel.gameObject.activeInHierarchy;
	}

	public void ShowLoadingPanel(bool isVisible)
	{
		loadingPanel.gameObject.SetActive(isVisible);
	}

	public Rect ConvertToScreenCoords(Rect rect)
	{
		// Scales from a 768 by 1024 layout to the real screen. For example, on 1536 by 2048, the
		// rect (100,200,50,50) becomes (200,400,100,100).
		rect.x		=		Screen.width * rect.x / 768f;
		rect.y  	=		Screen.height * rect.y / 1024f;
		rect.width	=		Screen.width * rect.width / 768f;
		rect.height	=		Screen.height * rect.height / 1024f;
		
		return rect;
	}

	public void PlayParticles(string statName)
	{
		// Particles play only while the home or in-game screen is current.
		if (ScreenManager.GetInstance().currentScreen == ScreenManager.UIScreens.HOME_SCAPE
		    || ScreenManager.GetInstance().currentScreen == ScreenManager.UIScreens.IN_GAME)
		{
			StartCoroutine(PlayHudParticle(statName));
		}
	}
	
	IEnumerator PlayHudParticle(string statName)
	{
		GameObject screenObj = ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.HOME_SCAPE);

		// In game the stat sits under "Stats/". For example, "Coins" becomes
		// "Stats/Coins/HudParticles" in game and "Coins/HudParticles" at home.
		if (ScreenManager.GetInstance().currentScreen == ScreenManager.UIScreens.IN_GAME)
		{
			screenObj = ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.IN_GAME);
			string stat = "Stats/" + statName;
			statName = stat;
		}

		screenObj.transform.FindChild(statName + "/HudParticles").gameObject.SetActive(true);
		// Shows the particle object for half a second of scaled time.
		yield return new WaitForSeconds(0.5f);
		screenObj.transform.FindChild(statName + "/HudParticles").gameObject.SetActive(false);
	}

	public void PlayCameraAnimation(string animation)
	{
		Camera.main.GetComponent<Animation>().Play(animation);
	}

	public IEnumerator StopCameraAnimation(string animation, float delay)
	{
		yield return new WaitForSeconds(delay);

		// Stops the clip only when the camera has an Animation component.
		if (Camera.main.GetComponent<Animation>() != null)
			Camera.main.GetComponent<Animation>().Stop(animation);
	}

	public void AnimateFocusEffectColors(bool isVisible, bool isEffectUnderwater)
	{
	}

	private void AssignScreenshotButtonEvents()
	{
		// Called in both scenes, after canvasObj is set, to wire that scene's screenshot buttons.
		screenshotPanel = canvasObj.FindChild("ScreenShot");

		Button close = screenshotPanel.Find("CloseScreenshot").GetComponent<Button>();
		close.onClick.AddListener(() => { OnClick(close.name); });
		
		Button share = screenshotPanel.Find("ShareScreenShot").GetComponent<Button>();
		share.onClick.AddListener(() => { OnClick(share.name); });
	}

	/// <summary>
	/// First half of a screenshot. After the frame ends, it hides the result heading and buttons,
	/// and hides the whole canvas unless this is the result screen. It then shows the logo and, 1 s
	/// later, lets OnGUI capture and restore.
	/// </summary>
	public IEnumerator TakeScreenShot(bool isResultScreen = false)
	{
		yield return new WaitForEndOfFrame();

		if (isResultScreen)
		{
			GameObject resultScr = ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.RESULTSCREEN);
			resultScr.transform.FindChild("HeadingText").gameObject.SetActive(false);
			resultScr.transform.FindChild("Panel/FbShare").gameObject.SetActive(false);
			resultScr.transform.FindChild("Panel/ScreenShot").gameObject.SetActive(false);
		}

		canvasObj.gameObject.SetActive(isResultScreen);
		screenshotFishproLogo.SetActive(true);

		Invoke("GetScreenPixels", 1f);
	}

	void GetScreenPixels()
	{
		// The next OnGUI call performs the capture and clears this flag.
		takeScreenshot = true;
	}
}
