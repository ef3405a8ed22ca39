/*
 * Binds the in-game heads-up display to shared game state: Awake finds child widgets by path and
 * routes every button click through OnClick by GameObject name. Start looks up the quest and help
 * exclamation markers that Update later uses. Each frame Update handles Escape for pausing and,
 * unless paused, copies coins, level, reputation, energy and experience from UserDetails into the
 * text and fill images. EnableUI and SetPauseBtnActive show or hide the widget groups together and
 * remember whether they were visible, so a pause can restore them. TournamentManager's timer text
 * is assigned here, so this component must wake before that timer is used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class InGameUI : MonoBehaviour
{
	private Transform stats;
	private Transform fishingStats;
	private Transform fishInventory;
	private Transform tackleBtn;
	private Transform questBtn;
	private Transform helpBtn;
	private Transform pauseBtn;
	private Transform tourStandingsBtn;

	private Text coins;
	private Text experienceText;
	private Text energyText;
	private Image experienceFill;
	private Image energyFill;
	private Text reputation;

	private GameObject questExclamation;
	private GameObject helpExclamation;

	private Transform energyPlusIcon;

	private static Dictionary<string, int> fh;

	/// <summary>
	/// Set by EnableUI and flipped in SetPauseBtnActive, so after a hide caused by pausing it still
	/// records the visibility to restore.
	/// </summary>
	private bool uiStatusOnUnPause = true; //To maintain the status of Inventory UI on pause

	void Awake()
	{
		stats = transform.FindChild("Stats");
		coins = stats.FindChild("Coins/Text").GetComponent<Text>();
		experienceText = stats.FindChild("Experience/Text").GetComponent<Text>();
		experienceFill = stats.FindChild("Experience/Fill").GetComponent<Image>();
		energyFill = stats.FindChild("Energy/Fill").GetComponent<Image>();
		energyText = stats.FindChild("Energy/Text").GetComponent<Text>();
		energyPlusIcon = stats.FindChild("Energy/PlusImg");
		reputation = stats.FindChild("Reputation/Text").GetComponent<Text>();

		helpBtn = transform.FindChild("Help");
		questBtn = transform.FindChild("Quest");

		pauseBtn = transform.FindChild("Pause");


		fishingStats = transform.FindChild("FishStats");
		fishInventory = transform.FindChild("FishInventory");
		tackleBtn = transform.FindChild("Tackle");
		tourStandingsBtn = transform.FindChild("playerStandings");
		// Hands the timer label to TournamentManager; Update and EnableUI then read it back
		// through that manager.
		TournamentManager.GetInstance().tournamentTimer = transform.FindChild ("TournamentTimer").GetComponent<Text> ();

		// Passing true includes inactive buttons, so buttons hidden at startup still get a
		// listener.
		Button[] allButtons = transform.GetComponentsInChildren<Button>(true);
		foreach (Button eachButton in allButtons)
		{
			// The copy gives each lambda its own variable; in older C# compilers the foreach
			// variable is shared across iterations, so capturing it directly would make every
			// listener report the last button.
			Button clickedButton = eachButton;
			// Dispatch is by GameObject name, so renaming a button in the scene silently stops its
			// case in OnClick from matching.
			eachButton.onClick.AddListener(() => OnClick(clickedButton.name));
		}

		// The help marker is raised only when the player has arrived at a different location from
		// the previous one.
		if(GlobalVariables.GetInstance().locationId == GlobalVariables.GetInstance().prevLocationId)
			GameManager.GetInstance().animateHelpIcon = false;
		else
			GameManager.GetInstance().animateHelpIcon = true;
	}

	void OnEnable()
	{
	}

	void Start()
	{
		// Looked up here rather than in Awake; Update relies on both being set, and Start runs
		// before the first Update.
		questExclamation = transform.FindChild("Quest/Exclamation").gameObject;
		helpExclamation = transform.FindChild("Help/Exclamation").gameObject;

		helpExclamation.SetActive(false);
	}

	void OnClick(string buttonName)
	{
		SoundHandler._instance.PlayButtonSfx();
		switch (buttonName)
		{
		case "playerStandings":
			// Ignored while a cast is in progress; otherwise the name is left in
			// GameManager.clickedButton for other code to read, unlike most cases, which clear it.
			if (GlobalVariables.GetInstance().isCasted)
				return;
			GameManager.clickedButton = buttonName;
			break;
		case "InGame_homescape":

			GameManager.GetInstance().SetGameState(GameManager.GameState.LOADING);
			GameManager.GetInstance().DestroyLocation();
			GameManager.isSceneLoaded = false;
			Application.LoadLevel("Location_01");
			GameManager.clickedButton = string.Empty;
			break;
		// All four tackle and inventory buttons open the store's shop view with the bait list
		// shown.
		case "Tackle_bait":
		case "Tackle_rod":
		case "Tackle":
		case "Utils_inventory":
			StoreUI storeUI = ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.STORE).GetComponent<StoreUI>();
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.STORE , false);
			storeUI.SetCurrentScreen(StoreUI.StoreScreen.SHOP , true);
			storeUI.DisplayList(InventoryUI.Categories.BAIT);
			break;
		case "Utils_settings":
			GameManager.clickedButton = string.Empty;
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.SETTINGS , false);
			break;
		case "FishStats":
			GameManager.clickedButton = string.Empty;
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.BADGES , false);
			break;
		case "Store":
			GameManager.clickedButton = string.Empty;
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.STORE , false);
			break;
		case "Help":
			helpExclamation.SetActive(false);
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HELP_ME_FISH , false);
			GameManager.clickedButton = string.Empty;
			break;
		case "Coins":
			if (!GlobalVariables.GetInstance().isCasted)
			{
				StoreUI sUI = ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.STORE).GetComponent<StoreUI>();
				sUI.SetCurrentScreen(StoreUI.StoreScreen.BUY_COINS , false);
				ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.STORE , false);
			}
			GameManager.clickedButton = string.Empty;
			break;
		// Pause does not clear GameManager.clickedButton.
		case "Pause":
			GameManager.GetInstance().SetGameState(GameManager.GameState.PAUSED);
			break;
		case "Energy":
			if (!GlobalVariables.GetInstance().isCasted)
			{
				StoreUI storeUI_energy = ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.STORE).GetComponent<StoreUI>();
				ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.STORE , false);
				// The food category is chosen before the shop screen is set, so the shop opens on
				// food items.
				ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.STORE).GetComponent<StoreUI>().selCategory = InventoryUI.Categories.FOOD;
				storeUI_energy.SetCurrentScreen(StoreUI.StoreScreen.SHOP , true);
			}
			GameManager.clickedButton = string.Empty;
			break;
		case "Quest":
			GameManager.clickedButton = string.Empty;
			if (GlobalVariables.GetInstance().isCasted)
				return;
			if (!GameManager.GetInstance().IsNetAvailable()) 
			{
				GameManager.GetInstance().ShowPopup("PLEASE CHECK FOR\nINTERNET CONNECTION", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
				return;
			}
			QuestManager.GetInstance().ShowQuestData();
			break;
		case "FishInventory":
			StoreUI storeUI1 = ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.STORE).GetComponent<StoreUI>();
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.STORE , false);
			ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.STORE).GetComponent<StoreUI>().selCategory = InventoryUI.Categories.FISHES;
			storeUI1.SetCurrentScreen(StoreUI.StoreScreen.INVENTORY , true);
			break;
		}
	}

	void Update()
	{
		// Hides the tournament timer and standings button once the tournament is over, checking
		// activeInHierarchy so this runs only while they are still showing.
		if(!GlobalVariables.GetInstance().isInTournament && TournamentManager.GetInstance().tournamentTimer.gameObject.activeInHierarchy)
		{
			tourStandingsBtn.gameObject.SetActive(false);
			TournamentManager.GetInstance().tournamentTimer.gameObject.SetActive(false);
		}

		// Escape toggles between PAUSED and IN_GAME; in any other state it does nothing.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (GameManager.GetInstance().GetGameState() == GameManager.GameState.PAUSED)
				GameManager.GetInstance().UnPauseGame();
			else if (GameManager.GetInstance().GetGameState() == GameManager.GameState.IN_GAME)
				GameManager.GetInstance().SetGameState(GameManager.GameState.PAUSED);
		}
		
		// While paused the stats, quest marker and help marker are left untouched.
		if (GameManager.GetInstance().GetGameState() == GameManager.GameState.PAUSED)
			return;

		experienceText.text = UserDetails.GetInstance().levelNo.ToString();
		coins.text = UserDetails.GetInstance().coins.ToString();
		reputation.text = UserDetails.GetInstance().reputation.ToString();
		energyText.text = UserDetails.GetInstance().playerEnergy.ToString() + "/" + UserDetails.GetInstance().maxEnergy.ToString();
		// The level entry is indexed by levelNo-1, so level 1 reads entry 0; the fill is the XP
		// earned past that entry's total divided by the span from that total up to maxExperience.
		experienceFill.fillAmount = (UserDetails.GetInstance().xp - XMLDetails.GetInstance().levelUpDetails[UserDetails.GetInstance().levelNo-1].totalXpReq)/(UserDetails.GetInstance().maxExperience - XMLDetails.GetInstance().levelUpDetails[UserDetails.GetInstance().levelNo-1].totalXpReq);
		energyFill.fillAmount = UserDetails.GetInstance().playerEnergy / UserDetails.GetInstance().maxEnergy;

		// The quest marker shows only after the tutorial is complete (flag equal to 1).
		if (QuestManager.GetInstance().IsNewQuestAvailable && UserDetails.GetInstance().isTutorialComplete == 1 )
		{
			questExclamation.SetActive(true);
		}
		else if (questExclamation.activeInHierarchy)
		{
			questExclamation.SetActive(false);
		}

		// The flag is consumed here, so the help marker is turned on only once per raise; clicking
		// Help turns it off.
		if (GameManager.GetInstance().animateHelpIcon)
		{
			helpExclamation.SetActive(true);
			GameManager.GetInstance().animateHelpIcon = false;
		}
	}

	public void EnableUI(bool isVisible)
	{
		helpBtn.gameObject.SetActive(isVisible);
		questBtn.gameObject.SetActive(isVisible);
		tackleBtn.gameObject.SetActive(isVisible);
		fishingStats.gameObject.SetActive(isVisible);
		fishInventory.gameObject.SetActive(isVisible);
		stats.gameObject.SetActive(isVisible);

		// Tournament widgets are touched only during a tournament; otherwise Update keeps them
		// hidden.
		if(GlobalVariables.GetInstance().isInTournament)
		{
			tourStandingsBtn.gameObject.SetActive(isVisible);
			TournamentManager.GetInstance().tournamentTimer.gameObject.SetActive(isVisible);
		}


		uiStatusOnUnPause = isVisible;

	}

	public void SetPauseBtnActive(bool isActive)
	{
		// Hiding while the UI is visible: EnableUI(false) sets the status to false, then the flip
		// sets it back to true, so a later call with true restores the widgets. If the UI was
		// already hidden, the status stays false and it stays hidden.
		if (!isActive && uiStatusOnUnPause)
		{
			EnableUI(false);
			uiStatusOnUnPause = !uiStatusOnUnPause;
		}
		
		if (isActive)
		{
			EnableUI(uiStatusOnUnPause);
		}
		
		pauseBtn.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// Must be run with StartCoroutine; it enables the plus icon's Animation component for three
	/// seconds, then disables it.
	/// </summary>
	public IEnumerator AnimateEnergyIcon()
	{
		energyPlusIcon.GetComponent<Animation>().enabled = true;
		yield return new WaitForSeconds(3);
		energyPlusIcon.GetComponent<Animation>().enabled = false;
	}
}
