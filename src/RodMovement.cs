/*
 * Shows and drives a first-person fishing rod: it picks which rod mesh and reel group are visible,
 * swaps the displayed bait, tilts the rod from the accelerometer while idle, and starts a cast
 * from either a hold-to-charge on-screen button or an upward flick of the device. Both cast paths
 * set castAnimState and then call PlayCastAnim, which cross-fades one of three casting clips and
 * raises startCasting and isInTransition. Update then waits for that clip to stop. It records the
 * bait position as the line end, derives reel directions toward the camera's "fishCatchPt" child,
 * spends one energy and schedules ToggleLocation, which clears isInTransition. OnGUI draws the
 * button and moves power_value while the button is held, and Update turns that value into the
 * bar's fill height.
 */
using System;
using UnityEngine;

public class RodMovement : MonoBehaviour {

    /// <summary>
    /// Cast strength bands. NEAR, MEDIUM and FAR select the Casting_Low, Casting_Medium and
    /// Casting_Max clips in PlayCastAnim; NONE selects no clip.
    /// </summary>
    private enum CAST_ANIM_STATES
    {
		NEAR,
        MEDIUM, 
        FAR,
		NONE
    }

	private const float lowPassFilterFactor = 0.2f;	

    /// <summary>
    /// Parent transform under which each display copy of the selected bait is attached.
    /// </summary>
    public GameObject bait;
    /// <summary>
    /// Visible bait copy. It is replaced when the bait changes, hidden when a cast finishes and
    /// shown again by PlayIdleAnim.
    /// </summary>
    public GameObject baitForDisplay;
    public GameObject rope;
    bool isCastButtonTouched;
    public bool displayCastButton;
    /// <summary>
    /// powerIncSpeed is power units per second; direction is +1 or -1, so a held button makes power
    /// bounce between 0 and power_max.
    /// </summary>
    int powerIncSpeed, direction;
    /// <summary>
    /// powerBarFillHeight is the full bar height taken in Start; a fraction of it is drawn each
    /// frame.
    /// </summary>
    float powerBarFillHeight, power_value, power_max = 100;

    CustomImage castingBg;
    CustomButton castButton;
    CustomImage castingPowerBar;
    /// <summary>
    /// Bottom edge of the power bar, kept fixed so the fill grows upward from it.
    /// </summary>
    float powerimageStartY;
    /// <summary>
    /// Passed to the bar's DrawGUI; Update keeps its height equal to the fill fraction, 0 to 1.
    /// </summary>
    Rect castingPowerBarRect;

    public float currentAccelerationSpeed;
    /// <summary>
    /// Minimum rise in acceleration.y between frames that counts as a cast flick; Start sets it to
    /// 0.3.
    /// </summary>
    public float flickThreshold;
    /// <summary>
    /// True from PlayCastAnim until Update sees the casting clip stop; that finish step runs once
    /// per cast because it clears this.
    /// </summary>
    public bool startCasting;
    public bool isCasted;
    public bool isCastingDoneAtLeasetOnce;

    float minAngle = -60f, maxAngle = 31f, minGyro = 0.4f;
    public float deviceTiltspeed;

	/// <summary>
	/// Current minus previous frame's acceleration.y; a positive jump above flickThreshold triggers
	/// a flick cast.
	/// </summary>
	float changeInAcceleration;	
	float previousAccelerationReading;
	float currentAccelerationReading;
	
	Vector3 euler = Vector3.zero;
	Vector3 localRotation;
	
	/// <summary>
	/// FishingRod's Euler angles at Start; PlayCastAnim restores its x before each cast.
	/// </summary>
	Vector3 initialRotation;
    /// <summary>
    /// True from PlayCastAnim until ToggleLocation runs. It blocks tilting and flick casts, and
    /// Update copies it into GlobalVariables.isCasted.
    /// </summary>
    bool isInTransition;
	
	int castAnimType;
	/// <summary>
	/// Name of the casting clip in flight; Update polls it to detect the end of the cast.
	/// </summary>
	string currentAnim;

