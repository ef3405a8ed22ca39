/*
 * Drives one fish through a per-frame state machine. The fish roams until the bait comes within
 * range, then turns toward it, bites and fights back, and ends either handed to FishManager as
 * hooked or with the bait lost; if the bait moves away it turns and swims off at double speed.
 * Init derives weight and scale from the type's XML data and checks the user's selected bait, reel
 * and hook against it, while SetWeight takes a given weight and derives the scale from it.
 * SetState runs each state's entry effects once, and Update polls per-state conditions, moves the
 * fish and blends any pending turn. The bait transform and FishManager's attract and caught flags
 * are shared with other fish, so only one fish is attracted at a time; fish leaving view are
 * removed, but dummy fish turn back instead.
 */
using UnityEngine;

public class Fish : MonoBehaviour 
{
    // Specific to Aquarium fishes

    public bool isDummyFish;
    /// <summary>
    /// Set only by SetAsAquariumFish; once true, Update does nothing and the AquariumFish component
    /// moves the fish.
    /// </summary>
    private bool isAquariumFish;

    // Generic
    private FISH_STATES fishState;

    /// <summary>
    /// Found in Start; its Animation component plays the bite, struggle, turn and fast-swim clips
    /// and is polled to see when they end.
    /// </summary>
    private Transform animObj;

    // xml details
    private XMLDetails.FishType fishType;

    private float weight;
    private float scalePercent;

    // level specific
    private float biteRange;
    /// <summary>
    /// The XML attraction rate for the selected bait, or -1 when this fish type does not take it;
    /// only a positive value lets the fish be attracted.
    /// </summary>
    private float baitAttractionValue;

    // particle physics
    public float speed = 4.0f;

    private Vector3 targetPos;
    private float directionChangeDelay;

    /// <summary>
    /// Set while the renderer is visible, so that leaving the view after having been seen schedules
    /// removal.
    /// </summary>
    private bool isShown;
    /// <summary>
    /// True while TurnFish blends toward rotationTowardsBait; direction is zero meanwhile, so the
    /// fish turns on the spot.
    /// </summary>
    private bool isTowardsBait;

    /// <summary>
    /// True while a timed ChangeDirection turn runs; it blocks unforced turns and trigger reactions
    /// until TurnFish finishes.
    /// </summary>
    private bool isChangingDirection;
    /// <summary>
    /// Target Euler angles for timed turns, seeded from the transform in Start so that added angles
    /// build on the current heading.
    /// </summary>
    private Vector3 rotation;
    /// <summary>
    /// Seconds accumulated by TurnFish for the current turn.
    /// </summary>
    private float timeTaken;

    /// <summary>
    /// Set when the bite or struggle clip starts, so Update treats the clip as finished only after
    /// it has been started.
    /// </summary>
    private bool isPlayingAnim;
    /// <summary>
    /// While true, other fish do not deflect this one, and FishOutOfCamera will not remove it.
    /// </summary>
    private bool isAttracted;
    /// <summary>
    /// Limits each trigger contact to one reaction; OnTriggerExit clears it.
    /// </summary>
    private bool isTriggered;

    /// <summary>
    /// Both flags stay false unless Init sets them: the line flag gates attraction, and the hook
    /// flag decides whether the fight ends hooked or with the bait lost.
    /// </summary>
    private bool isProperLineUsed;
    private bool isProperHookUsed;

    /// <summary>
    /// Bait position noted when the attracted fish first comes within 3 units; Vector3.zero means
    /// not yet noted.
    /// </summary>
    private Vector3 baitPosOnAttract;

    /// <summary>
    /// Local movement vector used by Translate: forward while swimming, zero while biting or
    /// turning to the bait, backward while fighting.
    /// </summary>
    private Vector3 direction;
    /// <summary>
    /// The rotation a turn starts from, used as the from-value of both blends.
    /// </summary>
    private Quaternion startRotation;
    private Quaternion rotationTowardsBait;
    /// <summary>
    /// Seconds a timed turn lasts; ChangeDirection sets it to 2.5.
    /// </summary>
    private float damping = 5;

    private void Awake()
    {
    }

