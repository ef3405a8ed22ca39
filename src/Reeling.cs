/*
 * Drives a fishing reel control: a 2D reel drawn in OnGUI, plus four 3D reel models that copy its
 * angle. The reel turns by dragging, by an automatic mode, or spins back on its own when left
 * alone. Update turns the drag angle into reeling in or out. Underwater this moves the bait
 * through GameManager.SetBaitPosition; once a fish is hooked on the water it shortens or lengthens
 * lineDistance while a pointer slides along the fish fight bar. The fight ends when lineDistance
 * reaches zero, or when the pointer passes either end of the bar, and ResetLineData then restores
 * the fight state. Start must run first, since it looks up the UI rects, particles and RodMovement
 * that the fight reads.
 */
using UnityEngine;


public class Reeling : TouchLogic
{
	#region Private variables
	/// <summary>
	/// Found in Start under the camera's "FishingRod" child; its lineEndPos is moved directly here
	/// for the fish jump, the sideways drift and the splash positions.
	/// </summary>
	private RodMovement rodMovementScrObj;

	/// <summary>
	/// Refreshed every Update from UserDetails.reelingStatus; any status other than "ON" or "OFF"
	/// keeps the previous value.
	/// </summary>
	private bool	isAutoReelEnabled;
	/// <summary>
	/// Set while the hold button is pressed underwater; it blocks auto reeling and the idle unwind
	/// in OnGUI and ReelIdle.
	/// </summary>
	private bool	isHoldBtnClicked;
	private bool	isMoveUp;
	private bool	isMoveDown;

	private CustomImage 	reelImg;
	
	private CustomImage 	vignetImg;
	private Rect		vignetRect;

	/// <summary>
	/// Centre of the reel image in GUI coordinates (y grows downward), used as the origin for the
	/// drag angle.
	/// </summary>
	private Vector2			pivotPoint;
	private Vector2			previousPoint;
	private Vector2			currentPoint;
	private Vector3			baitPos;
	/// <summary>
	/// True from a touch that starts on the reel until the mouse button is released; it suppresses
	/// the idle spin-back in OnGUI.
	/// </summary>
	private bool			isReelTouched;
	/// <summary>
	/// Frame-to-frame change of the reel angle in degrees; its sign chooses reeling in or out, and
	/// a size above 50 marks a jump that is ignored.
	/// </summary>
	private float			ChangeInRotationAngle;
	private float			previousRotationAngle;
	private float			reelAngleOnTouch;
	private float			AngleForCalc;

	private Rect			reelRect;
	private Texture2D		reelTex2D;
	private bool			rotating = false;
	/// <summary>
	/// Touch angle in radians minus the reel angle at touch-down, so dragging continues from the
	/// reel's current orientation instead of snapping to the finger.
	/// </summary>
	private float			initialMouseAngle;
	
	private CustomButton	pullBtn;
	private CustomButton 	holdBtn;
    #endregion
    #region Public variables
    /// <summary>
    /// The four reel models are all turned about their local x axis by the same angle in OnGUI, so
    /// whichever is visible follows the 2D reel.
    /// </summary>
    public GameObject baitCastingReel;
    public GameObject conventionalReel;
    public GameObject spinningReel;
    public GameObject basicReel;
    #endregion
    #region Methods
    /// <summary>
    /// Sets up all fight, touch and UI state. The hold button gets no click listener here; it is
    /// only hit-tested in Update.
    /// </summary>
    private void Start ()
	{
        ContinuousCamShakeNVibration = false;
		ShakeIntensity = 0;
		Shaking = false;
		isHoldBtnClicked = false;
		rodMovementScrObj = Camera.main.transform.FindChild("FishingRod").GetChild(0).GetComponent<RodMovement>();
		reelRotationSensitivityTimer = 0;
		fishResistTimer = 0;
		cur_rpm = prev_rpm = rpm = 0;
		timer = 0;
		baitContactPt = Vector3.zero;
		isMoveUp = isMoveDown = false;
		lineDistance = 25;
		direction = 1;
		IncSpeed = 30;
		GlobalVariables.GetInstance().isReelingIn = false;
		GlobalVariables.GetInstance().isReelingOut = false;
		reelTex2D = (Texture2D)Resources.Load("Reel");
		reelImg = new CustomImage();
		reelRect = new Rect(512, 768, 220, 220);
		reelImg.Init(reelRect, "Reel", true);
		pivotPoint = reelImg.GetDrawRect().center;
		
		vignetImg = new CustomImage();
		vignetRect = new Rect(0, 0, 768, 1024);
		vignetImg.Init(vignetRect, "Textures/vignet", false);

		GUIStyle pullBtnStyle = new GUIStyle();
		pullBtnStyle.normal.background = (Texture2D)Resources.Load("Textures/pull_N");
		pullBtnStyle.active.background = (Texture2D)Resources.Load("Textures/pull_H");
		pullBtn = new CustomButton();
		// Pressing pull calls BackCallback, which ends the current retrieve and resets
		// FishManager.
		pullBtn.Init(new Rect(30f, 798f, 122f, 121f), string.Empty, pullBtnStyle, true, CustomButton.ButtonType.FIXED_MODEL, CustomButton.SlideMode.SLIDE_IN_FROM_LEFT);
		pullBtn.AddEventListener(CustomButton.ButtonStates.CLICK, BackCallback);
		
		GUIStyle holdBtnStyle = new GUIStyle();
		holdBtnStyle.normal.background = (Texture2D)Resources.Load("Textures/hold_N");
		holdBtnStyle.active.background = (Texture2D)Resources.Load("Textures/hold_H");
		holdBtn = new CustomButton();
		holdBtn.Init(new Rect(570f, 678f, 122f, 121f), string.Empty, holdBtnStyle, true, CustomButton.ButtonType.FIXED_MODEL, CustomButton.SlideMode.SLIDE_IN_FROM_LEFT);
        currAcceleroReading = prevAcceleroReading = 0;        

        //UI data
        fishCatchMeter = GameManager.GetInstance().canvasObj.transform.FindChild("FishCatchMeter");
        fishFightBar = fishCatchMeter.FindChild("FishFightBarPanel/FishFightBar").GetComponent<RectTransform>();
        fishFightBarPointer = fishCatchMeter.FindChild("FishFightBarPanel/FishFightBarPointer").GetComponent<RectTransform>();
		fishThumbNail = fishCatchMeter.FindChild("FishFightLineBG/FishThumbnail").GetComponent<RectTransform>();
        fishFightThumbnail = fishThumbNail.GetComponent<Animation>();
        fishTNPos = new Vector2(fishThumbNail.anchoredPosition.x, fishThumbNail.anchoredPosition.y);
		fishFightReel = fishCatchMeter.FindChild("FishFightLineBG/FishFightReel").GetComponent<RectTransform>();
		fishTNMinPosX = 53;
		fishTNMaxPosX = 225;
		// The pointer starts at the middle of the fight bar. The right limit subtracts the pointer
		// width so the pointer is still fully on the bar when a snap is detected.
		newPointerPos = new Vector2(fishFightBar.anchoredPosition.x + (fishFightBar.sizeDelta.x / 2), fishFightBarPointer.anchoredPosition.y);
		leftLimit = fishFightBar.anchoredPosition.x;
		rightLimit = (fishFightBar.anchoredPosition.x + fishFightBar.sizeDelta.x) - fishFightBarPointer.sizeDelta.x;
        
        //Water particle Data
		GameObject fightWaterParticleSmallObj = (GameObject)Resources.Load("Prefabs/Water_flash_fight1");
		GameObject fightWaterParticleBigObj = (GameObject)Resources.Load("Prefabs/Water_flash_fight2");
		bigWaterPar = (GameObject)Resources.Load("Prefabs/Water_flash3");
		// Splash particles are instantiated once and only toggled active later, so the fight does
		// not create new objects each frame.
		fightWaterParticleSmall = Instantiate(fightWaterParticleSmallObj);
		fightWaterParticleSmall.SetActive(false);
		fightWaterParticleBig = Instantiate(fightWaterParticleBigObj);
		fightWaterParticleBig.SetActive(false);
        fishFightBarUI = fishCatchMeter.FindChild("FishFightBarPanel").GetComponent<Animator>();
    }    

