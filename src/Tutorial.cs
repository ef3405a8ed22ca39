/*
 * Runs a numbered, step-by-step tutorial. Each step shows one string from a fixed list, and some
 * steps add a bobbing arrow, a flicking-device animation or a text box over a HUD element. A step
 * can lock the current screen's buttons and unlock a single one. Update shows the step at
 * currentTutorialIndex whenever nothing is displayed and no condition is awaited. A tap, or a
 * click on the forced button, hides the step, and because DisplayTutorial advances the index,
 * steps chain on their own. Condition-based steps stop that chaining until other code calls
 * DisplayTutorialOfIndex, and some steps pause the game through Time.timeScale, which HideTutorial
 * restores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour 
{
	public static Tutorial instance;

    /// <summary>
    /// Entry n is the text of step n, and DisplayTutorial reads it at currentTutorialIndex, so
    /// every index that can be displayed needs an entry here.
    /// </summary>
    List<string> tutorialText;

    /// <summary>
    /// Takes the list count just before the step-16 text is added, so it equals 16.
    /// </summary>
    int dangerZoneTextId;
    int aboutToCatchTextId;

    /// <summary>
    /// DisplayTutorial raises this by one after each display, so while a step is up it points one
    /// past that step.
    /// </summary>
    public int currentTutorialIndex;
    Text tutorialTextMesh;
    bool isDisplayed;

    /// <summary>
    /// Serves both as the arrow and as the first flick frame; SetArrowPos and step 12 retexture,
    /// move and rotate it in place.
    /// </summary>
    CustomImage img1;
    CustomImage img2;

    /// <summary>
    /// What OnGUI draws: img1 for arrows, or img1 and img2 in turn while SwitchImages runs.
    /// </summary>
    CustomImage displayedImage;

    bool isArrowNeedToDisplay;
    bool isSecondStateDisplayed;
    /// <summary>
    /// While true, Update never shows a step by itself, so only DisplayTutorialOfIndex moves the
    /// tutorial on.
    /// </summary>
    bool isConditionBased;

    /// <summary>
    /// Set when a step appears while the button is still held, so the release of that same press
    /// does not hide the step at once.
    /// </summary>
    bool isTouchDown;
    bool isDeviceImageShown;

    GameObject hudElementBox;

    float timer;
    float sineAngle;

    float arrowPosY = 10;
    float arrowMoveDist = 10;

    int lineBreakWordCount = 30;

    bool isDisplayedOnce;
    /// <summary>
    /// A click must match this name before the step hides; string.Empty lets any tap hide it.
    /// </summary>
    string forcedButtonName;

    void Awake()
    {
        instance = this;

        img1 = new CustomImage ();
        img1.Init (new Rect (87, 80, 98, 124), "Textures/Tutorial/arrow", false);

        img2 = new CustomImage ();
        img2.Init (new Rect (535, 649, 251, 237), "Textures/Tutorial/flick_2", false);

        tutorialTextMesh = transform.FindChild ("Panel/MessageBG/Message").GetComponent<Text>();

        // Ends with HideTutorial, so the tutorial starts hidden.
        AddTutorialText();
    }

    // Use this for initialization
    void Start ()
    {
        GameManager.GetInstance().tutorial = gameObject;

        // Only on level 1, and only for an unfinished tutorial, the flick step is shown directly;
        // being condition-based, it keeps Update from showing further steps after it hides.
        if (Application.loadedLevel == 1 &&  UserDetails.GetInstance().isTutorialComplete == 0)
        {
            DisplayTutorialOfIndex(12);
        }
    }

    void AddTutorialText()
    {
        tutorialText = new List<string>();

        //0
        tutorialText.Add ("Hello there! Welcome to FishPro.");

        //1
        tutorialText.Add("This is your home and you can access many features from here.");

        //2
        tutorialText.Add ("You can also tap anywhere to move on to the next tutorial");

        //3
        tutorialText.Add ("Basic currency in the game. Tap here to buy some.");

        //4
        tutorialText.Add ("You'll lose energy whenever you fish. Energy can be replenished by consuming food items.");

        //5
        tutorialText.Add ("Reputation is earned by releasing fish and winning tournaments. Boost it to unlock in-game features.");

        //6
        tutorialText.Add ("Experience points show your progress in the game. They can be earned by fishing.");

        //7
        tutorialText.Add ("You can tap on customization to choose your favorite character");

        //8
        tutorialText.Add ("Tap on Friends to check out new Gifts! Try to explore other options when you have time");

        // 9
        tutorialText.Add ("Now without wasting time, let's go fishing!");

        //10
        tutorialText.Add (string.Empty);

        //11
        tutorialText.Add (string.Empty);

        //12
        tutorialText.Add("Flick the device to cast the line");

        //13
        tutorialText.Add("Whoa! Did you see that fish hit your lure? Reel it now");

        //14
        tutorialText.Add("You need to hook the fish quickly. Then keep reeling and keep the reeling meter between the bars");

        //15
        tutorialText.Add("Careful! If it goes too far, your line will snap or the fish will escape");

        //16
        dangerZoneTextId = tutorialText.Count;
        tutorialText.Add("Fish can be kept and sold from your inventory to earn coins. But, I'd really rather see you release 'em and keep 'em swimming!");

        //17
        tutorialText.Add("If you have trouble catching fish, tap the '?' button at the top left corner to see the recommended tackle from Help Me Fish");

        //18
        tutorialText.Add("Great job. Nice catch. Make sure you try out new spots and equipment, so you keep having fun.");

        //19
        tutorialText.Add("Shaking your device increases the possibility of fish getting attracted to the bait or lure.");

        //20
        tutorialText.Add("However, if the fish are close, that could scare the fish away. So be careful!");

        //21
        tutorialText.Add("You can switch between Auto and Manual Reeling from the Settings.");

        //22
        tutorialText.Add("Looks like you've learned the basics. From here you'll be on your own. Good luck.");

        HideTutorial();
    }

    // Update is called once per frame
    void Update ()
    {
        // Auto-advance runs only while the tutorial is unfinished, no condition is awaited, the
        // launch-data flag is cleared and the login screen is not current.
        if(UserDetails.GetInstance().isTutorialComplete == 0 && !isDisplayed && !isConditionBased && !UserDetails.GetInstance().isGettingDataFrmServerOnGameLaunch && ScreenManager.GetInstance ().currentScreen != ScreenManager.UIScreens.LOGIN)
		{
			DisplayTutorial ();
		}

		// While a forced button name is set, this block also runs on frames with no release, so a
		// matching button click hides the step without a tap.
		if(Input.GetMouseButtonUp(0) || forcedButtonName != string.Empty)
		{
			if(!isTouchDown && isDisplayed)
			{
				if(forcedButtonName == string.Empty || GlobalVariables.GetInstance().tutorial_ClickedBtn == forcedButtonName)
				{
					HideTutorial();
				}
			}

			// Cleared on each pass, so only the first release after a held display is skipped.
			isTouchDown = false;
		}

		if(isArrowNeedToDisplay)
		{
			// sineAngle is in radians for Mathf.Sin, so it wraps after a whole cycle of 2 pi.
			sineAngle += 10f * Time.deltaTime;

			if(sineAngle > 2 * Mathf.PI)
				sineAngle -= 2 * Mathf.PI;

			// Example: at sineAngle pi/2 the sine is 1, so y is arrowPosY + 10, and at 3pi/2 it is
			// arrowPosY - 10; at 10 radians per second a full swing takes about 0.63 seconds.
			float dist = Mathf.Sin (sineAngle);
			displayedImage._drawArea.y = arrowPosY + dist * arrowMoveDist;
		}
    }

    void OnGUI()
    {
		// displayedImage must be set whenever either flag is on, because OnGUI dereferences it.
		if (isArrowNeedToDisplay || isDeviceImageShown)
        {
            displayedImage.DrawGUI ();
        }
    }

    void DisplayTutorial()
    {
		// A step that leaves this false loses its forced button and arrow after the switch.
		bool isImgNeedToDisplay = false;

		// A non-zero value puts the text in a box over a HUD element instead of the main panel.
		Vector2 pos = Vector2.zero;

        switch (currentTutorialIndex)
        {
			case 0:
				DisableAllButtons ();
			break;

			//Add Coins
			case 3:
				// Steps 3 to 6 point the arrow at successive HUD elements; steps 4 to 6 do not
				// rotate it, so they keep the angle 0 set here.
				SetArrowPos (87, 165, true, 0, false);
				displayedImage = img1;
				isImgNeedToDisplay = true;
			pos = new Vector3 (37f, -225f);
				break;

			//Energy
			case 4:
				SetArrowPos (288, 165, false, 0, false);
				displayedImage = img1;
				isImgNeedToDisplay = true;
				pos = new Vector3 (108f, -225);
				break;

			//Reputation
			case 5:
				SetArrowPos (458, 165, false, 0, false);
				displayedImage = img1;
				isImgNeedToDisplay = true;
				pos = new Vector3 (108f, -225);
				break;

			//XP
			case 6:
				SetArrowPos (614, 165, false, 0, false);
				displayedImage = img1;
				isImgNeedToDisplay = true;
				pos = new Vector3 (108f, -225);
				break;

			//Go Fishing
			case 9:
				SetArrowPos (500, 796, true, 180, false);

				forcedButtonName = "GoFishing";
				EnableButton("HomeScapeUI/GoFishing");

				isImgNeedToDisplay = true;
				break;

			//Select Newbie shallows
			case 10:
				// Step 10's text is empty, so no panel appears; the step only locks the screen
				// until the map spot button is clicked.
				DisableAllButtons();

				forcedButtonName = "Newbie_Shallows";
				EnableButton("Map/BG/BG/Newbie_Shallows");
				isImgNeedToDisplay = true;
				break;

			case 11:


				SetArrowPos (566, 529, false, 0, false);

				forcedButtonName = "Newbie Shallows";
				isImgNeedToDisplay = true;

				// From here on, the next step waits for an outside DisplayTutorialOfIndex call,
				// such as the one for step 12 in Start.
				isConditionBased = true;
				break;

			//Flick This device to Fish
			case 12:
				// img1 takes the first flick frame at img2's rect, and SwitchImages alternates the
				// two every 0.4 seconds until HideTutorial cancels it.
				isDeviceImageShown = true;
				isConditionBased = true;
				img1.SetTexture ("Textures/Tutorial/flick_1");
				img1.SetRotationAngle (0);
				img1.SetDrawRect (new Rect (535, 649, 251, 237), false);
				InvokeRepeating ("SwitchImages", 0, 0.4f);

				DisableAllButtons ();
				isImgNeedToDisplay = true;

			break;

			//Lure Nibbled
			case 13:
				// Leaving the condition flag off lets Update show step 14 as soon as this step is
				// dismissed.
				isConditionBased = false;

				// Freezes time-scaled play while the text is up; HideTutorial sets the scale back
				// to 1.
				Time.timeScale = 0;

				break;

			//Hook Fish
			case 14:
				isConditionBased = true;

				Time.timeScale = 0;
				break;

			//In the zone
			case 15:
				isDisplayedOnce = true;

				Time.timeScale = 0;
				break;

			//Release fish
			case 16:
				transform.FindChild ("Panel").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 271);

				isConditionBased = true;

				displayedImage = img1;
				img1.SetTexture("Textures/Tutorial/arrow");

				SetArrowPos (502, 775, true, 180);

				DisableAllButtons ();

				forcedButtonName = "Release";
				EnableButton("ResultScreen/Panel/BG/ReleaseBG/Release");

				isImgNeedToDisplay = true;
				// The flag ends false, so after the release click, Update shows steps 17 to 22 in
				// turn.
				isConditionBased = false;
				break;

			case 17:
				transform.FindChild ("Panel").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 122);
				break;

			//Complete
			case 22:
				// Marking completion in memory stops Update's auto-display, and PlayerPrefs keeps
				// it for later sessions; every button on the canvas becomes clickable again.
				UserDetails.GetInstance ().isTutorialComplete = 1;
				PlayerPrefs.SetInt ("isTutorialComplete", 1);

				EnableAllButtons ();
				break;
        }

		if(!isImgNeedToDisplay)
		{
			forcedButtonName = string.Empty;
			isArrowNeedToDisplay = false;
		}
       
        tutorialTextMesh.text = tutorialText[currentTutorialIndex];

		//hudElementBox
		if(pos != Vector2.zero)
		{
			// A fresh box is instantiated each time; HideTutorial destroys the one held in
			// hudElementBox.
			GameObject hudElementObj = (GameObject)Resources.Load ("Prefabs/UI/TutorialBox");
			hudElementBox = Instantiate(hudElementObj);
			hudElementBox.transform.SetParent(GameManager.GetInstance().canvasObj, false);
			
			hudElementBox.GetComponent<RectTransform>().anchoredPosition = pos;
			hudElementBox.transform.FindChild ("Text").GetComponent<Text> ().text = tutorialText[currentTutorialIndex];
		}
		else if(tutorialText[currentTutorialIndex] != string.Empty)
		{
			transform.FindChild ("Panel").gameObject.SetActive (true);
			tutorialTextMesh.gameObject.SetActive (true);
		}

		isDisplayed = true;
        currentTutorialIndex++;

		if(Input.GetMouseButton(0))
			isTouchDown = true;
    }

	void EnableButton(string buttonPath)
	{
		// buttonPath is relative to the canvas object; a path that is not found leaves FindChild
		// with null, and GetComponent then throws.
		Button screenUIButton =  GameManager.GetInstance().canvasObj.FindChild (buttonPath).GetComponent<Button>();
		screenUIButton.interactable = true;
	}

    void EnableAllButtons()
    {
        // Passing true includes buttons on inactive objects, so screens not currently shown are
        // unlocked too.
        Button[] allButtons = GameManager.GetInstance().canvasObj.GetComponentsInChildren<Button>(true); 

        foreach (Button btn in allButtons)
        {
           btn.interactable = true;
        }

    }

	void DisableAllButtons()
	{
		Debug.Log ("ScreenManager.GetInstance().currentScreen" + ScreenManager.GetInstance().currentScreen);

		// Only the current screen's buttons are locked, inactive ones included.
		Button[] allButtons = ScreenManager.GetInstance ().GetScreenObject (ScreenManager.GetInstance ().currentScreen).GetComponentsInChildren<Button> (true); 
		
		foreach (Button btn in allButtons) 
		{
				btn.interactable = false;
		}
		
	}

    /// <summary>
    /// Leaves currentTutorialIndex, forcedButtonName and isConditionBased untouched, so the next
    /// step and its gating carry over.
    /// </summary>
    public void HideTutorial()
    {
        timer = 0;
        Time.timeScale = 1;

        CancelInvoke("SwitchImages");

        isDeviceImageShown = false;

        isDisplayed = false;
        isArrowNeedToDisplay = false;
        isTouchDown = false;

        if (hudElementBox)
        {
            Destroy(hudElementBox);
        }

        transform.FindChild ("Panel").gameObject.SetActive (false);
    }

    void SwitchImages()
    {
		// InvokeRepeating calls this every 0.4 seconds while step 12 is up.
		if(isSecondStateDisplayed)
		{
			displayedImage = img1;
		}
		else
		{
			displayedImage = img2;
		}

        isSecondStateDisplayed = !isSecondStateDisplayed;
    }

    void SetArrowPos(int x, int y, bool isNeedToRotate = false, float angle = 0, bool isAccToRes = false)
    {
        img1.SetDrawRect(new Rect(x, y, 58, 84), isAccToRes);
		// Read back from the draw area rather than taken from y, so the bob in Update centres on
		// the position actually stored.
		arrowPosY = img1._drawArea.y;
        isArrowNeedToDisplay = true;

        // Without a rotation, the arrow keeps whatever angle an earlier step gave it.
        if (isNeedToRotate)
        {
            img1.SetRotationAngle (angle);
        }
    }

    public void DisplayTutorialOfIndex(int index)
    {
        // Step 15 is shown at most once; a later request returns without changing the index.
        if (index == 15 && isDisplayedOnce)
        {
            return;
        }

        currentTutorialIndex = index;

        DisplayTutorial();
    }

    public bool IsTutorialDisplayed()
    {
        return isDisplayed;
    }
}
