/*
 * Drives the location map. Each map pointer button opens a details popup for its location, and the
 * popup's GoFishing button loads that location. Start wires every button under the map, picks each
 * pointer's sprite from the last played spot and the player's level, and writes display names from
 * the location list. Location names are parsed into the LocationNames enum, and that value indexes
 * the locations list, so button names, enum names and list order must line up. Choosing a location
 * sets fog and ambient values on GameManager, records the spot and starts loading; each OnClick
 * call then saves the selected region and spot.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapSelection : MonoBehaviour {
	
	/// <summary>
	/// Pointer sprites: the last played sprite takes precedence over unlocked, and locked applies
	/// when the player's level is below the location's levelRequired.
	/// </summary>
	public Sprite mapPointerUnlocked;
	public Sprite mapPointerLastPlayed;
	public Sprite mapPointerLocked;

	private Transform locationDetailsPopup;
	private bool loadLocation = false;
	private Transform closeBtn;
	/// <summary>
	/// Set by ShowLocationDetailsPopup and read when GoFishing is clicked, so GoFishing loads the
	/// location whose popup was opened last.
	/// </summary>
	private string selectedLocation;

	void Awake () {
		// The tutorial arrow is hidden once the tutorial is complete. During the tutorial it stays
		// visible until Newbie_Shallows is opened.
		if (UserDetails.GetInstance ().isTutorialComplete == 1) {
			transform.FindChild("BG/BG/TutorialArrow").gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
		// Map scrolling is turned off while the tutorial is incomplete.
		if (UserDetails.GetInstance().isTutorialComplete == 0) {
			transform.FindChild("BG").GetComponent<ScrollRect>().enabled = false;
		}else {
			transform.FindChild("BG").GetComponent<ScrollRect>().enabled = true;
		}

		closeBtn = transform.FindChild ("CloseBtn");
		locationDetailsPopup = transform.Find("LocationDetailsPopup");

		// GoFishing goes through OnClick, which also saves. PopupClose only hides the popup and
		// saves nothing.
		Button btn = locationDetailsPopup.FindChild ("GoFishing").GetComponent<Button> ();
		btn.onClick.AddListener(() => OnClick(btn.name));

		Button popupCloseBtn = locationDetailsPopup.FindChild ("PopupClose").GetComponent<Button> ();
		popupCloseBtn.onClick.AddListener(() => HideLocationDetailsPopup());

		// Passing true also collects buttons on inactive objects, including the popup's own
		// buttons, which are skipped here because they were wired above. The close button calls
		// OnClick, and every other button is treated as a map pointer whose name must be a
		// location name.
		Button[] btns = transform.GetComponentsInChildren<Button> (true);
		foreach (Button clickedButton in btns) {
			if (clickedButton.name == "GoFishing" || clickedButton.name == "PopupClose") {
				continue;
			}
			if (clickedButton.name == closeBtn.name) {
				clickedButton.onClick.AddListener (() => OnClick (clickedButton.name));
			} else {
				clickedButton.onClick.AddListener (() => ShowLocationDetailsPopup (clickedButton.name));
				// Example with the player at level 3: the last played spot gets
				// mapPointerLastPlayed, a location needing level 2 gets mapPointerUnlocked, and
				// one needing level 5 gets mapPointerLocked.
				if (UserDetails.GetInstance().selectedSpot == clickedButton.name) {
					clickedButton.GetComponent<Image>().sprite = mapPointerLastPlayed;
				}else if (IsLocationUnlocked(clickedButton.name, false)) {
					clickedButton.GetComponent<Image>().sprite = mapPointerUnlocked;
				}else {
					clickedButton.GetComponent<Image>().sprite = mapPointerLocked;
				}
			}
		}

		// Every location in the list needs a child under BG/BG with its name and a Text child;
		// otherwise FindChild returns null and the GetComponent call throws.
		for (int i=0; i<XMLDetails.GetInstance().locations.Count; i++) {
			transform.FindChild("BG/BG/" + XMLDetails.GetInstance().locations[i].name + "/Text").GetComponent<Text>().text = XMLDetails.GetInstance().locations[i].displayName;
		}
	}

	// Update is called once per frame
	void Update () {
		// Escape cannot close the map during the tutorial, so the player cannot skip the first
		// spot, nor behind a popup.
		if (UserDetails.GetInstance().isTutorialComplete == 1 && Input.GetKeyDown(KeyCode.Escape) && !GameManager.GetInstance ().IsPopupVisible ()) {
			CloseScreen();
		}
		if (GameManager.GetInstance ().IsPopupVisible ()) {
			return;
		}
	}

	/// <summary>
	/// Restores the map's close button, which is hidden while the popup is open.
	/// </summary>
	private void HideLocationDetailsPopup(){
		SoundHandler._instance.PlayButtonSfx ();
		closeBtn.gameObject.SetActive(true);
		locationDetailsPopup.gameObject.SetActive (false);
	}

	/// <summary>
	/// The popup opens even for locked locations, but GoFishing is then disabled and reads
	/// "Locked". Opening Newbie_Shallows records the click for the tutorial and hides its arrow.
	/// </summary>
	public void ShowLocationDetailsPopup(string name){
		selectedLocation = name;
		SoundHandler._instance.PlayButtonSfx ();
		if (name == "Newbie_Shallows") {
			GlobalVariables.GetInstance ().tutorial_ClickedBtn = name;
			transform.FindChild("BG/BG/TutorialArrow").gameObject.SetActive(false);
		}
		closeBtn.gameObject.SetActive(false);
		if (IsLocationUnlocked (name)) {
			locationDetailsPopup.FindChild("GoFishing").GetComponent<Button>().interactable = true;
			locationDetailsPopup.FindChild("GoFishing/Text").GetComponent<Text>().text = "Go Fishing";
		}else {
			locationDetailsPopup.FindChild("GoFishing").GetComponent<Button>().interactable = false;
			locationDetailsPopup.FindChild("GoFishing/Text").GetComponent<Text>().text = "Locked";
		}
		locationDetailsPopup.gameObject.SetActive (true);
		// The parse ignores case, and a name that is not a LocationNames member throws
		// ArgumentException before any details are written.
		int i = (int) System.Enum.Parse (typeof (XMLDetails.LocationNames), name, true);
		locationDetailsPopup.FindChild ("LocationName").GetComponent<Text> ().text = XMLDetails.GetInstance().locations[i].displayName;
		locationDetailsPopup.FindChild ("WaterType").GetComponent<Text> ().text = XMLDetails.GetInstance().locations[i].type;
		locationDetailsPopup.FindChild ("UnlockLevel").GetComponent<Text> ().text = XMLDetails.GetInstance().locations[i].levelRequired.ToString();
		locationDetailsPopup.FindChild ("LocationIcon").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Textures/Map/" + XMLDetails.GetInstance ().locations[i].name);
		// availableSpecies is a comma-separated list of FishType names, and each name is parsed to
		// an index into the fishes list. There are only three slots: with two species, Fish0 and
		// Fish1 get names and Fish2 is cleared; species after the third are not shown.
		string[] fishNames = XMLDetails.GetInstance ().locations [i].availableSpecies.Split (',');
		for (int j = 0; j < 3; j++) {
			if (j < fishNames.Length) {
				int k = (int) System.Enum.Parse (typeof (XMLDetails.FishType), fishNames [j], true);
				Text fishName = locationDetailsPopup.FindChild ("Fish" + j).GetComponent<Text> ();
				fishName.text = XMLDetails.GetInstance ().fishes [k].displayName;
			} else {
				locationDetailsPopup.FindChild ("Fish" + j).GetComponent<Text> ().text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Reached only from the map's close button and from GoFishing.
	/// </summary>
	private void OnClick (string name){
		SoundHandler._instance.PlayButtonSfx ();
		switch (name) {
		case "CloseBtn":
			CloseScreen ();
			break;
		case "GoFishing":
			SetLocationFogSettings(selectedLocation);
			break;
		}
		// This line runs after either case, so closing the map also saves the selected region and
		// spot.
		UserDetails.GetInstance().SaveSelectedRegionAndSpot();
	}

	/// <summary>
	/// Copies the current locationId to prevLocationId before overwriting it. Each case sets
	/// locationId, calls LoadLocation, then sets the underwater fog density, start and end
	/// distances, fog colour and ambient light on GameManager, and records the spot. A name that
	/// matches no case changes only prevLocationId.
	/// </summary>
	private void SetLocationFogSettings(string locName) {
		GlobalVariables.GetInstance ().prevLocationId = GlobalVariables.GetInstance ().locationId;
		switch (locName) {
		case "Red_Hat_Creek":
			GlobalVariables.GetInstance().locationId = 0;
			LoadLocation ("Red_Hat_Creek");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = 15;
			GameManager.GetInstance ().fogEndDist_uw = 150;
			// Channels are given as 0 to 255, so (130, 205, 85, 255) becomes about (0.51, 0.80,
			// 0.33, 1.0).
			GameManager.GetInstance ().fogColor_uw = SetColorValue (130, 205, 85, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (150, 150, 150, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Kingfish_Reef":
			GlobalVariables.GetInstance().locationId = 1;
			LoadLocation ("Kingfish_Reef");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = 5;
			GameManager.GetInstance ().fogEndDist_uw = 97;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (102, 174, 251, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (155, 155, 155, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Sailing_Away":
			GlobalVariables.GetInstance().locationId = 2;
			LoadLocation ("Sailing_Away");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = 0;
			GameManager.GetInstance ().fogEndDist_uw = 90;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (8, 194, 231, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (150, 150, 150, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Salty_Wreck":
			GlobalVariables.GetInstance().locationId = 3;
			LoadLocation ("Salty_Wreck");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = -20;
			GameManager.GetInstance ().fogEndDist_uw = 95;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (41, 178, 223, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (150, 150, 150, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Dorado_Grass":
			GlobalVariables.GetInstance().locationId = 4;
			LoadLocation ("Dorado_Grass");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = 5;
			GameManager.GetInstance ().fogEndDist_uw = 97;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (38, 174, 225, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (155, 155, 155, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Tico_Reef":
			GlobalVariables.GetInstance().locationId = 5;
			LoadLocation ("Tico_Reef");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = -7;
			GameManager.GetInstance ().fogEndDist_uw = 85;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (39, 157, 255, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (150, 150, 150, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Hoos_Corner":
			GlobalVariables.GetInstance().locationId = 6;
			LoadLocation ("Hoos_Corner");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = 5;
			GameManager.GetInstance ().fogEndDist_uw = 97;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (38, 174, 225, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (155, 155, 155, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Mermaid_Rocks":
			GlobalVariables.GetInstance().locationId = 7;
			LoadLocation ("Mermaid_Rocks");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = 5;
			GameManager.GetInstance ().fogEndDist_uw = 120;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (0, 202, 255, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (150, 150, 150, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Mimi_River":
			GlobalVariables.GetInstance().locationId = 8;
			LoadLocation ("Mimi_River");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = -5;
			GameManager.GetInstance ().fogEndDist_uw = 120;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (0, 111, 106, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (120, 120, 120, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Orchard_Cove":
			GlobalVariables.GetInstance().locationId = 9;
			LoadLocation ("Orchard_Cove");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = 5;
			GameManager.GetInstance ().fogEndDist_uw = 97;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (38, 174, 225, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (155, 155, 155, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Maya_Shores":
			GlobalVariables.GetInstance().locationId = 10;
			LoadLocation ("Maya_Shores");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = -30;
			GameManager.GetInstance ().fogEndDist_uw = 195;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (0, 185, 235, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (81, 81, 81, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Mid_Rocks":
			GlobalVariables.GetInstance().locationId = 11;
			LoadLocation ("Mid_Rocks");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = -5;
			GameManager.GetInstance ().fogEndDist_uw = 195;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (35, 236, 228, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (150, 150, 150, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Native_Reef":
			GlobalVariables.GetInstance().locationId = 12;
			LoadLocation ("Native_Reef");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = 30;
			GameManager.GetInstance ().fogEndDist_uw = 150;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (68, 214, 214, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (120, 120, 120, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Riverside_Reef":
			GlobalVariables.GetInstance().locationId = 13;
			LoadLocation ("Riverside_Reef");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = 20;
			GameManager.GetInstance ().fogEndDist_uw = 125;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (112, 221, 249, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (120, 120, 120, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Newbie_Shallows":
			// The locationId values are literals set per case, running from 0 for Red_Hat_Creek to
			// 15 for Sunken_Rocks in case order.
			GlobalVariables.GetInstance().locationId = 14;
			LoadLocation ("Newbie_Shallows");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = 25;
			GameManager.GetInstance ().fogEndDist_uw = 165;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (38, 184, 160, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (200, 200, 200, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		case "Sunken_Rocks":
			GlobalVariables.GetInstance().locationId = 15;
			LoadLocation ("Sunken_Rocks");
			GameManager.GetInstance ().fogDensity_uw = 0.03f;
			GameManager.GetInstance ().fogStartDist_uw = 5;
			GameManager.GetInstance ().fogEndDist_uw = 120;
			GameManager.GetInstance ().fogColor_uw = SetColorValue (85, 210, 238, 255);
			GameManager.GetInstance ().ambientLightColor_uw = SetColorValue (130, 130, 130, 255);
			UserDetails.GetInstance ().selectedSpot = locName;
			break;
		}
	}

	/// <summary>
	/// Returns true when the player's level is at least the location's levelRequired; for example,
	/// level 4 opens a location that requires 4. Unknown names throw from Enum.Parse.
	/// </summary>
	private bool IsLocationUnlocked(string locationName, bool showPopup = true) {
		int i = (int) System.Enum.Parse (typeof (XMLDetails.LocationNames), locationName, true);
		int locationRequiredLevel = XMLDetails.GetInstance().locations[i].levelRequired;
		if (locationRequiredLevel <= UserDetails.GetInstance().levelNo) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Switches the game state to LOADING, hides the tutorial and detaches it from its parent, then
	/// asks GameManager to load the spot by name.
	/// </summary>
	private void LoadLocation(string spotName) {
		GameManager.GetInstance().SetGameState(GameManager.GameState.LOADING);
		GameManager.GetInstance ().HideTutorial ();
		GameManager.GetInstance ().tutorial.transform.parent = null;
		GameManager.GetInstance().LoadSpot(spotName);
		loadLocation = false;
	}

	/// <summary>
	/// Converts 0 to 255 channel values to the 0 to 1 range that Color expects; for example, 150
	/// gives about 0.588.
	/// </summary>
	private Color SetColorValue(int r, int g, int b, int a){
		return new Color (r/255f, g/255f, b/255f, a/255f);
	}
	
	/// <summary>
	/// Switches to the home screen without calling RemovePopup, unlike MailBox.CloseScreen.
	/// </summary>
	private void CloseScreen() {
		ScreenManager.GetInstance ().SetUIScreen (ScreenManager.UIScreens.HOME_SCAPE, false);
	}
}