	public void OnTouchMovedAnywhere ()
	{
	}

    /// <summary>
    /// Called every reel-in frame of the fight. While no jump is pending or playing, each call has
    /// a 50% chance to schedule ReadyToShowFish four seconds later, and isInvokeCalled keeps a
    /// second one from being queued.
    /// </summary>
    private void IsReadyToShowFish()
    {
        if (!isInvokeCalled && !showFishStruggle && Random.Range(0, 100) < 50)
        {
            isInvokeCalled = true;
            Invoke("ReadyToShowFish", 4.0f);
        }
    }

    private void ReadyToShowFish()
    {
        isInvokeCalled = false;
        readyToShowFish = true;
    }

    /// <summary>
    /// Starts a jump of random length and height from the current line end. Update animates it
    /// through showFishStruggle, and TranslateTheRopeOnTheWater leaves lineEndPos alone while it
    /// plays.
    /// </summary>
    private void ShowFishStruggle(Vector3 target)
    {
        fishJumpTime = 0;
        targetPosition = target;
        fromPosition = rodMovementScrObj.lineEndPos;
        showFishStruggle = true;
        jumpDuration = Random.Range(0.5f, 1f);
        jumpMaxHeight = Random.Range(2f, 2.5f);
        FishManager.GetInstance().hookedFish.transform.localEulerAngles = new Vector3(270f, 90f, 0f);
        FishManager.GetInstance().hookedFish.transform.FindChild("FishObj/Base").GetComponent<Animation>().CrossFade("Fish_Caught");
        FishManager.GetInstance().hookedFish.transform.position = rodMovementScrObj.lineEndPos;
    }