	CAST_ANIM_STATES castAnimState;
	
	public Transform lineStartTransform;
	/// <summary>
	/// lineEndPos starts at the line start and becomes the bait's world position after a cast;
	/// reelinInDir and reelOutDir are opposite unit vectors along the line.
	/// </summary>
	public Vector3 lineEndPos, reelinInDir, reelOutDir, fishCatchPt;

	/// <summary>
	/// Smoothed tilt reading carried from frame to frame so the rod eases toward new readings.
	/// </summary>
	private float lastAcceleoReading;
	private float curAcceleroVal;

	void OnEnable () {
		// Makes the next Update reapply the rod selection even when isNeedTOChangeRod is not set.
		checkOnceOnEnable = true;
	}

	// Use this for initialization
	void Start () {
		// Each path must exist under the main camera; if one does not, FindChild returns null and
		// Start throws before the rest of setup runs.
		basicRodGeo = Camera.main.transform.FindChild ("FishingRod/Fp@Casting_max_01/FishingRod_geo_grp/Rod_grp/Rod01_geo").transform;
		rod2Geo = Camera.main.transform.FindChild ("FishingRod/Fp@Casting_max_01/FishingRod_geo_grp/Rod_grp/spinning_Rod_geo").transform;
		rodType1 = Camera.main.transform.FindChild ("FishingRod/Fp@Casting_max_01/FishingRod_geo_grp/spincasting_reel_grp").transform;
		rodType2 = Camera.main.transform.FindChild ("FishingRod/Fp@Casting_max_01/FishingRod_geo_grp/spinning_reel_grp").transform;
		rodType3 = Camera.main.transform.FindChild ("FishingRod/Fp@Casting_max_01/FishingRod_geo_grp/baitcast_reel_grp").transform;
		rodType4 = Camera.main.transform.FindChild ("FishingRod/Fp@Casting_max_01/FishingRod_geo_grp/conventional_reel_grp").transform;

		// The line starts with zero length until a cast moves its end to the bait.
		lineEndPos = lineStartTransform.position;
		displayCastButton = true;
		isCastButtonTouched = false;
		powerIncSpeed = 50;
		direction = 1;
		
		GUIStyle castStyle = new GUIStyle ();
		castStyle.normal.background = (Texture2D) (object) Resources.Load ("Textures/AutoCast/Cast button_N");
		castStyle.active.background = (Texture2D) (object) Resources.Load ("Textures/AutoCast/Cast button_H");

		castingBg = new CustomImage ();
		castingBg.Init (new Rect (45,627,137,349), "Textures/AutoCast/bar fill copy", true);
		castButton = new CustomButton ();
		castButton.Init (new Rect (0, 0, 122, 121), string.Empty, castStyle, true, CustomButton.ButtonType.FIXED_MODEL, CustomButton.SlideMode.SLIDE_IN_FROM_LEFT);

		// Integer arithmetic, since Screen.width is an int. A 1536-wide screen gives 12, and a
		// 1000-wide screen gives 6000 / 768 = 7, truncated.
		float _tmpButtonOffset = (6 * Screen.width / 768);
		float _tempCastOffset = (165 * Screen.height / 1024);
		// Places the button slightly in from the background's left edge and 63% of the way down
		// it.
		castButton.setposition (new Vector2 (castingBg._drawArea.x + _tmpButtonOffset, castingBg._drawArea.y + 0.63f * castingBg._drawArea.height));

		castingPowerBar = new CustomImage ();
		castingPowerBar.Init (new Rect (95,635,36,203), "Textures/AutoCast/castbar fill", true);		

		powerimageStartY = castingPowerBar._drawArea.y + castingPowerBar._drawArea.height;
		powerBarFillHeight = castingPowerBar._drawArea.height;

		castingPowerBarRect = new Rect (0, 0, 1, 0);

		castAnimState = CAST_ANIM_STATES.NONE;
		isInTransition = false;
		isCasted = false;
		isCastingDoneAtLeasetOnce = false;

		// Seeding both readings with the same value makes the first frame's change zero, so no
		// flick fires at start.
		previousAccelerationReading = currentAccelerationReading = Input.acceleration.y;
		
		initialRotation = Camera.main.transform.FindChild ("FishingRod").transform.eulerAngles;
		
		startCasting = false;
		flickThreshold = 0.3f;
		Input.gyro.enabled = true;
	}

