/*
 * Runs the post-catch result screen. On enable it spawns the chosen avatar and a copy of the
 * hooked fish, fills in the name, weight, coin and XP texts, logs analytics and may show an
 * interstitial. OnClick handles keep, release, share and screenshot. Popup answers arrive through
 * the static GameManager.clickedButton string, which Update polls each frame. Keep and Release
 * award XP and badges and save. The isInventoryEnabled flag lets the screen be hidden for the
 * store or avatar screen and shown again without tearing down or rebuilding its scene objects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ResultScreen : MonoBehaviour {
	
	// The badge levels GameManager.CheckForBadgeUnlock switches on.
	public enum BADGES { BRONZE = 0, SILVER = 1, GOLD = 2 }

	/// <summary>
	/// Spawned in OnEnable under CharPosInScene and destroyed in OnDisable unless the screen was
	/// left for another screen.
	/// </summary>
	public GameObject selected_avatar;
	public GameObject effects;
	/// <summary>
	/// Prefab spawned three times by PlayParticleShotEffect.
	/// </summary>
	public GameObject effects2;
	public Transform CharPosInScene;

	private Text headingText;
	private Text fishName;
	/// <summary>
	/// Colour saved in Awake so the tournament tint can be undone on a later catch.
	/// </summary>
	private Color fishNameColor;
	private	Text fishWeight;
	private Text sellingprice;
	private Text reputation;
	private Text keep_xp;
	private Text release_xp;
	
	//for caugth big fish anim
	public Transform EndAnims;
	public Transform Hook;
	/// <summary>
	/// Set when the catch needs hanging and weighs over 50 lbs, and cleared as soon as the hook
	/// pose is applied.
	/// </summary>
	private bool bigFish;

	private bool isInventoryEnabled;
	private float[] shotParticlePosX;
	private GameObject fishObj;
	
	void Awake()
	{
		bigFish = false;
		
		// These paths must match the child hierarchy; a missing child makes FindChild return null
		// and the GetComponent call throw.
		headingText = (Text) transform.FindChild ("HeadingText").GetComponent<Text>();
		fishName = (Text) transform.FindChild ("Panel/FishName").GetComponent<Text>();
		fishNameColor = fishName.color;
		fishWeight = (Text) transform.FindChild ("Panel/WeightBG/FishWeight").GetComponent<Text>();
		sellingprice = (Text) transform.FindChild ("Panel/BG/KeepBG/CoinsImg/CoinsValue").GetComponent<Text>();
		reputation = (Text) transform.FindChild ("Panel/BG/ReleaseBG/RepImg/RepValue").GetComponent<Text>();
		keep_xp = (Text) transform.FindChild ("Panel/BG/KeepBG/XpImg/XpValue").GetComponent<Text>();
		release_xp = (Text) transform.FindChild ("Panel/BG/ReleaseBG/XpImg/XpValue").GetComponent<Text>();

		Button keepBtn = (Button)transform.FindChild ("Panel/BG/KeepBG/Keep").GetComponent<Button>();
		// Each listener passes the button's GameObject name, which OnClick switches on, so a
		// renamed button stops doing anything.
		keepBtn.onClick.AddListener(() => {OnClick(keepBtn.name);});
		
		Button releaseBtn = (Button)transform.FindChild ("Panel/BG/ReleaseBG/Release").GetComponent<Button>();
		releaseBtn.onClick.AddListener(() => {OnClick(releaseBtn.name);});
		
		Button shareBtn = (Button)transform.FindChild ("Panel/FbShare").GetComponent<Button>();
		shareBtn.onClick.AddListener(() => {OnClick(shareBtn.name);});
		
		Button screenshot = (Button)transform.FindChild ("Panel/ScreenShot").GetComponent<Button>();
		screenshot.onClick.AddListener(() => {OnClick(screenshot.name);});
	}
	
	void Start () 
	{
	    // Start runs once per instance, so this tutorial step is offered only on the first
	    // showing.
	    if(UserDetails.GetInstance().isTutorialComplete == 0){
			GameManager.GetInstance ().DisplayTutorial (16);
	 	}
		
		// The coroutine waits 0.5 s before its first read of this array, which gives Start time to
		// run after the first OnEnable.
		shotParticlePosX = new float[]{7.7f, 3.4f, 7.2f};
	}
	
	void OnEnable () 
	{
		// On return from the store or avatar screen, the avatar and fish from the earlier enable
		// are still in place, so the rebuild is skipped.
		if(isInventoryEnabled){
			isInventoryEnabled = false;
			return;	
		}

		effects.SetActive (true);

		GameManager.GetInstance ().HideMessage ();			
		SetScrollCameraValues ();
		
		// The avatar prefab is loaded by name from Resources; a missing prefab makes Instantiate
		// throw.
		GameObject prefab = Resources.Load ("Prefabs/Characters/" + GlobalVariables.GetInstance().selected_avatarName) as GameObject;
		selected_avatar = (GameObject)Instantiate(prefab); 
		
		GameManager.GetInstance ().SetActiveRecursively (selected_avatar, true, true);
        if (selected_avatar.name.Contains("Woman_char"))
            selected_avatar.transform.FindChild("Fishing_Box").gameObject.SetActive(false);
		// Passing false and then resetting the local transform pins the avatar exactly on
		// CharPosInScene, whatever the prefab's own offsets.
		selected_avatar.transform.SetParent (CharPosInScene.transform, false);
		selected_avatar.transform.localRotation = Quaternion.identity;
		selected_avatar.transform.localPosition = Vector3.zero;
		selected_avatar.transform.localScale  = Vector3.one;
		
		// The hooked fish is replaced by a copy that keeps its scale. The original is destroyed at
		// once and FishManager is pointed at the copy, so hookedFish and fishObj name the same
		// object from here on.
		fishObj =(GameObject) Instantiate(FishManager.GetInstance ().hookedFish ); 
		
		fishObj.transform.localScale = FishManager.GetInstance ().hookedFish.transform.localScale;
		
		fishObj.transform.FindChild("FishObj/Base").GetComponent<Animation>().Play("Fish_Swim");
		
		DestroyImmediate(FishManager.GetInstance ().hookedFish);
		FishManager.GetInstance ().hookedFish = fishObj;

		int id = FishManager.GetInstance().caughtFishId;
		// A fish flagged isHangingReq that weighs 62.3 lbs plays Fish_Caught and takes the hook
		// pose. At 50 lbs or less, or without the flag, it is held by the avatar.
		if (XMLDetails.GetInstance().fishes[id].isHangingReq && FishManager.GetInstance().caughtFishWeight > 50f)  {
			fishObj.transform.FindChild("FishObj/Base").GetComponent<Animation>().CrossFade("Fish_Caught");
			bigFish = true;
		}

		if (bigFish) {
			bigFish = false;
			// EndAnims and Hook are switched on only when EndAnims is assigned, but the fish is
			// parented to Hook in either case.
			if(EndAnims){
				EndAnims.gameObject.SetActive (true);
				Hook.gameObject.SetActive (true);
			}
			fishObj.transform.SetParent (Hook);
			fishObj.transform.localPosition = Vector3.zero;
			fishObj.transform.localRotation = Quaternion.identity;

			selected_avatar.GetComponent<Animation> ().CrossFade("EndAnim");
		} else {
			Transform fishTransform = fishObj.transform.FindChild("FishObj/Base");
			// Without the hook, the fish's Animation component is removed, so the Fish_Swim
			// started above stops.
			if(fishTransform != null && fishTransform.GetComponent<Animation>() != null)
				Destroy(fishTransform.GetComponent<Animation>());
			
			selected_avatar.GetComponent<Animation> ().CrossFade("FishHoldIdle");
		}
		
		
		
		
		Camera.main.transform.GetChild (0).gameObject.SetActive (false);
		Destroy (selected_avatar.GetComponent<Collider>());
		
		float weight = UserDetails.GetInstance().Truncate (FishManager.GetInstance ().caughtFishWeight, 2);
		string fname = XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].displayName;
		
		// Kilograms come from the truncated pound value times 0.45, so 10 lbs gives 4.5 before
		// Truncate.
		float weightInKgs = UserDetails.GetInstance().Truncate (weight * 0.45f, 2);
			
		string headingMsg = string.Empty;
		
		// In a tournament with a target id other than -1, catching a different species shows a
		// prompt for the target and tints the name light red. Otherwise the colour saved in Awake
		// is restored.
		if (GlobalVariables.GetInstance().isInTournament && TournamentManager.GetInstance().tfishId != -1  && TournamentManager.GetInstance().tfishId != FishManager.GetInstance().caughtFishId) {
			headingMsg= "Try Catching " + XMLDetails.GetInstance().fishes[TournamentManager.GetInstance().tfishId].displayName;
			fishName.color = new Color(1f, 0.6392157f, 0.6392157f, 1);
		}
		else
		{
			fishName.color = fishNameColor;
			// With ints the upper bound is excluded, so this yields 0 or 1 and one of the two
			// headings is always picked.
			int r = Random.Range(0, 2);
			switch (r) {
			case 0:
					headingMsg= "Great Catch!";
				break;
			case 1:
					headingMsg= "That's a nice fish!";
				break;
			default:
			break;

			}
		}
		
		headingText.text = headingMsg;
		fishName.text = fname;
		fishWeight.text = weight.ToString () +" lbs / " + weightInKgs + " kgs";
		
		// The int cast drops the fraction: 3.5 lbs at a sale price of 7 gives 24.5, shown as 24*.
		int sellPrice = (int)(weight * XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].salePrice);
		sellingprice.text = sellPrice.ToString () + "*";

		float keepxp = XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].xpAwardAvg;
		// Only the shown XP is set to 2 during the tutorial; the awards in OnClick use xpAwardAvg.
		if(UserDetails.GetInstance().isTutorialComplete == 0){
			keepxp = 2f;
		}
		// Reputation is half the average XP rounded up, so 7 gives 4; Release awards the same
		// value.
		reputation.text = Mathf.Ceil ((XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].xpAwardAvg * 0.5f)).ToString () + "";
		keep_xp.text = keepxp + "";
		release_xp.text = keepxp + "";
		
		FlurryAndroid.logEvent(fname + "_Caught");	
		FlurryAndroid.endTimedEvent("Time_To_Catch_Fish");

		SoundHandler._instance.Play ("Sounds/SFX/fishCaught", false, 1.0f, true);
		
		// The count carries across catches; once it reaches adDisplayFreqCount an interstitial is
		// requested and the count restarts at 0.
		GameManager.GetInstance().fishCatchCountForInterstitialAd++;
		if(GameManager.GetInstance().fishCatchCountForInterstitialAd >= UserDetails.GetInstance().adDisplayFreqCount){
			MeldeLia.PrivadorAds.GetInstance().ShowInterstitial();
			GameManager.GetInstance().fishCatchCountForInterstitialAd = 0;
		}
		
		// Quests get the species and weight only after the tutorial; Release later runs a separate
		// check with the reputation award.
		if (UserDetails.GetInstance ().isTutorialComplete == 1)
			QuestManager.GetInstance ().CheckQuestData (id, weight);
		
		StartCoroutine (PlayParticleShotEffect ());
	}
	
	/// <summary>
	/// Three bursts half a second apart at fixed x and z, each at a random height between 6.2 and
	/// 8.3.
	/// </summary>
	IEnumerator PlayParticleShotEffect()
	{
		yield return new WaitForSeconds(0.5f);
		Instantiate(effects2, new Vector3(shotParticlePosX[0], Random.Range(6.2f, 8.3f), 9.6f), Quaternion.identity);
		yield return new WaitForSeconds(0.5f);
		Instantiate(effects2, new Vector3(shotParticlePosX[1], Random.Range(6.2f, 8.3f), 9.6f), Quaternion.identity);
		yield return new WaitForSeconds(0.5f);
		Instantiate(effects2, new Vector3(shotParticlePosX[2], Random.Range(6.2f, 8.3f), 9.6f), Quaternion.identity);
	}
	
	
	void Update()
	{
		// The full-inventory popup from Keep names gotoInventory and closeInventoryFull as its
		// answers; each handled case clears the string, so it acts once.
		switch (GameManager.clickedButton) {
		case "gotoInventory":
			// Set before switching screens, so OnDisable keeps the avatar and fish and the next
			// OnEnable skips rebuilding them.
			isInventoryEnabled = true;
			StoreUI storeScreen = (StoreUI)ScreenManager.GetInstance ().GetScreenObject (ScreenManager.UIScreens.STORE).GetComponent<StoreUI>();
			ScreenManager.GetInstance ().SetUIScreen(ScreenManager.UIScreens.STORE, false);
			storeScreen.selCategory = InventoryUI.Categories.FISHES;
			storeScreen.SetCurrentScreen(StoreUI.StoreScreen.INVENTORY, true);
			GameManager.clickedButton = string.Empty;
			GameManager.GetInstance().RemovePopup();
			break;
			
		case "upgradeAquarium":
			isInventoryEnabled = true;
			// Opens the avatar screen on its HUT page through the same keep-alive path as the
			// store case.
			AvatarSelection customizationScreen = (AvatarSelection)ScreenManager.GetInstance ().GetScreenObject (ScreenManager.UIScreens.AVATAR).GetComponent<AvatarSelection>();
			customizationScreen.SetCurrentScreen(AvatarSelection.CustomizationScreen.HUT, true);
			ScreenManager.GetInstance ().SetUIScreen(ScreenManager.UIScreens.AVATAR, false);
			GameManager.clickedButton = string.Empty;
			GameManager.GetInstance().RemovePopup();
			break;
			
		case "closeInventoryFull":
			GameManager.clickedButton = string.Empty;
			GameManager.GetInstance().RemovePopup();
			break;
	}
	}
	
	void OnClick(string buttonName)
	{
		SoundHandler._instance.PlayButtonSfx();
		
		switch (buttonName) {
		case "ScreenShot":
			StartCoroutine(GameManager.GetInstance().TakeScreenShot(true));
			break;
		case "FbShare":
			// Clearing the string first keeps Update from acting on an old popup answer.
			GameManager.clickedButton = string.Empty;
			string fname = XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].displayName;
			FBShareManager.GetInstance().CallFBFeed("I Just caught " + fname);
			break;
		case "Keep":
			GameManager.clickedButton = string.Empty;
			// When the inventory is full, only the popup is shown and nothing is awarded on this
			// press.
			if(UserDetails.GetInstance().invFishCount >= UserDetails.GetInstance().maxInvFishCapacity){
				GameManager.GetInstance().ShowPopup("Inventory full! Would you like to:", false, false, false, "OK", "gotoInventory", "CANCEL", "closeInventoryFull", -1, true);
			}
			else{
				GameManager.GetInstance ().ChangeStateToInGame ();
				
				//Keep flow
				float weight = UserDetails.GetInstance ().Truncate (FishManager.GetInstance ().caughtFishWeight, 2);
				// Uses the same truncated weight times salePrice as the shown price, so the stored
				// cost matches the screen.
				int fishCost = (int)(weight * XMLDetails.GetInstance ().fishes [FishManager.GetInstance ().caughtFishId].salePrice);
				UserDetails.GetInstance ().xp = UserDetails.GetInstance ().xp + 
					XMLDetails.GetInstance ().fishes [FishManager.GetInstance ().caughtFishId].xpAwardAvg;
				UserDetails.GetInstance ().AddToCaughtFishes (FishManager.GetInstance ().caughtFishId, fishCost);
				UserDetails.GetInstance ().invFishCount++;
				TournamentManager.GetInstance ().SendDetailsToServer (GlobalVariables.GetInstance().isInTournament);
				CheckForBadgeUnlocking ();
				if (UserDetails.GetInstance ().isTutorialComplete == 1)
					UserDetails.GetInstance ().CheckForLevelUp ();
				// Saving comes after AddToCaughtFishes, the badge check and the level check.
				UserDetails.GetInstance ().SaveLocalData ();
				effects.SetActive (false);
			}
			break;
		case "Release":
			GameManager.clickedButton = string.Empty;
			// Records the press for the tutorial before the tutorial is hidden.
			GlobalVariables.GetInstance().tutorial_ClickedBtn = "Release";
			if (UserDetails.GetInstance ().isTutorialComplete == 0)
				Tutorial.instance.HideTutorial ();
		
			// Same half-XP-rounded-up value that OnEnable shows as reputation.
			int repAward = (int)Mathf.Ceil((XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].xpAwardAvg * 0.5f));
			UserDetails.GetInstance().reputation = UserDetails.GetInstance().reputation + repAward;
			UserDetails.GetInstance().xp = UserDetails.GetInstance().xp + XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].xpAwardAvg;
			TournamentManager.GetInstance ().SendDetailsToServer (GlobalVariables.GetInstance().isInTournament);
			SoundHandler._instance.Play("Sounds/SFX/fish_Splash", false, 1f, false);
			
			GameManager.GetInstance().ChangeStateToInGame();
			CheckForBadgeUnlocking ();
			if(UserDetails.GetInstance().isTutorialComplete == 1)
				UserDetails.GetInstance().CheckForLevelUp();
			string fishName = XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].displayName;
			FlurryAndroid.logEvent(fishName + "_Released");	
			UserDetails.GetInstance().SaveLocalData();
			
			QuestManager.GetInstance().CheckQuestData(repAward);
			
			// Keep and Release both end by switching off the effects enabled in OnEnable.
			effects.SetActive (false);
			break;
		default:
			break;
		}
	}
	
	void OnDisable()
	{
		// Leaving for the store or avatar screen keeps the scene objects for the return.
		if(isInventoryEnabled){
			return;	
		}
		
		if(selected_avatar){
			Destroy(selected_avatar);
			
		}
		
		if(EndAnims){
			EndAnims.gameObject.SetActive (false);
			Hook.gameObject.SetActive (false);
		}
		
		// After OnEnable this names the same object as fishObj, so the catch copy is removed here.
		if(FishManager.GetInstance().hookedFish){
			Destroy (FishManager.GetInstance().hookedFish);
		}

		Destroy (fishObj);

	}
	
	/// <summary>
	/// A badge is given only on the exact count that reaches a tier, and thresholds add up. With 5,
	/// 10 and 20, catch 5 gives bronze, 15 silver and 35 gold; any other count gives nothing.
	/// </summary>
	void CheckForBadgeUnlocking()
	{
		int id = FishManager.GetInstance().caughtFishId;
		
		int premBronze = XMLDetails.GetInstance().fishes[id].bronzeBadgeCount;
		int premSilver = XMLDetails.GetInstance().fishes[id].silverBadgeCount;
		int premGold = XMLDetails.GetInstance().fishes[id].goldBadgeCount;
		
		if(XMLDetails.GetInstance().fishes[id].catchCount == premBronze){
			UserDetails.GetInstance().AddCoins((int)XMLDetails.GetInstance().fishes[id].bronzeBadgeReward);
			GlobalVariables.GetInstance().badgeUnlocked = (int)BADGES.BRONZE;
			
		}
		else if(XMLDetails.GetInstance().fishes[id].catchCount == premBronze + premSilver){
			UserDetails.GetInstance().AddCoins((int)XMLDetails.GetInstance().fishes[id].silverBadgeReward);
			GlobalVariables.GetInstance().badgeUnlocked = (int)BADGES.SILVER;
		}
		else if(XMLDetails.GetInstance().fishes[id].catchCount == premBronze + premSilver + premGold){
			UserDetails.GetInstance().AddCoins((int)XMLDetails.GetInstance().fishes[id].goldBadgeReward);
			GlobalVariables.GetInstance().badgeUnlocked = (int)BADGES.GOLD;
		}
	}
	
	/// <summary>
	/// Copies the position and orthographic size of the second entry in Camera.allCameras to the
	/// third and makes the third full-screen; fewer than three cameras makes the indexing throw.
	/// </summary>
	void SetScrollCameraValues()
	{
		Vector3 curCharCamPos = Camera.allCameras[1].transform.position;
		float curCammOrthoSize = Camera.allCameras[1].orthographicSize;
			
		Camera.allCameras[2].rect = new Rect(0f, 0f, 1f, 1f);
		Camera.allCameras[2].transform.position = curCharCamPos;
		Camera.allCameras[2].orthographicSize = curCammOrthoSize;
	}

}