	private void Update()
	{   
		// Nothing, not even a mouse release, is processed while the tutorial overlay is up before
		// the tutorial is complete.
		if (UserDetails.GetInstance().isTutorialComplete == 0 && Tutorial.instance.IsTutorialDisplayed())
			return;

		// Transform.Rotate adds rotationAngle again every frame, so the fight-bar reel icon spins
		// at a rate tied to the reel angle instead of matching it.
		if (FishManager.GetInstance().isHooked)
			fishFightReel.Rotate(rotationAngle);

        // Past 80% of the bar width the pointer is near the snapping end, and the shake is
        // triggered on every such frame.
        if (newPointerPos.x > fishFightBar.anchoredPosition.x + (fishFightBar.sizeDelta.x * 0.8))
            ContinuousCamShakeNVibration = true;
        else
            ContinuousCamShakeNVibration = false;

        if (ContinuousCamShakeNVibration)
            ShakeCam();
		
		if (UserDetails.GetInstance().reelingStatus == "ON")
			isAutoReelEnabled = true;
		else if (UserDetails.GetInstance().reelingStatus == "OFF")
			isAutoReelEnabled = false;
		
		// Auto reeling advances the reel 10 degrees per frame while the reel is held. On the water
		// it fixes cur_rpm at 3, which is below the "Fish Resisting" threshold of 4.
		if (isReelTouched && isAutoReelEnabled && !isHoldBtnClicked)
		{
			rotationAngle.z += 10;
			GlobalVariables.GetInstance().isReelingIn = true;
			if (GlobalVariables.GetInstance().isUnderWaterEnabled)
				MoveUp();
			else if (GlobalVariables.GetInstance().isOnWater)
				cur_rpm = 3;
		}
        if (showFishStruggle)
        {
            fishJumpTime += Time.deltaTime;
            // Maps elapsed time to 0 to 180 degrees over jumpDuration, so the sine rises to
            // jumpMaxHeight at the midpoint and returns to 0. For example, with jumpDuration 0.8,
            // at 0.4 s the angle is 90 degrees and the offset is the full height.
            float normalizedTime = (fishJumpTime * 180) / (jumpDuration);
            var sinVal = Mathf.Sin(normalizedTime * Mathf.Deg2Rad);
            sinVal *= jumpMaxHeight;
            rodMovementScrObj.lineEndPos.y = fromPosition.y + sinVal;
            FishManager.GetInstance().hookedFish.transform.position = rodMovementScrObj.lineEndPos;
            if (fishJumpTime >= jumpDuration)
            {
                showFishStruggle = false;
                FishManager.GetInstance().hookedFish.transform.FindChild("FishObj/Base").GetComponent<Animation>().CrossFade("Fish_Swim");
                // At the end of the jump the fish goes back to its swim animation and is parked at
                // x = 100.
                FishManager.GetInstance().hookedFish.transform.position = new Vector3(100f, 0f, 0f);
            }
        }
		// Release is handled before the game-state check, so touch flags clear even when the state
		// has left IN_GAME.
		if (Input.GetMouseButtonUp(0))
		{
			GlobalVariables.GetInstance().isReelingIn = false;
			isReelTouched = false;
			rotating = false;
			isMoveUp = false;
			isMouseDown = false;
			isHoldBtnClicked = false;
		}
		
		if (GameManager.GetInstance().GetGameState() != GameManager.GameState.IN_GAME)
			return;
			
		Vector2 point = Input.mousePosition;
		// Input.mousePosition has y measured from the bottom; flipping it matches the GUI rects of
		// the reel and buttons.
		point.y = (Screen.height - point.y);
		
		if (Input.GetMouseButton(0))
		{
			Rect holdBtnRect = holdBtn.GetDrawArea();
			// Touching the hold button underwater cancels any reeling in progress; a held touch
			// anywhere else clears the hold every frame.
			if (holdBtnRect.Contains(new Vector2(Input.mousePosition.x,
			                                     (Screen.height - Input.mousePosition.y))) &&
				GlobalVariables.GetInstance().isUnderWaterEnabled)
			{
				GlobalVariables.GetInstance().isReelingIn = false;
				isHoldBtnClicked = true;
				isReelTouched = false;
				isMoveUp = false;
				isMouseDown = false;
				rotating = false;
			}
			else
			{
				isHoldBtnClicked = false;
			}
		}

        
        if (Input.GetMouseButtonDown(0))
		{		
			if (reelImg.Contains(Input.mousePosition.x, (Screen.height - Input.mousePosition.y)))
			{
				if (GlobalVariables.GetInstance().isUnderWaterEnabled || FishManager.GetInstance().isHooked)
				{
					if (!GameManager.GetInstance().IsPopupVisible())
					{
						Vector2 mousePoint = point - pivotPoint;
						// Example: with the reel at 90 degrees and a touch at 0 rad, the stored
						// offset is -π/2; a drag to 0.1 rad then gives (0.1 + π/2) rad, about 95.7
						// degrees, continuing smoothly.
						initialMouseAngle = Mathf.Atan2(mousePoint.y, mousePoint.x) - rotationAngle.z * Mathf.Deg2Rad;
						
						rotating = true;
						isReelTouched = true;
						previousRotationAngle = rotationAngle.z;
						// Both rpm counters restart on each touch, so speed is measured only
						// within the current drag.
						cur_rpm = 0.0f;
						rpm = 0.0f;
					}
				}
			}
		}
		
		if (!isAutoReelEnabled)
		{
			if (Input.GetMouseButton(0))
			{
				if (rotating)
				{
					// Every 0.7 s the half-turn count in rpm becomes cur_rpm and counting
					// restarts, so cur_rpm is the count from the last full 0.7 s window.
					timer += Time.deltaTime;
					if (timer > 0.7f)
					{
						timer = 0;
						cur_rpm = rpm;
						rpm = 0;
					}
					Vector2 mousePoint = point - pivotPoint;
					rotationAngle.z = (Mathf.Atan2(mousePoint.y, mousePoint.x) - initialMouseAngle) * Mathf.Rad2Deg;
					// C# % keeps the sign, so negatives are lifted into (0, 360]: -30 becomes 330
					// and exactly 0 becomes 360.
					rotationAngle.z = rotationAngle.z % 360.0f;
					if (rotationAngle.z <= 0.0f)
						rotationAngle.z = 360.0f + rotationAngle.z;
					
					ChangeInRotationAngle = rotationAngle.z - previousRotationAngle;
					// Crossing the 0/360 seam also yields a change near ±360, so those frames fall
					// into this ignored branch too, while previousRotationAngle still updates
					// below.
					if ((ChangeInRotationAngle > 50.0f) || (ChangeInRotationAngle < -50.0f))
					{
						//if the reel rotates at above 50 degrees in one frame its a huge jump and we do not take that in 
					}
					else if (ChangeInRotationAngle == 0.0f)
					{
						if (fightWaterParticleSmall)
							fightWaterParticleSmall.SetActive(false);

						// Reeling stops only after the reel has stayed still for more than 0.3 s,
						// so brief pauses in a drag do not flicker the reeling flags.
						reelRotationSensitivityTimer += Time.deltaTime;
						if (reelRotationSensitivityTimer > 0.3f)
						{
							GlobalVariables.GetInstance().isReelingIn = false;
							GlobalVariables.GetInstance().isReelingOut = false;
							isMoveUp = false;
							isMoveDown = false;
						}
					}
					else if (ChangeInRotationAngle > 0.0f)
					{
						reelRotationSensitivityTimer = 0;
						CalculateRps();
						
						GlobalVariables.GetInstance().isReelingIn = true;
						GlobalVariables.GetInstance().isReelingOut = false;
						MoveUp();
					}
					else if (ChangeInRotationAngle < 0.0f)
					{
						reelRotationSensitivityTimer = 0;
						CalculateRps();
						
						GlobalVariables.GetInstance().isReelingIn = false;
						GlobalVariables.GetInstance().isReelingOut = true;
						MoveDown();
					}
					
					if (!FishManager.GetInstance().isHooked && GlobalVariables.GetInstance().isUnderWaterEnabled && isMoveUp)
					{
						baitPos = GlobalVariables.GetInstance().bait.position;
						SoundHandler._instance.Play("Sounds/SFX/reelFish", false, 0.5f, false);
						// With no completed half-turns yet, a floor of 0.2 keeps the bait moving
						// while the reel is being turned forward.
						if (cur_rpm == 0) cur_rpm = 0.2f;
						
						baitPos += GlobalVariables.GetInstance().baitNegDir * cur_rpm * Time.deltaTime;
					
						GameManager.GetInstance().SetBaitPosition(baitPos);
						// Once the bait rises above its start height, the retrieve ends through
						// BackCallback.
						if (GlobalVariables.GetInstance().bait.position.y > GlobalVariables.GetInstance().baitStartPos.y)
							BackCallback();
					}
					else if (!FishManager.GetInstance().isHooked && GlobalVariables.GetInstance().isUnderWaterEnabled && isMoveDown)
					{
						SoundHandler._instance.Play("Sounds/SFX/reelFish", false, 0.5f, false);
						baitPos = GlobalVariables.GetInstance().bait.position;
						
						baitPos += GlobalVariables.GetInstance().baitPosDir * 2.0f * Time.deltaTime;
						// The bait is only moved while its new height stays above baitEndPos, so
						// reeling out cannot sink it below that floor.
						if (baitPos.y > GlobalVariables.GetInstance().baitEndPos.y)
							GameManager.GetInstance().SetBaitPosition(baitPos);
							
						FishManager.GetInstance().JiggleBait(true);

						if (GlobalVariables.GetInstance().bait.position.y > GlobalVariables.GetInstance().baitStartPos.y) BackCallback();
					}
				
					previousRotationAngle = rotationAngle.z;
				}
			}
		}
		else
		{
			// In auto mode the bait rises at a fixed speed of 3 instead of following cur_rpm, and
			// the start-height test compares truncated integers.
			if (!FishManager.GetInstance().isHooked && isMoveUp) 
			{
				baitPos = GlobalVariables.GetInstance().bait.position;
				SoundHandler._instance.Play("Sounds/SFX/reelFish", false, 0.5f, false);

				baitPos += GlobalVariables.GetInstance().baitNegDir * 3 * Time.deltaTime;
			
				GameManager.GetInstance().SetBaitPosition(baitPos);
				if ((int)GlobalVariables.GetInstance().bait.position.y > (int)GlobalVariables.GetInstance().baitStartPos.y)
					BackCallback();
			}
		}
		
		if (GlobalVariables.GetInstance().isOnWater && FishManager.GetInstance().isHooked)
		{
			float fishHardness = XMLDetails.GetInstance().fishes[FishManager.GetInstance().caughtFishId].hardnessToCatch;
			float maxReelingWt = XMLDetails.GetInstance().reels[UserDetails.GetInstance().selectedReel].maxFishWeight;
			float maxFishWt = XMLDetails.GetInstance().rods[UserDetails.GetInstance().selectedRod].maxWeightOfFish;
			float fishCaughtWt = FishManager.GetInstance().caughtFishWeight;
			
			// IncSpeed is applied here before being recalculated below, so a new speed takes
			// effect on the next frame. A positive direction moves the pointer toward the snapping
			// end.
			newPointerPos.x += Time.deltaTime * IncSpeed * direction;

			if (GlobalVariables.GetInstance().isReelingIn)
			{
                SoundHandler._instance.Play("Sounds/SFX/reelFish", false, 0.9f, false);
				direction = 1;
				float tempMultiplier = 0;
				// Each of reel and rod contributes up to 0.5 to reelingFactors; -1 for a limit
				// counts as unlimited. Example: reel limit 10, rod limit 40 and a 20-weight fish
				// give 0.5·10/20 + 0.5 = 0.75, and IncSpeed = 252 + 50 = 302.
				if (maxReelingWt == -1)
				{
					reelingFactors = 0.5f;
					IncSpeed = 50f;
				}
				else if (fishCaughtWt < maxReelingWt)
				{
					reelingFactors = 0.5f;
					IncSpeed = 50f;
				}
				else
				{
					reelingFactors = 0.5f * maxReelingWt/fishCaughtWt;
					IncSpeed = 250 + (int)(fishCaughtWt / maxReelingWt);
				}
				
				if (fishCaughtWt < maxFishWt || maxFishWt == -1)
				{
					reelingFactors += 0.5f;
					IncSpeed += 50;
				}
				else
				{
					reelingFactors += 0.5f * maxFishWt/fishCaughtWt;
					IncSpeed += 250 + (int)(fishCaughtWt / maxFishWt);
				}

				// Inside the green zone line is gained five times faster. Example: reelingFactors
				// 1, cur_rpm 3, frame 0.02 s gives 0.3 per frame in green against 0.06 outside.
				if (CheckIfPointerIsInGreenZone())
				{
					tempMultiplier = ((reelingFactors * 5.0f) * cur_rpm * Time.deltaTime);
					lineDistance  -= tempMultiplier;
				}
				else
				{
					tempMultiplier = (reelingFactors * cur_rpm * Time.deltaTime);
					lineDistance  -= (reelingFactors * cur_rpm * Time.deltaTime);
				}
				
				// Reeling faster than 4 while more than 5 units of line remain shows the resist
				// message and re-spawns a splash at the line end, unless a jump is playing.
				if (cur_rpm > 4 && lineDistance > 5f)
				{
					GameManager.GetInstance().ShowMessage("Fish Resisting", false);
					if (bigWaterParticle) Destroy(bigWaterParticle);
                    if (!showFishStruggle)
                    {
                        bigWaterParticle = Instantiate(bigWaterPar);
                        bigWaterParticle.transform.position = rodMovementScrObj.lineEndPos;
                        bigWaterParticle.SetActive(true);
                    }
				}
				TranslateTheRopeOnTheWater(GlobalVariables.GetInstance().isReelingIn);
					
				// The thumbnail slides between its limits with line length: 25 units puts it at
				// 225, 0 at 53, and 12.5 at 139.
				fishTNPos.x = fishTNMinPosX + (lineDistance / 25) * (fishTNMaxPosX - fishTNMinPosX);
				
				// Bend grows from 0 at full line to 1 when the fish arrives, then is scaled down
				// for lighter fish.
				float bendVal = 1.0f - (lineDistance/25);
				
				bendVal = SetBendAccordingFishWeight(bendVal, fishCaughtWt);
				
				rodMovementScrObj.PlayPullBackAnim(bendVal);
				
	            if (fishTNPos.x <= fishTNMaxPosX)
	            {
	                fishThumbNail.anchoredPosition = fishTNPos; 
	            }
	
				// A line length of zero lands the fish; the pending jump is cancelled so it cannot
				// fire after the fight.
				if (lineDistance <= 0)
				{
                    showFishStruggle = false;
                    CancelInvoke("ReadyToShowFish");
                    isInvokeCalled = false;
                    FishManager.GetInstance().isHooked = false;
					GameManager.GetInstance().SetGameState(GameManager.GameState.CAUGHT_FISH);
					ResetLineData();
					fishCatchMeter.gameObject.SetActive(false);
				}
			}
			else//reeling out
			{
                SoundHandler._instance.Play("Sounds/SFX/reelOut", false, 0.9f, false);
				// Reeling out moves the pointer back toward the escape end. The fish only gains
				// line while lineDistance is under 25, so one frame can carry it slightly past 25.
				direction = - 1;
				if (lineDistance < 25f)
				{
					// fishResistTimer is only cleared by ResetLineData, so it sums all reel-out
					// time of the current fight. After 10 s the fish gains hardness per second;
					// before that it gains 0.4 × hardness per second above 20 units and 4 ×
					// hardness per second at or below 20.
					fishResistTimer += Time.deltaTime;

					if (fishResistTimer > 10)
						lineDistance  += (2f * Time.deltaTime * fishHardness) / 2f;
					else if (lineDistance > 20)
						lineDistance  += (2f * Time.deltaTime * fishHardness) / 5f;
					else
						lineDistance  += (4f * Time.deltaTime * fishHardness);
				}

					TranslateTheRopeOnTheWater(GlobalVariables.GetInstance().isReelingIn);
					
					fishTNPos.x = fishTNMinPosX + (lineDistance / 25) * (fishTNMaxPosX - fishTNMinPosX);
					
					float bendVal = 1.0f - (lineDistance/25);
					
					bendVal = SetBendAccordingFishWeight(bendVal, fishCaughtWt);
					
					rodMovementScrObj.PlayPullBackAnim(bendVal);
					
                if (fishTNPos.x <= fishTNMaxPosX)
                {
                    fishThumbNail.anchoredPosition = fishTNPos;
                }
			}

			// Passing the right limit snaps the line: bait and hook are destroyed, data is saved
			// and the fight state is cleared.
			if (newPointerPos.x > rightLimit)
			{
                ContinuousCamShakeNVibration = false;
                rotating = false;
				GameManager.GetInstance().DestroyBait(false);
				GameManager.GetInstance().DestroyHook();
                showFishStruggle = false;
                GameManager.GetInstance().animateHelpIcon = true;
				GameManager.GetInstance().ShowMessage("Line Snapped", true);
				GameManager.GetInstance().ChangeStateToInGame();
				UserDetails.GetInstance().SaveLocalData();
				FishManager.GetInstance().isHooked = false;
				FishManager.GetInstance().isFishAttracted = false;
				ResetLineData();
			}
			else if (newPointerPos.x < leftLimit)
			{
                rotating = false;
                newPointerPos.x = leftLimit;
                string msg = string.Empty;
                // Random.Range with integers excludes its maximum, so this picks 1, 2 or 3.
                switch (Random.Range(1, 4))
                {
                    case 1:
                        msg = "Fish escaped !";
                        break;
                    case 2:
                        msg = "That was quite big";
                        break;
                    case 3:
                        msg = "You got to be really quick";
                        break;
                }

				GameManager.GetInstance().ShowMessage(msg, true);
                showFishStruggle = false;
				GameManager.GetInstance().ChangeStateToInGame();
				UserDetails.GetInstance().SaveLocalData();
				FishManager.GetInstance().isHooked = false;
				FishManager.GetInstance().isFishAttracted = false;
                ResetLineData();
			}
			// The pointer moves only through this assignment, once per fight frame, after any
			// reset above.
			fishFightBarPointer.anchoredPosition = newPointerPos;
			
			CheckIfPointerIsInRedZone();
		}
		
		if (GlobalVariables.GetInstance().isUnderWaterEnabled)
			CheckForDeviceShake();
	}

