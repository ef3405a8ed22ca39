/*
 * Runs the level-up sequence: an animated effect, then a reward panel, then optional panels for a
 * newly unlocked location and fish, and finally a return to play. Start builds both panels from
 * prefabs under the shared canvas and fills the reward texts from the level details for the
 * current level. OnEnable spawns the effect and refreshes those texts on later activations. Update
 * shows the reward panel once the effect animation nears its end. Each "awesome" click hides the
 * current panel and schedules ActivateNextPopup, which uses currentDisplayed to step through a
 * location, then a fish, then the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelUp : MonoBehaviour {
	#region Private properties

	private Text title;
	private Text coins;
	private Text reputation;
	private List<Text> unlockedFishNames;

	private GameObject levelUp_reward;
	private GameObject levelUp_unlocked;
	/// <summary>
	/// Tracks which unlock panel is showing so that ActivateNextPopup moves forward. None lets the
	/// location check run, Locations skips straight to the fish check, and Fishes ends the
	/// sequence.
	/// </summary>
	private DisplayedUnlockItems currentDisplayed = DisplayedUnlockItems.None;
	private bool isUnlockedLocationDisplayed;
	private bool isUnlockedFishesDisplayed;

	private GameObject levelUpEffect;

	private enum DisplayedUnlockItems {Reward, Locations, Fishes, None}

	#endregion

	void Awake () {
	
	}

	// Use this for initialization
	void Start () {
		// Both panels are built once and kept for the component's lifetime. They start hidden and
		// are shown only by Update and ActivateNextPopup.
		GameObject rewardPrefab = Resources.Load("Prefabs/UI/LevelUp_Reward") as GameObject;
		levelUp_reward = Instantiate (rewardPrefab);

		GameObject unlockedPrefab = Resources.Load("Prefabs/UI/LevelUp_Unlocked") as GameObject;
		levelUp_unlocked = Instantiate(unlockedPrefab);
		Button awesoneBtn1 = levelUp_unlocked.transform.FindChild ("Panel/awesome").GetComponent<Button> ();
		// Both "awesome" buttons pass the same name, so OnClick tells them apart by which panel is
		// active, not by the name.
		awesoneBtn1.onClick.AddListener (() => OnClick (awesoneBtn1.name));
		levelUp_unlocked.SetActive (false);
		levelUp_unlocked.transform.SetParent (GameManager.GetInstance().canvasObj, false);

		title = levelUp_reward.transform.FindChild("Panel/LevelName").GetComponent<Text>();
		coins = levelUp_reward.transform.FindChild("Panel/CoinsBG/CoinsImg/CoinsValue").GetComponent<Text>();
		reputation = levelUp_reward.transform.FindChild("Panel/CoinsBG/XpImg/XpValue").GetComponent<Text>();

		Button awesoneBtn = levelUp_reward.transform.FindChild ("Panel/awesome").GetComponent<Button> ();
		awesoneBtn.onClick.AddListener (() => OnClick (awesoneBtn.name));

		// These texts use the level number at the time Start runs; OnEnable rewrites them on every
		// later activation.
		title.text = XMLDetails.GetInstance().levelUpDetails[UserDetails.GetInstance().levelNo].title;
		coins.text = XMLDetails.GetInstance().levelUpDetails[UserDetails.GetInstance().levelNo].coinsAwarded.ToString();
		reputation.text = XMLDetails.GetInstance().levelUpDetails[UserDetails.GetInstance().levelNo].reputationAwarded.ToString();

		levelUp_reward.transform.SetParent (GameManager.GetInstance().canvasObj, false);
		levelUp_reward.SetActive (false);
	
	}

	/// <summary>
	/// On first activation OnEnable runs before Start, so the panel and text fields are still null
	/// and the null checks skip them; Start fills them right after. On later activations the texts
	/// are refreshed for the new level, and both panels stay hidden until the effect finishes.
	/// </summary>
	void OnEnable(){
		currentDisplayed = DisplayedUnlockItems.None;
		LoadLevelUpEffectPrefab ();
		if (title != null) {
			title.text = XMLDetails.GetInstance().levelUpDetails[UserDetails.GetInstance().levelNo].title;
		}
		if (coins != null) {
			coins.text = XMLDetails.GetInstance().levelUpDetails [UserDetails.GetInstance ().levelNo].coinsAwarded.ToString ();
		}
		if (reputation != null) {
			reputation.text = XMLDetails.GetInstance().levelUpDetails [UserDetails.GetInstance ().levelNo].reputationAwarded.ToString ();
		}
		if (levelUp_reward != null) {
			levelUp_reward.SetActive (false);
		}
		if (levelUp_unlocked != null) {
			levelUp_unlocked.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Polls the effect every frame. When the "LevelUpEffect" clip reaches normalizedTime 0.9,
		// which is 90% of its length, the effect is destroyed and the reward panel appears. After
		// Destroy the field compares equal to null, so this happens once per effect.
		if (levelUpEffect != null) {
			Animation anim = levelUpEffect.transform.GetChild(0).GetComponent<Animation>();
			if (anim["LevelUpEffect"].normalizedTime >= 0.9f) {
				Destroy(levelUpEffect);
				levelUp_reward.SetActive(true);
			}
		}
	}

	private void OnClick (string buttonName){
		SoundHandler._instance.PlayButtonSfx ();
		switch(buttonName){
		case "awesome":
			// The reward is granted only when the reward panel is dismissed. Energy, coins and
			// reputation for the current level are added and saved once at that point.
			if(levelUp_reward.activeInHierarchy){
				levelUp_reward.SetActive(false);
				UserDetails.GetInstance().AddEnergy(XMLDetails.GetInstance().levelUpDetails[UserDetails.GetInstance().levelNo].energyCapacity);
				UserDetails.GetInstance().AddCoins(XMLDetails.GetInstance().levelUpDetails[UserDetails.GetInstance().levelNo].coinsAwarded);
				UserDetails.GetInstance().AddReputationVal(XMLDetails.GetInstance().levelUpDetails[UserDetails.GetInstance().levelNo].reputationAwarded);
				UserDetails.GetInstance().SaveLocalData();
			}else {
				levelUp_unlocked.SetActive(false);
			}
			// Waits 0.2 seconds after hiding the current panel before the next panel is chosen and
			// shown.
			Invoke("ActivateNextPopup", 0.2f);
			break;
		}
	}

	/// <summary>
	/// Example: if the new level unlocks one location and one fish, the first call (None) shows the
	/// location and sets Locations. The second call skips the location check, shows the fish and
	/// sets Fishes. The third call finds nothing, so it switches to the in-game screen and game
	/// state.
	/// </summary>
	private void ActivateNextPopup() {
		if (IsAnyLocationUnlocked()) {
			currentDisplayed = DisplayedUnlockItems.Locations;
			levelUp_unlocked.SetActive(true);
		}else if (IsAnyFishesUnlocked()) {
			currentDisplayed = DisplayedUnlockItems.Fishes;
			levelUp_unlocked.SetActive(true);
		}else {
			currentDisplayed = DisplayedUnlockItems.None;
			levelUp_unlocked.SetActive(false);
			ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.IN_GAME, false);
			GameManager.GetInstance().SetGameState(GameManager.GameState.IN_GAME);
		}
	}

	private bool IsAnyLocationUnlocked() {
		// Only the first location whose levelRequired equals the current level is shown. Its name
		// is also stored in unlockedLocationName, and its sprite loads from Textures/Map by the
		// location's name.
		if (currentDisplayed == DisplayedUnlockItems.None) {
			for (int i=0; i<XMLDetails.GetInstance().locations.Count; i++) {
				if (UserDetails.GetInstance().levelNo == XMLDetails.GetInstance().locations[i].levelRequired) {
					UserDetails.GetInstance ().unlockedLocationName = XMLDetails.GetInstance ().locations [i].name;
					levelUp_unlocked.transform.FindChild ("Panel/UnlockedItem/Image").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Textures/Map/" + XMLDetails.GetInstance ().locations [i].name);
					levelUp_unlocked.transform.FindChild ("Panel/UnlockedItem/Text").GetComponent<Text> ().text = XMLDetails.GetInstance ().locations [i].displayName;
					return true;
				}
			}
		}
		return false;
	}
	
	private bool IsAnyFishesUnlocked() {
		// As with locations, only the first fish whose unlockLevel equals the current level is
		// shown, with its sprite from Textures/Fishes.
		if (currentDisplayed == DisplayedUnlockItems.Fishes) {
			return false;
		}
		Rect rect = new Rect(90f, 380f, 145f, 141f);
		Vector2 distBetFish = new Vector2 (5f, 5f);
		int fishCount = 0;
		for (int i=0; i<XMLDetails.GetInstance().fishes.Count; i++) {
			if (UserDetails.GetInstance().levelNo == XMLDetails.GetInstance().fishes[i].unlockLevel) {
				levelUp_unlocked.transform.FindChild ("Panel/UnlockedItem/Image").GetComponent<Image>().sprite = Resources.Load<Sprite> ("Textures/Fishes/" + XMLDetails.GetInstance ().fishes [i].name);
				levelUp_unlocked.transform.FindChild ("Panel/UnlockedItem/Text").GetComponent<Text> ().text = XMLDetails.GetInstance ().fishes [i].displayName;
				return true;
			}
		}
		return false;
	}

	private void LoadLevelUpEffectPrefab() {
		// Closes the current popup first. The effect is placed 20 units along world z from the
		// second entry of Camera.allCameras, so at least two enabled cameras must exist. The
		// effect's TextMesh shows the new level number.
		GameManager.GetInstance().RemovePopup();
		GameObject _effect = (GameObject)Resources.Load ("Prefabs/UI/levelUpEffect");
		Vector3 pos = Camera.allCameras[1].transform.position;
		pos.z += 20;
		levelUpEffect =  Instantiate (_effect, pos, Quaternion.identity)  as GameObject;
		levelUpEffect.transform.FindChild("LevelUp_Anim/group1/pPlane1/Level").GetComponent<TextMesh>().text = UserDetails.GetInstance().levelNo.ToString();
	}
}