	// Use this for initialization
	void Start () 
    {
        // Looked up by path, so the prefab must have a FishObj/Base child or later Animation calls
        // fail.
        animObj = transform.FindChild("FishObj/Base");

        // Level dependent
        biteRange = 0.1f;

        // Handles the fish random angle
        int random = (int)UnityEngine.Random.Range(0, 45);
        // A non-dummy fish faces the camera and then yaws away by 0–44 degrees, with pitch and
        // roll zeroed; a dummy fish only adds 0–179 degrees to its yaw.
        if (!isDummyFish)
        {
            transform.LookAt(Camera.main.transform, transform.up);

            //rotate at random angle
            if ((Camera.main.transform.position.x - transform.position.x) < 0)
            {
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y - random, 0);
            }
            else if ((Camera.main.transform.position.x - transform.position.x) >= 0)
            {
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + random, 0);
            }
        }
        else
        {
            random = UnityEngine.Random.Range(0, 180);
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + random, 0);
        }

        // Forward makes Update's Translate move the fish along its own facing; rotation is seeded
        // so later added angles start from this heading.
        direction = Vector3.forward;
        rotation = transform.eulerAngles;
    }

    // Initializes the fish characteristics
    public void Init(XMLDetails.FishType type)
    {
        // The enum's integer value indexes XMLDetails.fishes, so its order must match the XML
        // list.
        fishType = type;
        float avgWt = XMLDetails.GetInstance().fishes[(int)fishType].averageWeight;
        float trophyWt = XMLDetails.GetInstance().fishes[(int)fishType].trophyWeight;

        float minScaleVal = XMLDetails.GetInstance().fishes[(int)fishType].minScale;
        float maxScaleVal = XMLDetails.GetInstance().fishes[(int)fishType].maxScale;

        // Creates fish weight
        float rand = UnityEngine.Random.Range(0f, 100f) / 100f;
        weight = avgWt + rand * (trophyWt - avgWt);
        // Resize based on the fish weight
        float scale = minScaleVal + rand * (maxScaleVal - minScaleVal);
        transform.localScale = new Vector3(scale, scale, scale);

        int baitIndex = UserDetails.GetInstance().selectedBait;
        // The bait's position in reqBaits also selects its rate in baitsAttractionRate, so the two
        // lists must align.
        int index = XMLDetails.GetInstance().fishes[(int)fishType].reqBaits.IndexOf(baitIndex);

        if (index != -1)
        {
            baitAttractionValue = XMLDetails.GetInstance().fishes[(int)fishType].baitsAttractionRate[index];
        }
        else
        {
            baitAttractionValue = -1;
        }

        // The selected reel id must not exceed the fish type's maxLineId; otherwise the fish is
        // never attracted.
        if (UserDetails.GetInstance().selectedReel <= XMLDetails.GetInstance().fishes[(int)type].maxLineId)
        {
            isProperLineUsed = true;
        }

        int selectedBaitID = UserDetails.GetInstance().selectedBait;
        // A bait that needs a hook counts as proper only when the selected hook is in reqHooks; a
        // bait that needs no hook always counts as proper.
        if ((XMLDetails.GetInstance().baits[selectedBaitID].isHookRequired) && (XMLDetails.GetInstance().fishes[(int)type].reqHooks.IndexOf(UserDetails.GetInstance().selectedHook) != -1))
        {
            isProperHookUsed = true;
        }
        else if(!XMLDetails.GetInstance().baits[selectedBaitID].isHookRequired)
        {
            isProperHookUsed = true;
        }
    }
	
    // Initializes the fish characteristics
    public void SetWeight(float weight, XMLDetails.FishType type)
    {
        // Inverse of Init's mapping: the weight's fraction between average and trophy weight sets
        // the scale, so average 2, trophy 6 and weight 4 give the midpoint scale; weights outside
        // that span scale beyond min or max.
        this.weight = weight;
        fishType = type;
        float avgWt = XMLDetails.GetInstance().fishes[(int)fishType].averageWeight;
        float trophyWt = XMLDetails.GetInstance().fishes[(int)fishType].trophyWeight;

        float minScaleVal = XMLDetails.GetInstance().fishes[(int)fishType].minScale;
        float maxScaleVal = XMLDetails.GetInstance().fishes[(int)fishType].maxScale;

        float rand = (weight - avgWt) / (trophyWt - avgWt);
        // Resize based on the fish weight
        float scale = minScaleVal + rand * (maxScaleVal - minScaleVal);
        transform.localScale = new Vector3(scale, scale, scale);
    }

	// Update is called once per frame
	void Update () 
    {
        // If Fish is used as background
        if(isAquariumFish)
        {
            return;
        }

        // Only state-specific checks happen here; movement, turning and the life-span check follow
        // for every state.
        switch (fishState)
        {
            case FISH_STATES.ROAM:
                // A roaming fish only checks whether it should be attracted.
                CheckIfBaitIsInRange();

                break;

            case FISH_STATES.BITE:
                // The bait is hidden and its particles reset each frame; the fish switches to
                // FIGHT_BACK once the bite clip ends.
                ChangeBaitParticleColor(false);

                if(isPlayingAnim && !animObj.GetComponent<Animation>().IsPlaying("Fish_Bite"))
                {
                    isPlayingAnim = false;
                    SetState(FISH_STATES.FIGHT_BACK);
                }

                if (GlobalVariables.GetInstance().bait != null)
                {
                    GlobalVariables.GetInstance().bait.gameObject.SetActive(false);
                }

                if (GlobalVariables.GetInstance().isUnderWaterEnabled)
                {
                    // In the underwater view the bait marker follows the biting fish.
                    GameManager.GetInstance().SetBaitPosition(transform.position);
                }

                break;

            case FISH_STATES.ATTRACTED_TO_BAIT:
                // check if there is any change in the bait position
                float distToBait = Vector3.Distance(transform.position, GlobalVariables.GetInstance().bait.position);
                // The bait position is noted once, on the first frame within 3 units.
                if((distToBait < 3) && (baitPosOnAttract == Vector3.zero))
                {
                    baitPosOnAttract = GlobalVariables.GetInstance().bait.position;
                }

                // Distance the bait has moved since it was noted.
                float distToBaitOnAttract = Vector3.Distance(baitPosOnAttract, GlobalVariables.GetInstance().bait.position);
                if(distToBait < 2)
                {
                    ChangeBaitParticleColor(true);
                }
                

                // Moving the noted bait by more than 2 units scares the fish; for example, noted
                // at (0,0,1) and reeled to (0,0,3.5) gives 2.5. The return skips this frame's
                // movement and turn.
                if (baitPosOnAttract != Vector3.zero && distToBaitOnAttract > 2)
                {
                    SetState(FISH_STATES.RUN_AWAY);
                    return;
                }
                else if (IsInBiteRange())
                {
                    
                    SetState(FISH_STATES.BITE);
                }
                else
                {
                    // Re-aims at the bait each frame via LookAt unless the smooth turn toward it
                    // is still running.
                    ChangeDirection(true);
                }

                break;

            case FISH_STATES.FIGHT_BACK:
                // The fight ends when the struggle clip finishes or the fish is off-screen.
                if ((isPlayingAnim && !animObj.GetComponent<Animation>().IsPlaying("Fish_Struggle")) || (!GetComponent<Renderer>().isVisible))
                {
                    GameManager.GetInstance().UseUpItems();

                    // With a proper hook the fish is hooked, and the bait is also flagged for
                    // removal when the bait needs a hook.
                    if (isProperHookUsed)
                    {
                        int selectedBaitID = UserDetails.GetInstance().selectedBait;
                        if (XMLDetails.GetInstance().baits[selectedBaitID].isHookRequired)
                        {
                            FishManager.GetInstance().isNeedToDestroyBait = true;
                        }
                        FishManager.GetInstance().Hooked(gameObject);
                    }
                    else
                    {
                        // destroy bait, remove used up items, save data, reset user 
                        FishManager.GetInstance().isNeedToDestroyBait = true;
                        GameManager.GetInstance().DestroyBait(false);
                        GameManager.GetInstance().RemoveUsedUpItems();
                        UserDetails.GetInstance().SaveLocalData();
                        GameManager.GetInstance().ToggleLocation(false);
                        GameManager.GetInstance().ShowMessage("You lost the bait try with proper hook", true);

                        FishManager.GetInstance().Reset();
                    }

                    // Cleared so the finished clip is not handled again.
                    isPlayingAnim = false;
                }

                if (GlobalVariables.GetInstance().isUnderWaterEnabled)
                {
                    GameManager.GetInstance().SetBaitPosition(transform.position);
                }

                break;

            case FISH_STATES.RUN_AWAY:

                ChangeBaitParticleColor(false);

                // Swimming fast waits for both the 180 degree turn and the turn-around clip to
                // end.
                if (!isChangingDirection && !animObj.GetComponent<Animation>().IsPlaying("Fish_TurnAround"))
                {
                    SetState(FISH_STATES.FAST_SWIM);
                }
                
                break;
        }

        // Translate moves in local space by default, so direction is relative to the fish's
        // facing.
        transform.Translate(direction * speed * Time.deltaTime);

        // rotate to the desired position
        if (isChangingDirection)
        {
            TurnFish();
        }
        else if(isTowardsBait)
        {
            TurnFish(true);
        }

        // check for fish life span
        if(!isAquariumFish)
        {
            CheckFishLifeSpan();
        }
    }

    // Checks if the bait is in the fish's attraction range, if so changes the fish state
    private void CheckIfBaitIsInRange()
    {
        // Only one fish may be attracted at a time, and only while FishManager allows attraction.
        if (!FishManager.GetInstance().canFishesAttract || FishManager.GetInstance().isFishAttracted)
            return;

        // Dummy fish, fish that do not take the bait and fish beyond the reel's line limit are
        // never attracted.
        if (baitAttractionValue > 0 && !isDummyFish && isProperLineUsed)
        {
            if (Vector3.Distance(transform.position, GlobalVariables.GetInstance().bait.position) < FishManager.GetInstance().baitAttractionRange)
            {
                SetState(FISH_STATES.ATTRACTED_TO_BAIT);
            }
        }
    }

    /// <summary>
    /// Highlights the bait is the attracted fish is near the bait
    /// </summary>
    private void ChangeBaitParticleColor(bool isHighlited)
    {
        Color fromColor = Color.white;
        if (isHighlited)
        {
            fromColor = new Color(0.87f, 0.3f, 0.09f);
        }

        // Child 1 of the bait holds its particle animator; the first five colour keys get the
        // colour at alpha 0.03, and the array is assigned back so the change applies.
        Color[] colors = GlobalVariables.GetInstance().bait.GetChild(1).GetComponent<ParticleAnimator>().colorAnimation;
        for (int i = 0; i < 5; i++)
        {
            colors[i] = fromColor;
            colors[i].a = 0.03f;
        }
        GlobalVariables.GetInstance().bait.GetChild(1).GetComponent<ParticleAnimator>().colorAnimation = colors;
    }

    private bool IsInBiteRange()
    {
        return (Vector3.Distance(transform.position, GlobalVariables.GetInstance().bait.position) <= biteRange) ? true : false;
    }

    /// <summary>
    /// An angle of -1 leaves that axis alone, except Y, which then gets a random 0–179. The add
    /// flags add to the current target modulo 360, and forceRotation restarts a turn already
    /// running.
    /// </summary>
    private void ChangeDirection(bool towardsBait = false, float angleInX = -1, float angleinY = -1, bool addRotationX = false , bool addRotationY = false, bool forceRotation = false)
    {
        // SetState calls this before it updates fishState, so the turns it requests on entering
        // FIGHT_BACK or RUN_AWAY still run; later turns in those states are ignored.
        if (fishState == FISH_STATES.FIGHT_BACK || fishState == FISH_STATES.RUN_AWAY)
        {
            return;
        }

        if (isChangingDirection && !forceRotation)
        {
            return;
        }

        if (towardsBait)
        {
            // Snaps to the bait with LookAt only after the smooth turn from SetRotationTowardsBait
            // has finished; no timed turn starts.
            if (!isTowardsBait)
            {
                transform.LookAt(GlobalVariables.GetInstance().bait.position);
            }
            return;
        }
        else
        {
            timeTaken = 0.0f;
            damping = 2.5f;
            isChangingDirection = true;
            startRotation = transform.localRotation;

            if (angleInX != -1)
            {
                if (addRotationX) //clockwise
                {
                    // For example, a target yaw of 300 plus 90 wraps to 30.
                    float newRotation = rotation.x + angleInX;
                    rotation.x = newRotation % 360;
                }
                else
                {
                    rotation.x = angleInX;
                }
            }

            if (angleinY != -1)
            {
                if (addRotationY) //clockwise
                {
                    float newRotation = rotation.y + angleinY;
                    rotation.y = newRotation % 360;
                }
                else
                {
                    rotation.y = angleinY;
                }
            }
            else
            {
                rotation.y = UnityEngine.Random.Range(0, 180);
            }
        }
    }

    // Changes the direction of the fish, to add some realism
    private void TurnFish(bool towardsBait = false)
    {
        // A timed turn slerps over damping seconds: with 2.5, the fish is halfway after 1.25 s and
        // finishes when val reaches 1.
        float val = 0.0f;
        timeTaken += Time.deltaTime;

        if (!towardsBait)
        {
            val = timeTaken / damping;

            transform.localRotation = Quaternion.Slerp(startRotation, Quaternion.Euler(rotation), val);

            if (val >= 1.0f)
            {
                timeTaken = 0;
                isChangingDirection = false;
            }
        }
        else
        {
            float baitAttractdamping = 0.3f;
            val = timeTaken / baitAttractdamping;

            // Once the turn completes the fish resumes moving forward.
            transform.rotation = Quaternion.Lerp(startRotation, rotationTowardsBait, val);

            // The turn completes when val reaches 1, after 0.3 s, at the bait heading.
            if (val >= 1.0f)
            {
                isTowardsBait = false;
                direction = Vector3.forward;
                transform.rotation = rotationTowardsBait;
            }
        }
    }

    /// <summary>
    /// Zeroing direction makes the fish turn in place; Update calls TurnFish(true) each frame while
    /// isTowardsBait is set.
    /// </summary>
    private void SetRotationTowardsBait()
    {
        isTowardsBait = true;
        Vector3 lookPos = GlobalVariables.GetInstance().bait.position - transform.position;
        startRotation = transform.rotation;
        rotationTowardsBait = Quaternion.LookRotation(lookPos);
        direction = Vector3.zero;
    }

    public void PlayAnimation(string animName)
    {
        // Summer flounders skip the turn-around clip, so their run-away waits only on the turn
        // itself.
        if(fishType == XMLDetails.FishType.Summer_Flounder && animName == "Fish_TurnAround")
            return;
        animObj.GetComponent<Animation>().CrossFade(animName);
    }

    // Check to see if the fish is alive or should be destroyed
    private void CheckFishLifeSpan()
    {
        // Being visible cancels any removal that is already scheduled.
        if(GetComponent<Renderer>().isVisible)
        {
            isShown = true;
            CancelInvoke("FishOutOfCamera");
        }

        // Leaving the view after having been seen schedules removal in 4 s, except for the hooked
        // fish.
        if(FishManager.GetInstance().hookedFish != gameObject && !GetComponent<Renderer>().isVisible && isShown)
        {
            isShown = false;
            Invoke("FishOutOfCamera", 4);
        }

        // Removal is immediate outside the background plane's x bounds, behind the plane, or more
        // than 40 units beyond the camera in z.
        if (transform.position.x < FishManager.GetInstance().backgroundPlane.GetComponent<Renderer>().bounds.min.x
            || transform.position.x > FishManager.GetInstance().backgroundPlane.GetComponent<Renderer>().bounds.max.x)
        {
            FishOutOfCamera();
        }
        if (transform.position.z < FishManager.GetInstance().backgroundPlane.position.z || transform.position.z > (Camera.main.transform.position.z + 40f))
        {
            FishOutOfCamera();
        }
    }

    public void SetState(FISH_STATES state)
    {
        // Entry effects run only on a real change of state, and fishState is set last.
        if (fishState == state)
        {
            return;
        }

        switch (state)
        {
            case FISH_STATES.BITE:
                FishManager.GetInstance().isBaitCaught = true;
                Instantiate(GameManager.GetInstance().fishBiteBubbles, GlobalVariables.GetInstance().bait.position, Quaternion.identity);
                SoundHandler._instance.Play("Sounds/SFX/fish_eat", false, 0.3f);
                PlayAnimation("Fish_Bite");

                // Shows tutorial step 13 while the tutorial is incomplete.
                if (UserDetails.GetInstance().isTutorialComplete == 0)
                {
                    GameManager.GetInstance().DisplayTutorial(13);
                }

                direction = Vector3.zero;
                isPlayingAnim = true;
                break;

            case FISH_STATES.FIGHT_BACK:
                string message = string.Empty;
                // The integer overload of Range gives 0, 1 or 2, one for each message.
                switch (UnityEngine.Random.Range(0, 3))
                {
                    case 0:
                        message = "Reel it quick !";
                        break;
                    case 1:
                        message = "Hook it !";
                        break;
                    case 2:
                        message = "Catch it !";
                        break;
                }
                GameManager.GetInstance().ShowMessage(message, false);

                // The fish backs away during the struggle, with a forced turn to pitch 0 and a
                // random yaw.
                direction = -Vector3.forward;
                ChangeDirection(false, 0, -1, false, false, true);
                PlayAnimation("Fish_Struggle");

                GameManager.GetInstance().AnimateFocusEffectColors(true, true);
                GameManager.GetInstance().PlayCameraAnimation("CameraVibration");

                isPlayingAnim = true;

                break;

            case FISH_STATES.ATTRACTED_TO_BAIT:
                FishManager.GetInstance().isFishAttracted = true;
                SetRotationTowardsBait();
                isAttracted = true;
                break;

            case FISH_STATES.RUN_AWAY:
                FishManager.GetInstance().isFishAttracted = false;
                isAttracted = false;

                message = string.Empty;
                switch (UnityEngine.Random.Range(0, 2))
                {
                    case 0:
                        message = "You scared the fish !";
                        break;
                    case 1:
                        message = "Ha! the fish got scared...";
                        break;
                }
                GameManager.GetInstance().ShowMessage(message, false);

                // A forced turn to pitch 0 adds 180 degrees to the target yaw, reversing the fish.
                ChangeDirection(false, 0, 180, false, true, true);
                PlayAnimation("Fish_TurnAround");
                break;

            case FISH_STATES.FAST_SWIM:
                // Doubles speed each time the state is entered.
                speed = speed * 2;
                PlayAnimation("Fish_FastSwim");
                break;
        }

        fishState = state;
    }
    
    // getters
    public float GetWeight()
    {
        return weight;
    }

    public int GetHardnessToCatchVal()
    {
        return XMLDetails.GetInstance().fishes[(int)fishType].hardnessToCatch;
    }

    public XMLDetails.FishType GetFishType()
    {
        return fishType;
    }

	public enum FISH_STATES
    {
        ROAM,
        ATTRACTED_TO_BAIT,
        RUN_AWAY,
        BITE,
        FIGHT_BACK,
        FAST_SWIM
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Fish")
        {
            if(!isTriggered && !isChangingDirection && !isAttracted)
            {
                // Another fish deflects this one by adding the angle between their headings to its
                // yaw; for example, headings 90 degrees apart add 90.
                float otherAngle = Vector3.Angle(other.transform.forward, transform.forward);
                ChangeDirection(false, -1, otherAngle, false, true, true);
                isTriggered = true;
            }
        }

        // Fish hitting the background should basically turn the fish direction, to a random manner
        if (other.tag == "FishRepell")
        {
            // Unlike contact with fish, the repeller applies to attracted fish too and does not
            // force its turn.
            if (!isTriggered && !isChangingDirection)
            {
                // face left
                if (transform.eulerAngles.y < 10)
                {
                    ChangeDirection(false, -1, 90, false, false, false);
                }
                // face right
                else
                {
                    // Yaws strictly between 90 and 270 are sent to 180, and the rest go to 0;
                    // exactly 90 or 270 triggers no turn but still marks the contact.
                    if (transform.eulerAngles.y > 90 && transform.eulerAngles.y < 270)
                    {
                        ChangeDirection(false, -1, 180, false, false, false);
                    }
                    else if (transform.eulerAngles.y < 90 || transform.eulerAngles.y > 270)
                    {
                        ChangeDirection(false, -1, 0, false, false, false);
                    }
                }

                isTriggered = true;
            }
        }

    }

    /// <summary>
    /// Leaving either kind of object re-enables reactions, even if the fish is still inside
    /// another.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "FishRepell")
        {
            isTriggered = false;
        }

        if (other.tag == "Fish")
        {
            isTriggered = false;
        }
        
    }

    // This part is mainly for Fish Aquarium

    public void SetAsAquariumFish()
    {
        // The AquariumFish component takes over movement, and Update stops running this script's
        // logic.
        isAquariumFish = true;
        GetComponent<AquariumFish>().enabled = true;
    }

    private void FishOutOfCamera()
    {
        // Cancelled first so a scheduled call and a direct call do not both act.
        CancelInvoke("FishOutOfCamera");

        if(isDummyFish)
        {
            // Dummy fish turn by 165 to 194 degrees; if they are more than 75 units behind the
            // camera in z, they face the camera instead.
            int rand = UnityEngine.Random.Range(-15, 15);
            int randAngle = 180 + rand;
            Vector3 angle = transform.eulerAngles;

            angle.y = transform.eulerAngles.y + randAngle;

            if(transform.position.z < Camera.main.transform.position.z - 75f)
            {
                angle.y = Quaternion.LookRotation(Camera.main.transform.position - transform.position, transform.up).eulerAngles.y;
            }

            transform.eulerAngles = angle;
        }
        else if(!isAttracted)
        {
            // Attracted fish are never removed here.
            FishManager.GetInstance().RemoveFish(gameObject);
        }
    }
}