    /// <summary>
    /// Shaking guards against restarting a shake already in progress; the original transform is
    /// recorded before the intensity and decay values are set.
    /// </summary>
    public void ShakeCam()
    {
        if (Shaking)
            return;

        fishFightBarUI.SetBool("VibrateBig", true);
        OriginalPos = this.transform.position;
        OriginalRot = this.transform.rotation;
        ShakeIntensity = 0.1f;
        ShakeDecay = 0.02f;
        Shaking = true;
    }

    /// <summary>
    /// A change in x acceleration above 0.3 between two frames jiggles the bait, so shaking the
    /// device works like twitching the rod.
    /// </summary>
    private void CheckForDeviceShake()
    {
        currAcceleroReading = Input.acceleration.x;
        if (Mathf.Abs(currAcceleroReading - prevAcceleroReading) > 0.3f)
            FishManager.GetInstance().JiggleBait(false);
        prevAcceleroReading = currAcceleroReading;
    }
	
	/// <summary>
	/// Runs only in IN_GAME with the bait underwater or a fish hooked, and no popup visible; the
	/// idle unwind also runs here, once per Repaint.
	/// </summary>
	private void OnGUI()
	{		
		if(TournamentManager.GetInstance().isTournamentResultShown)
			return;

        if (GameManager.GetInstance().GetGameState() == GameManager.GameState.IN_GAME)
		{
			if (GlobalVariables.GetInstance().isUnderWaterEnabled || FishManager.GetInstance().isHooked)
			{
                if (!GameManager.GetInstance().IsPopupVisible())
                {
					Matrix4x4 prevMatrix = GUI.matrix;
					
					if (GlobalVariables.GetInstance().bait != null)
						baitPos = GlobalVariables.GetInstance().bait.position;
					
					if (GlobalVariables.GetInstance().isUnderWaterEnabled)
					{
						// Once a frame, on its Repaint, as OnGUI runs for several events a frame.
						if (!isReelTouched && baitPos.y > GlobalVariables.GetInstance().baitEndPos.y && !isHoldBtnClicked && Event.current.type == EventType.Repaint)
						{
							// Left alone underwater, the reel spins backward at 100 degrees per
							// second and ReelIdle lets the bait sink at the same time. The angle
							// resets to 0 below -360.
							rotationAngle.z = rotationAngle.z - (100 * Time.deltaTime);
							ReelIdle();
							if (rotationAngle.z < -360)
								rotationAngle.z = 0;
						}
					}
					else if (!isReelTouched && GlobalVariables.GetInstance().isOnWater && Event.current.type == EventType.Repaint)
					{
						// On the water, an untouched reel spins backward faster, at 300 degrees
						// per second, without moving any bait.
						rotationAngle.z = rotationAngle.z - (300 * Time.deltaTime);
						if (rotationAngle.z < -360)
							rotationAngle.z = 0;
					}

					basicReel.transform.localEulerAngles = new Vector3( -rotationAngle.z, basicReel.transform.localEulerAngles.y, 
					                                                  basicReel.transform.localEulerAngles.z);
					spinningReel.transform.localEulerAngles = new Vector3( -rotationAngle.z, spinningReel.transform.localEulerAngles.y, 
					                                                      spinningReel.transform.localEulerAngles.z);
					baitCastingReel.transform.localEulerAngles = new Vector3( -rotationAngle.z, baitCastingReel.transform.localEulerAngles.y, 
					                                                         baitCastingReel.transform.localEulerAngles.z);
					conventionalReel.transform.localEulerAngles = new Vector3( -rotationAngle.z, conventionalReel.transform.localEulerAngles.y, 
					                                                          conventionalReel.transform.localEulerAngles.z);
					// The GUI matrix is rotated only to draw the reel texture and restored right
					// after, so the vignette and buttons are drawn unrotated.
					GUIUtility.RotateAroundPivot(rotationAngle.z, reelImg.GetDrawRect().center);
					GUI.DrawTexture(reelImg.GetDrawRect(), reelTex2D);
					GUI.matrix = prevMatrix;
					
					if (GlobalVariables.GetInstance().isUnderWaterEnabled)
						vignetImg.DrawGUI();

					// Pull is offered only before anything is hooked or caught; hold only appears
					// in auto mode underwater.
					if (!FishManager.GetInstance().isHooked && !FishManager.GetInstance().isBaitCaught)
						pullBtn.DrawButton();

					if (isAutoReelEnabled && GlobalVariables.GetInstance().isUnderWaterEnabled)
						holdBtn.DrawButton();
				}
			}
		}
	}
	