	float maxGyro;
	float inputGyro, dir;
	bool checkOnceOnEnable;
	// Update is called once per frame
	void Update () {
		// The bait is only swapped while no fish is hooked. A null bait just removes the display
		// copy, and the flag is cleared either way.
		if (GlobalVariables.GetInstance ().isNeedTOChangeBait && !FishManager.GetInstance ().isHooked) {
			Destroy (baitForDisplay);
			if(GlobalVariables.GetInstance().bait != null){
				baitForDisplay = (GameObject)Instantiate(GlobalVariables.GetInstance().bait.gameObject, bait.transform.localPosition,Quaternion.identity);
				// The copy's second child is hidden; the copy is then zeroed under the bait
				// transform so it sits exactly at the bait.
				baitForDisplay.transform.GetChild(1).gameObject.SetActive(false);
				baitForDisplay.transform.parent = bait.transform;
				baitForDisplay.transform.localPosition = Vector3.zero;
				baitForDisplay.transform.localRotation = Quaternion.identity;
				baitForDisplay.SetActive(true);
			}
			GlobalVariables.GetInstance ().isNeedTOChangeBait = false;
		}

		// Runs on a rod change request and once after each enable, because OnEnable sets
		// checkOnceOnEnable.
		if (GlobalVariables.GetInstance ().isNeedTOChangeRod || checkOnceOnEnable) {
			checkOnceOnEnable = false;
			//Hide Conventional Reels for Fresh Water Environment
			if(XMLDetails.GetInstance().locations[GlobalVariables.GetInstance().locationId].type == "Fresh Water"){
				// In fresh-water locations, a selected rod whose id is in conventionalRodIDs is
				// reset to rod 0.
				var conventionalReel = Array.FindIndex(GlobalVariables.GetInstance().conventionalRodIDs,(int item) => item == UserDetails.GetInstance().selectedRod);
				if (conventionalReel != -1){
					UserDetails.GetInstance().selectedRod=0;
				}
			}

			// Rod 0 uses the basic rod mesh with the first reel group. Every other listed id uses
			// the spinning rod mesh with a texture named by the id, and the id's group decides
			// which single reel group is shown.
			switch (UserDetails.GetInstance().selectedRod){
			case 0:
				Texture rod0 = Resources.Load ("Textures/Rods/Textures/spincasting_reel_t") as Texture;
				basicRodGeo.transform.GetComponent<Renderer>().material.mainTexture = rod0;
				basicRodGeo.gameObject.SetActive(true);
				rod2Geo.gameObject.SetActive(false);

				rodType1.gameObject.SetActive(true);
				rodType2.gameObject.SetActive(false);
				rodType3.gameObject.SetActive(false);
				rodType4.gameObject.SetActive(false);
				break;
			case 1:
			case 3:
			case 6:
			case 8:
			case 9:
			case 11:
			case 14:
				basicRodGeo.gameObject.SetActive(false);
				rod2Geo.gameObject.SetActive(true);
				rod2Geo.transform.GetComponent<Renderer>().material.mainTexture = Resources.Load ("Textures/Rods/Textures/" + UserDetails.GetInstance ().selectedRod.ToString ()) as Texture;
				
				rodType1.gameObject.SetActive(false);
				rodType2.gameObject.SetActive(true);
				rodType3.gameObject.SetActive(false);
				rodType4.gameObject.SetActive(false);
				break;

			case 2:
			case 5:
			case 10:
			case 12:
				basicRodGeo.gameObject.SetActive(false);
				rod2Geo.gameObject.SetActive(true);
				rod2Geo.transform.GetComponent<Renderer>().material.mainTexture = Resources.Load ("Textures/Rods/Textures/" + UserDetails.GetInstance ().selectedRod.ToString ()) as Texture;
				
				rodType2.gameObject.SetActive(false);
				rodType1.gameObject.SetActive(false);
				rodType3.gameObject.SetActive(true);
				rodType4.gameObject.SetActive(false);
				break;

			case 4:
			case 7:
			case 13:
			case 15:
				basicRodGeo.gameObject.SetActive(false);
				rod2Geo.gameObject.SetActive(true);
				rod2Geo.transform.GetComponent<Renderer>().material.mainTexture = Resources.Load ("Textures/Rods/Textures/" + UserDetails.GetInstance ().selectedRod.ToString ()) as Texture;
				
				rodType4.gameObject.SetActive(true);
				rodType1.gameObject.SetActive(false);
				rodType2.gameObject.SetActive(false);
				rodType3.gameObject.SetActive(false);
				break;

			default:
				// An unknown id only shows a message and toggles two reel groups; the rod meshes
				// and the other reel groups keep their previous state.
				GameManager.GetInstance().ShowMessage("Rod ID not Found",false);
				rodType2.gameObject.SetActive(true);
				rodType1.gameObject.SetActive (false);
				break;
			}
			GlobalVariables.GetInstance ().isNeedTOChangeRod = false;
		}

        // Leaving here also skips the cast-finish step and the isCasted mirror, so a cast in
        // flight only completes once back on the in-game screen and above water.
        if (GlobalVariables.GetInstance().isUnderWaterEnabled || ScreenManager.GetInstance().currentScreen != ScreenManager.UIScreens.IN_GAME)
		{
            return;
		}

        if (UserDetails.GetInstance().castingStatus == "BUTTON" && !FishManager.GetInstance().isHooked) {

            // Example: power 75 of 100 gives 0.75. The bar is drawn at 75% of its full height,
            // with its top moved up by the same amount, so it grows from a fixed bottom.
            float _castPowerPer = power_value / power_max;
            _castPowerPer = (_castPowerPer > 1) ? 1 : (_castPowerPer < 0) ? 0 : _castPowerPer;
            castingPowerBar._drawArea.height = powerBarFillHeight * _castPowerPer;
            castingPowerBar._drawArea.y = powerimageStartY - powerBarFillHeight * _castPowerPer;
            castingPowerBarRect.height = _castPowerPer;
        }

        if (!QuestManager.GetInstance().IsQuestDataDisplayed() && !GameManager.GetInstance().IsPopupVisible() && !TournamentManager.GetInstance().tourInGamePopUp.gameObject.activeInHierarchy && !GlobalVariables.GetInstance().isUnderWaterEnabled  && GameManager.GetInstance().GetGameState() == GameManager.GameState.IN_GAME
            && UserDetails.GetInstance().castingStatus == "BUTTON") {

            // isCastButtonTouched is only set in OnGUI while the press is over the button, so
            // releasing anywhere after touching it casts.
            if (isCastButtonTouched && Input.GetMouseButtonUp(0)) {
                isCastButtonTouched = false;
                if (UserDetails.GetInstance().selectedBait == -1) {
                    GameManager.GetInstance().ShowMessage("Attach Bait/Lure to cast.", false);
                    return;
                }
                else {

                    if (UserDetails.GetInstance().playerEnergy == 0) {
                        StartCoroutine(ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.IN_GAME).GetComponent<InGameUI>().AnimateEnergyIcon());
                        GameManager.GetInstance().ShowPopup("YOU DON'T HAVE \n ENOUGH ENERGY", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
                        return;
                    }
                    else {
                        // Power below 25 casts NEAR, 25 to under 50 MEDIUM, and 50 to 100 FAR; for
                        // example, 40 gives MEDIUM.
                        if (power_value < power_max * 0.25f) {
                            castAnimState = CAST_ANIM_STATES.NEAR;
                        }
                        else if (power_value < power_max * 0.5f) {
                            castAnimState = CAST_ANIM_STATES.MEDIUM;
                        }
                        else if (power_value <= power_max) {
                            castAnimState = CAST_ANIM_STATES.FAR;
                        }

                        startCasting = true;
                        isCasted = true;
                        PlayCastAnim();
                        // Hides the button until DisplayCastButton is called.
                        displayCastButton = false;
                    }
                }
            }
        }

        currentAccelerationReading = Input.acceleration.y;				
		changeInAcceleration = currentAccelerationReading - previousAccelerationReading;		
		previousAccelerationReading = currentAccelerationReading;

		// Tilting only happens while idle: not casting, not in transition and not hooked.
		if (!startCasting && !isInTransition && !FishManager.GetInstance().isHooked) {
			euler = transform.parent.eulerAngles;
			
			// Maps acceleration.y from 0 to -1 linearly onto rod pitch from -45 to 25 degrees. For
			// example, -0.5 gives -45 + 0.5 * 70 = -10.
			float minRotation = -45;
			float maxRotation = 25;

			float maxAccelero = 0f, minAccelero = -1.0f;
			
			// Tilt only applies while acceleration.z is negative.
			if(Input.acceleration.z < 0){
				if(Input.acceleration.y > minAccelero && Input.acceleration.y < maxAccelero){
					curAcceleroVal = Input.acceleration.y;
					
					// Moves the smoothed value a Time.deltaTime fraction toward the reading, about
					// 1.7% per frame at 60 fps, so the rod eases toward the target.
					Vector3 val = Vector3.Lerp(new Vector3(lastAcceleoReading,0f,0f),new Vector3(curAcceleroVal,0f,0f),Time.deltaTime);	

					euler.x =  minRotation + Mathf.Abs(val.x / minAccelero) * (maxRotation - minRotation);
					transform.parent.eulerAngles = euler;
					
					lastAcceleoReading = val.x;
				}
				else if(Input.acceleration.y > maxAccelero)
				{
					curAcceleroVal = maxAccelero;
					
					Vector3 val = Vector3.Lerp(new Vector3(lastAcceleoReading,0f,0f),new Vector3(curAcceleroVal,0f,0f),Time.deltaTime);	

					euler.x =  minRotation + Mathf.Abs(val.x / minAccelero) * (maxRotation - minRotation);
					transform.parent.eulerAngles = euler;
					
					lastAcceleoReading = val.x;
				}
				else if(Input.acceleration.y < minAccelero)
				{
					curAcceleroVal = minAccelero;
					
					Vector3 val = Vector3.Lerp(new Vector3(lastAcceleoReading,0f,0f),new Vector3(curAcceleroVal,0f,0f),Time.deltaTime);	
					
					euler.x =  minRotation + Mathf.Abs(val.x / minAccelero) * (maxRotation - minRotation);
					transform.parent.eulerAngles = euler;	
					
					lastAcceleoReading = val.x;
				}
			}
		}

        // Flick casting is used whenever castingStatus is not "BUTTON"; it also needs the player
        // on water and a jump above flickThreshold.
        if (!GameManager.GetInstance().IsPopupVisible() && !QuestManager.GetInstance().IsQuestDataDisplayed() && !TournamentManager.GetInstance().tourInGamePopUp.gameObject.activeInHierarchy
           && !GlobalVariables.GetInstance().isUnderWaterEnabled && GlobalVariables.GetInstance().isOnWater && changeInAcceleration > flickThreshold && !isInTransition && !FishManager.GetInstance().isHooked && UserDetails.GetInstance().castingStatus != "BUTTON") {
            if (UserDetails.GetInstance().selectedBait == -1) {
                GameManager.GetInstance().ShowMessage("Attach Bait/Lure to cast.", false);
                return;
            }
            if (UserDetails.GetInstance().playerEnergy == 0) {
                StartCoroutine(ScreenManager.GetInstance().GetScreenObject(ScreenManager.UIScreens.IN_GAME).GetComponent<InGameUI>().AnimateEnergyIcon());
                GameManager.GetInstance().ShowPopup("YOU DON'T HAVE \n ENOUGH ENERGY", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
                return;
            }

            // A change from 0.3 to 0.4 casts NEAR, 0.4 to 0.5 MEDIUM, and above that FAR. A change
            // of exactly 0.4, or one at or below 0.3, matches no band and keeps the previous
            // castAnimState.
            if (changeInAcceleration > 0.3f && changeInAcceleration < 0.4f)
            {
                castAnimState = CAST_ANIM_STATES.NEAR;
            }
            else if (changeInAcceleration > 0.4f && changeInAcceleration < 0.5f)
            {
                castAnimState = CAST_ANIM_STATES.MEDIUM;
            }
            else if (changeInAcceleration > 0.4f)
            {
                castAnimState = CAST_ANIM_STATES.FAR;
            }

            // PlayCastAnim sets isInTransition, which blocks further flicks until ToggleLocation
            // runs.
            PlayCastAnim();
        }
        previousAccelerationReading = currentAccelerationReading;
		
		// Cast finish: once the clip stops, it hides the display bait, fixes the line end at the
		// bait, derives directions to the catch point and spends one energy.
		if(startCasting && !GetComponent<Animation>().IsPlaying(currentAnim)) {
			baitForDisplay.SetActive(false);

			lineEndPos = bait.transform.position;
			
            fishCatchPt = Camera.main.transform.FindChild("fishCatchPt").position;
            reelinInDir = Vector3.Normalize(fishCatchPt - lineEndPos);
            reelOutDir = Vector3.Normalize(lineEndPos - fishCatchPt);
            startCasting = false;
			// Schedules ToggleLocation through Unity's Invoke instead of calling it in place.
			Invoke ("ToggleLocation", 0f);
			UserDetails.GetInstance().AddEnergy(-1);
		}
        // Other scripts see the cast as active for the whole transition, from PlayCastAnim until
        // ToggleLocation.
        GlobalVariables.GetInstance().isCasted = isInTransition;
    }

    /// <summary>
    /// During the tutorial, casts are ignored once its index passes 16; earlier, the tutorial
    /// overlay is hidden and the cast goes ahead.
    /// </summary>
    public void PlayCastAnim()
    {
		if (UserDetails.GetInstance ().isTutorialComplete == 0 && Tutorial.instance.currentTutorialIndex > 16) {
			return;
		}

		if (UserDetails.GetInstance ().isTutorialComplete == 0) {
			GameManager.GetInstance ().HideTutorial ();
		}
		
        SoundHandler._instance.Play("Sounds/SFX/linecast", false, 0.5f, false);
        
        isInTransition = true;

        // Resets the tilted pitch to the Start angle so the clip plays from a fixed pose, keeping
        // y and z.
        transform.parent.eulerAngles = new Vector3(initialRotation.x, transform.parent.eulerAngles.y, transform.parent.eulerAngles.z);

        if (castAnimState == CAST_ANIM_STATES.NEAR)
        {
            currentAnim = "Casting_Low";
            // Each clip starts halfway through at normal speed. With castAnimState NONE, no clip
            // plays and currentAnim keeps its previous name.
            GetComponent<Animation>()["Casting_Low"].normalizedTime = 0.5f;
            GetComponent<Animation>()["Casting_Low"].speed = 1f;
            GetComponent<Animation>().CrossFade("Casting_Low");
        }
        if (castAnimState == CAST_ANIM_STATES.MEDIUM)
        {
            currentAnim = "Casting_Medium";
            GetComponent<Animation>()["Casting_Medium"].normalizedTime = 0.5f;
            GetComponent<Animation>()["Casting_Medium"].speed = 1f;
            GetComponent<Animation>().CrossFade("Casting_Medium");
        }
        if (castAnimState == CAST_ANIM_STATES.FAR)
        {
            currentAnim = "Casting_Max";
            GetComponent<Animation>()["Casting_Max"].normalizedTime = 0.5f;
            GetComponent<Animation>()["Casting_Max"].speed = 1f;
            GetComponent<Animation>().CrossFade("Casting_Max");
        }

        GameManager.GetInstance().PlayCameraAnimation("CameraAnim");

        isCastingDoneAtLeasetOnce = true;
        startCasting = true;
        isCasted = true;
        
    }

    /// <summary>
    /// Shows the rope and the display bait again when they exist, then blends back to the idle
    /// pose.
    /// </summary>
    public void PlayIdleAnim()
    {
        if(rope)
        {
            rope.SetActive(true);
        }
        if (baitForDisplay)
        {
            baitForDisplay.SetActive(true);
        }
        GetComponent<Animation>().CrossFade("Casting_Idle");
    }

    /// <summary>
    /// t is a normalized clip time, 0 to 1, so callers can jump straight into the pull-back at any
    /// point.
    /// </summary>
    public void PlayPullBackAnim(float t)
    {
        GetComponent<Animation>()["Casting_PullBack"].normalizedTime = t;
        GetComponent<Animation>()["Casting_PullBack"].speed = 1f;
        GetComponent<Animation>().CrossFade("Casting_PullBack");
    }

    /// <summary>
    /// Ends the cast transition, which re-enables tilting and new casts, and tells GameManager to
    /// switch location.
    /// </summary>
    public void ToggleLocation()
    {
        isInTransition = false;
        GameManager.GetInstance().ToggleLocation(true);
    }

    public void OnGUI() {
        if (TournamentManager.GetInstance().isTournamentResultShown) {
            return;
        }

        if (!TournamentManager.GetInstance().tourInGamePopUp.gameObject.activeInHierarchy) {
            // The button UI is drawn only when all these conditions hold and, below, only after
            // the tutorial is complete.
            if (UserDetails.GetInstance().castingStatus == "BUTTON" && 
                GlobalVariables.GetInstance().isOnWater && 
                !FishManager.GetInstance().isHooked &&
                displayCastButton &&
                GameManager.GetInstance().GetGameState() != GameManager.GameState.PAUSED &&
                ScreenManager.GetInstance().currentScreen == ScreenManager.UIScreens.IN_GAME &&
                !QuestManager.GetInstance().IsQuestDataDisplayed() && !GameManager.GetInstance().IsPopupVisible() && 
                !QuestManager.GetInstance().IsQuestCompleteVisible()) {

                if (UserDetails.GetInstance().isTutorialComplete == 1) {
                    castingBg.DrawGUI();
                    castingPowerBar.DrawGUI(castingPowerBarRect);
                    castButton.DrawButton();

                    Vector2 pos = Input.mousePosition;
                    // Input.mousePosition has its origin at the bottom left, while GUI rects are
                    // measured from the top left, so y is flipped.
                    pos.y = Screen.height - pos.y;

                    // Power steps once a frame, on its Repaint, as OnGUI runs for several events a
                    // frame.
                    if (Event.current.type != EventType.Repaint)
                        return;

                    if (Input.GetMouseButton(0) && castButton.GetDrawArea().Contains(pos)) {
                        isCastButtonTouched = true;

                        // At powerIncSpeed 50, holding for 0.5 s from empty gives 25, and a full
                        // rise from 0 to 100 takes 2 s before power turns and falls.
                        power_value += Time.deltaTime * powerIncSpeed * direction;

                        if (power_value >= power_max) {
                            direction = -1;
                            power_value = power_max;
                        }
                        else if (power_value < 0) {
                            power_value = 0;
                            direction = 1;
                        }
                    }
                    else {
                        // After release, power drains at the same rate and stops at 0.
                        if (power_value > 0) {
                            power_value -= 1 * Time.deltaTime * powerIncSpeed;

                            if (power_value < 0) {
                                power_value = 0;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the button again with the power reset to 0, ready for the next cast.
    /// </summary>
    public void DisplayCastButton() {
        displayCastButton = true;
        power_value = 0;
    }

	/// <summary>
	/// Rod meshes and reel groups found in Start; Update shows one rod mesh and one reel group for
	/// the selected rod.
	/// </summary>
	private Transform basicRodGeo;
	private Transform rod2Geo;
	private Transform rodType1;
	private Transform rodType2;
	private Transform rodType3;
	private Transform rodType4;
}