	/// <summary>
	/// Returns early while a message is on screen, so a warning is not replaced every frame. Left
	/// of 18.1% of the bar the device vibrates; anywhere outside 18.1% to 80% a random warning from
	/// five is shown.
	/// </summary>
	private void CheckIfPointerIsInRedZone()
	{				
		if (GameManager.GetInstance().IsMessageShown()) return;

		if(newPointerPos.x < fishFightBar.anchoredPosition.x + (fishFightBar.sizeDelta.x * 0.181f)) 
        {
            Handheld.Vibrate();
            ShakeCam();
        }

        if (newPointerPos.x < fishFightBar.anchoredPosition.x + (fishFightBar.sizeDelta.x * 0.181f) || newPointerPos.x > fishFightBar.anchoredPosition.x + (fishFightBar.sizeDelta.x * 0.8))
		{
			string msg = string.Empty;
			switch (Random.Range(0, 5))
			{
				case 0 :
					msg = "Careful !";
					break;
				case 1:
					msg = "Watch out !";
					break;
				case 2:
					msg = "Whoa! Careful!";
					break;
				case 3:
					msg = "You're losing it !";
					break;
				case 4:
					msg = "It's getting away";
					break;
			}
			GameManager.GetInstance().ShowMessage(msg, false);
			if (UserDetails.GetInstance().isTutorialComplete == 0)
			{
				// Before the tutorial is finished, entering a red zone also shows tutorial step
				// 15.
				GameManager.GetInstance().DisplayTutorial(15);
			}
            ShakeCam();
        }
	}

	/// <summary>
	/// Besides reporting the zone, a green-zone result stops the shake and the bar's vibrate
	/// animation, so getting back into green calms the screen.
	/// </summary>
	private bool CheckIfPointerIsInGreenZone()
	{
		if (newPointerPos.x < fishFightBar.anchoredPosition.x + (fishFightBar.sizeDelta.x * 0.181f) || newPointerPos.x > fishFightBar.anchoredPosition.x + (fishFightBar.sizeDelta.x * 0.8))
        {
            return false;
        }
        else
        {
            Shaking = false;
            fishFightBarUI.SetBool("VibrateBig", false);
            ContinuousCamShakeNVibration = false;
            return true;
        }
    }

	private void BackCallback()
	{
		// CancelInvoke with no arguments stops every pending Invoke on this component, including a
		// scheduled fish jump, so a new one may be scheduled.
		CancelInvoke();
		isInvokeCalled = false;
		rotating = false;
		isMoveUp = false;
		isMoveDown = false;
        GameManager.GetInstance().ToggleLocation(false);

        if (UserDetails.GetInstance().castingStatus == "BUTTON")
			rodMovementScrObj.DisplayCastButton();
		
		// The flags above are cleared first so no reel movement continues into the reset that
		// FishManager performs.
		FishManager.GetInstance().Reset();	
	}

	/// <summary>
	/// Cancels all pending invokes, including a scheduled fish jump, without clearing
	/// isInvokeCalled.
	/// </summary>
	private void HoldBtnCallback()
	{
		CancelInvoke();
		isHoldBtnClicked = true;
	}

	/// <summary>
	/// The up and down flags are kept mutually exclusive; Update reads them to pick the bait
	/// direction.
	/// </summary>
	private void MoveUp()
	{
		isMoveDown = false;
		isMoveUp = true;
	}
	
	private void MoveDown()
	{
		isMoveDown = true;
		isMoveUp = false;
	}

	/// <summary>
	/// Does nothing while auto reel is held; otherwise the bait sinks along baitPosDir at 1.5 units
	/// per second. Its height is clamped so it never goes below baitEndPos.
	/// </summary>
	private void ReelIdle()
	{
		if (isAutoReelEnabled && isHoldBtnClicked)
		{
			return;
		}
		
		SoundHandler._instance.Play("Sounds/SFX/reelOut", false, 0.5f, false);
			
		GlobalVariables.GetInstance().isReelingIn = false;
		GlobalVariables.GetInstance().isReelingOut = true;
		baitPos = GlobalVariables.GetInstance().bait.position;
		
		baitPos += GlobalVariables.GetInstance().baitPosDir * 1.5f * Time.deltaTime;
		
		if (baitPos.y < GlobalVariables.GetInstance().baitEndPos.y)
			baitPos.y = GlobalVariables.GetInstance().baitEndPos.y;

		GameManager.GetInstance().SetBaitPosition(baitPos);
	}

	#region Reeling Fight related methods

    /// <summary>
    /// Called every fight frame with the current reel direction; it keeps the line end, splashes
    /// and camera in step with lineDistance.
    /// </summary>
    void TranslateTheRopeOnTheWater(bool isReelingIn)
    {
        if (!showFishStruggle)
        {
            // Fish heavier than 10 get the big splash, others the small one; neither is shown
            // during a jump.
            if (FishManager.GetInstance().caughtFishWeight > 10)
            {
                fightWaterParticleBig.transform.position = rodMovementScrObj.lineEndPos;
                fightWaterParticleBig.SetActive(true);
            }
            else
            {
                fightWaterParticleSmall.transform.position = rodMovementScrObj.lineEndPos;
                fightWaterParticleSmall.SetActive(true);
            }
        }
		// The two anchor points are fetched lazily when both are zero; ResetLineData zeros them,
		// so each fight looks them up again.
		if (minPos == Vector3.zero && maxPos == Vector3.zero)
		{
			minPos = Camera.main.transform.FindChild("fishCatchPt").transform.position;
			maxPos = Camera.main.transform.FindChild("maxPoint").transform.position;
		}
		
		Vector3 pos;
		if (!isReelingIn)
		{
			// Line end y and z interpolate from minPos at 0 line to maxPos at 25, so 12.5 units of
			// line puts it halfway.
			pos = minPos + (lineDistance / 25f) * (maxPos - minPos);
            if (!showFishStruggle)
            {
                rodMovementScrObj.lineEndPos.y = pos.y;
                rodMovementScrObj.lineEndPos.z = pos.z;
            }
			// Reeling out re-arms the random side choice for the next reel-in frame.
			moveSidewards = true;
		}
		else
		{
			pos = minPos + (lineDistance / 25f) * (maxPos - minPos);
            if (!showFishStruggle)
            {
                rodMovementScrObj.lineEndPos.y = pos.y;
                rodMovementScrObj.lineEndPos.z = pos.z;
            }
			IsReadyToShowFish();
			if (readyToShowFish)
			{
				readyToShowFish = false;
				Vector3 v = rodMovementScrObj.lineEndPos;
                v.y += 2.0f;
				ShowFishStruggle(v);
			}
			else
			{
				cameraEulerAngle = Camera.main.transform.localEulerAngles;
				if (moveSidewards)
				{
					// Mathf.Sign returns 1 for 0, so a zero roll gives a positive direction; the
					// flag clears once a direction is chosen.
					speedX = Mathf.Sign(Random.Range(-1.0f, 1.0f)) * speedX;
					if (speedX != 0.0f)
						moveSidewards = false;
				}
				// Sideways drift heading outward reverses once it exceeds a fifth of the line length,
				// so the swing narrows as the fish nears. For example, at 10 units of line the limit
				// is 2.
				if (Mathf.Abs(movementInX) > (lineDistance / 5.0f) && Mathf.Sign(speedX) == Mathf.Sign(movementInX))
					speedX = speedX * -1.0f;

				rodMovementScrObj.lineEndPos.x += speedX;
				movementInX += speedX;
				distanceMoved += speedX;
				// The camera turns with the drift, within 5 degrees either side; a slight negative
				// yaw reads back as about 359.
				if (cameraEulerAngle.y > 180.0f)
					cameraEulerAngle.y -= 360.0f;
				cameraEulerAngle.y -= speedX / 2f;
				if (cameraEulerAngle.y > 5.0f)
					cameraEulerAngle.y = 5.0f;
				if (cameraEulerAngle.y < -5.0f)
					cameraEulerAngle.y = -5.0f;

				Camera.main.transform.localEulerAngles = cameraEulerAngle;

				// The side is re-rolled whenever distanceMoved is positive and its integer part is
				// a multiple of 3. For example, 0.03 gives 0 and 3.5 gives 3; both re-roll.
				if ((distanceMoved > 0.0f) &&  (((int)distanceMoved % 3) == 0))
					moveSidewards = true;
			}
		}
	}
	
	/// <summary>
	/// Counts a half-turn pair each time the reel has been seen both below and above 180 degrees
	/// since the last count, in either direction. Exactly 180 sets neither flag.
	/// </summary>
	private void CalculateRps()
	{
		if (rotationAngle.z < 180)
			firstHalf = true;
		else if (rotationAngle.z > 180)
			secondHalf = true;

		if (firstHalf && secondHalf)
		{
			firstHalf = false;
			secondHalf = false;
			rpm++;
		}
	}
	
	/// <summary>
	/// Returns the fight to its starting state: full 25-unit line, centred pointer, cleared anchors
	/// and resist time, and IncSpeed 100, which the next reel-in frame replaces.
	/// </summary>
	private void ResetLineData()
	{
		if (fightWaterParticleSmall)
			fightWaterParticleSmall.SetActive(false);
		if (fightWaterParticleBig)
			fightWaterParticleBig.SetActive(false);
		if (bigWaterParticle)
			bigWaterParticle.SetActive(false);

		lineDistance = 25;
		newPointerPos.x = fishFightBar.anchoredPosition.x + (fishFightBar.sizeDelta.x / 2);
		minPos = Vector3.zero;
		maxPos = Vector3.zero;
		
		fishResistTimer = 0;
		IncSpeed = 100;
	}

	/// <summary>
	/// Lighter fish bend the rod less. For example, a bend of 0.5 on a 12-weight fish gives 0.3,
	/// while 200 or more keeps the full value.
	/// </summary>
	private float SetBendAccordingFishWeight(float bendVal, float fishWt)
	{
		float tempBendVal = 0;
		if (fishWt < 10)
			tempBendVal = bendVal * 0.4f;
		else if (fishWt < 15)
			tempBendVal = bendVal * 0.6f;
		else if (fishWt < 50)
			tempBendVal = bendVal * 0.7f;
		else if (fishWt < 200)
			tempBendVal = bendVal * 0.8f;
		else
			tempBendVal = bendVal;
		return tempBendVal;
	}
	#endregion
	#endregion

	private int					reelingRpm;
	//DATA SET
	private float 				cur_rpm;
	private float 				prev_rpm;
	private float 				timer;                  //timer for calculating RPMs
	/// <summary>
	/// Incremented by CalculateRps and copied into cur_rpm every 0.7 s, so it counts half-turn
	/// pairs per window, not turns per minute.
	/// </summary>
	private float 				rpm;                    //physical RPM
	private float 				rpmTime;
	private bool 				firstHalf = false;      //calculating rpm by setting this variable every half turn
	private bool 				secondHalf = false;     //calculating rpm by setting this variable every half turn
	/// <summary>
	/// Time the reel has been still during a drag; more than 0.3 s stops reeling.
	/// </summary>
	private float 				reelRotationSensitivityTimer = 0;
	
	//FISH PULL DATA
	private float				lineDistance;
	/// <summary>
	/// Set by ShakeCam and cleared on returning to the green zone.
	/// </summary>
	public bool 				Shaking;
	private float 				ShakeDecay;
	private float 				ShakeIntensity;
	private Vector3 			OriginalPos;
	private Quaternion 			OriginalRot;
	private bool				ContinuousCamShakeNVibration;
	/// <summary>
	/// Net sideways offset of the line end, bounded to a fifth of lineDistance by reversing speedX.
	/// </summary>
	private float				movementInX;
	/// <summary>
	/// Sideways movement summed with sign; its integer part decides when the drift side is
	/// re-rolled.
	/// </summary>
	private float				distanceMoved;
	private float				fishTNMinPosX;
	private float				fishTNMaxPosX;
	private float				leftLimit;
    private float				rightLimit;
    /// <summary>
    /// Seconds spent reeling out during the current fight; after 10 the fish pulls line more
    /// slowly.
    /// </summary>
    private float				fishResistTimer = 0;
    private Transform           fishCatchMeter;

    //UNDERWATER DATA
    private float				uWLineDistance;
	private Vector3				uWLineDir;
	private Vector3 			baitContactPt;

	/// <summary>
	/// Pointer speed along the fight bar in UI units per second.
	/// </summary>
	private float				IncSpeed;
	/// <summary>
	/// +1 while reeling in, -1 while reeling out; multiplies IncSpeed for the pointer step.
	/// </summary>
	private int					direction;
	
	//ROTATION DATA
	private Vector3 			rotationAngle;	

	private float				currAcceleroReading;
	private float				prevAcceleroReading;

	//UI data
	private Animation           fishFightThumbnail;
	private Animator			fishFightBarUI;
	private RectTransform		fishFightBar;
	private RectTransform		fishFightBarPointer;
	private RectTransform		fishThumbNail;
	private RectTransform		fishFightReel;
	private Vector2				fishTNPos;
	/// <summary>
	/// Only x changes; y stays at the pointer's starting height.
	/// </summary>
	private Vector2				newPointerPos;
	private GameObject			lineTextMesh;

	private GameObject			fightWaterParticleSmall;
	private GameObject			bigWaterPar;
	private GameObject			bigWaterParticle;
	private GameObject			fightWaterParticleBig;

    /// <summary>
    /// Line-end anchors for zero and full line; zero in both means not yet fetched.
    /// </summary>
    private Vector3				minPos = Vector3.zero;
	private Vector3				maxPos = Vector3.zero;
	private bool 				moveSidewards = true;
	/// <summary>
	/// Sideways drift per frame, in world units; only its sign is changed.
	/// </summary>
	private float				speedX = 0.03f;
	
	/// <summary>
	/// Sum of the reel and rod contributions, each at most 0.5; it scales line gained per reel-in
	/// frame.
	/// </summary>
	private float				reelingFactors = -1f;

    private Vector3             caughtFishPosition;
    private Vector3             targetPosition;
    private Vector3             fromPosition;
    private Vector3             cameraEulerAngle;
    /// <summary>
    /// True while a jump is playing; it pauses line-end updates and splashes from the fight.
    /// </summary>
    private bool                showFishStruggle;
    /// <summary>
    /// True while a ReadyToShowFish invoke is pending.
    /// </summary>
    private bool                isInvokeCalled;
    private float               fishJumpTime;
    /// <summary>
    /// Set by the delayed invoke; the next reel-in frame consumes it to start a jump.
    /// </summary>
    private bool                readyToShowFish;
    private float               jumpDuration;
    private float               jumpMaxHeight;
}
