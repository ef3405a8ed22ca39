/*
 * Populates a fishing spot with fish and tracks the hook and fight state, as a MonoBehaviour whose
 * instance is published in Awake. LoadSpawnPoints resets the flags, then LoadLocationDetails
 * parses the location XML held by XMLDetails. It builds two species lists: every species at the
 * spot, and only those unlocked at the player's level. It then spawns decorative dummy fish and
 * starts a SpawnFish chain that reschedules itself every second until ten fish exist or a fish is
 * hooked. A 20-second repeating timer makes the next spawn pick a species that matches the
 * selected bait and reel. Hooked copies the caught fish, derives fish and line strength, and stops
 * all spawning.
 */
using System.Collections.Generic;
using System;
using System.Xml;
using System.Linq;
using UnityEngine;
using System.Resources;

public class FishManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so GetInstance returns null until this component has awoken.
    /// </summary>
    private static FishManager instance = null;
    public bool canFishesAttract;

    public bool isNeedToDestroyBait;
    public bool isFishAttracted;
    public bool isHooked;

    /// <summary>
    /// Cap on live spawned fish; SpawnFish stops rescheduling itself once spawnedFishes reaches it.
    /// </summary>
    private int maxNoOfFishes = 10;

    /// <summary>
    /// -1 means nothing caught; Hooked stores the caught fish's FishType as an int.
    /// </summary>
    public int caughtFishId = -1;
    public bool isBaitCaught;

    private Vector3 baitInitialPos;


    private float baitMaxY;

    /// <summary>
    /// Every species listed for the spot, including locked ones; only dummy fish are drawn from it.
    /// </summary>
    private List<Species> availableSpeciesInLocation;
    /// <summary>
    /// Unlocked species only; indexes held in spawnedSpeciesCount and speciesAttractedToBait refer
    /// to positions in this list.
    /// </summary>
    private List<Species> availableSpecies;

    private List<int> speciesAttractedToBait;

    private GameObject spawnPoints;

    private List<GameObject> spawnedFishes;

    private List<GameObject> dummyFishes;
    public Transform backgroundPlane;

    /// <summary>
    /// Parallel to availableSpecies: the entry at index i counts how many of species i have spawned
    /// since the location loaded.
    /// </summary>
    private List<int> spawnedSpeciesCount;
    private int spawnedFishesCount;
    private XmlDocument locationRoot;
    private string loadedLocationName;

    public GameObject hookedFish;

    public float fishStrength;
    public float lineStrength;
    public float currentFishStrength;
    public float currentLineStrength;

    public float caughtFishWeight;

    /// <summary>
    /// Added to initialAttractionRange for the two seconds a jiggle lasts.
    /// </summary>
    private float jiggleAttractionVal = 3.0f;
    public float baitAttractionRange;
    public float initialAttractionRange;
    public bool isJiggled;
    /// <summary>
    /// Raised by the SpawnAttractedFish timer and cleared by the next SpawnFish after it has used
    /// the flag.
    /// </summary>
    private bool spawnAttractedFish = false;

    private void Awake()
    {
        instance = this;

        speciesAttractedToBait = new List<int>();
        spawnedFishes = new List<GameObject>();
        dummyFishes = new List<GameObject>();
        spawnedSpeciesCount = new List<int>();

        // GameObject.Find returns null when no object named "Plane" exists, so reading transform
        // would then throw.
        backgroundPlane = GameObject.Find("Plane").transform;
    }

    public static FishManager GetInstance()
    {
        return instance;
    }

    // Use this for initialization
    void Start()
    {
        caughtFishId = -1;
        baitMaxY = 0.78f;
        // Viewport (0,1) is the top-left of the screen, taken 15 units in front of the camera;
        // Reset moves the bait back here.
        baitInitialPos = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 1.0f, 15.0f));

    }

    /// <summary>
    /// Rebuilds both species lists for the named location, then starts the dummy fish, the spawn
    /// chain and the delayed attraction flag.
    /// </summary>
    private void LoadLocationDetails(string name = "")
    {
        spawnedFishesCount = 0;

        loadedLocationName = name;

        if (availableSpeciesInLocation == null)
        {
            availableSpeciesInLocation = new List<Species>();
        }
        else
        {
            availableSpeciesInLocation.Clear();
        }

        if (availableSpecies == null)
        {
            availableSpecies = new List<Species>();
        }
        else
        {
            availableSpecies.Clear();
        }

        locationRoot = new XmlDocument();

        locationRoot.LoadXml(XMLDetails.GetInstance().locationDataFromServer);

        XmlNodeList locationNames = locationRoot.SelectNodes("LocationDetails/Location");

        foreach (XmlNode aValue in locationNames)
        {
            // Names must match exactly, and the break keeps only the first match. With no match
            // both lists stay empty, so SpawnDummyFishes and SpawnFish return without spawning.
            if (aValue.Attributes.GetNamedItem("Name").Value == name)
            {
                // TrimEnd drops a trailing comma, so "A,B," splits to ["A","B"]. Aliases and
                // presence percentages are paired by position, so both attributes need the same
                // number of entries.
                string[] aliases = aValue.Attributes.GetNamedItem("SpeciesAvailable").Value.TrimEnd(',').Split(','); ;

                string[] presenceRatio = aValue.Attributes.GetNamedItem("PresencePercentage").Value.TrimEnd(',').Split(',');

                for (int i = 0; i < aliases.Length; i++)
                {
                    // Case-insensitive parse; an alias that names no FishType member makes
                    // Enum.Parse throw.
                    XMLDetails.FishType type = (XMLDetails.FishType)Enum.Parse(typeof(XMLDetails.FishType), aliases[i], true);

                    Species species = new Species();
                    species.fishtype = type;

                    species.presenceRate = Convert.ToInt32(presenceRatio[i]);

                    // Resources.Load yields null when no prefab exists at that path, and the later
                    // Instantiate needs a prefab.
                    species.fishObj = Resources.Load("Prefabs/Fishes/" + aliases[i]) as GameObject;

                   
                    // Species whose unlock level is above the player's level are left out of
                    // spawning but still appear as dummy fish.
                    if (XMLDetails.GetInstance().fishes[(int)type].unlockLevel <= UserDetails.GetInstance().levelNo)
                    {
                        availableSpecies.Add(species);
                    }

                    availableSpeciesInLocation.Add(species);
                }

                break;
            }
        }

        // Resized to match availableSpecies so the counts line up with the presence-rate check.
        spawnedSpeciesCount.Clear();

        for (int i = 0; i < availableSpecies.Count; i++)
        {
            spawnedSpeciesCount.Add(0);
        }

        SpawnDummyFishes();

        SpawnFish();

        // Fish cannot be attracted during the first 2.5 seconds after a location loads.
        Invoke("SetCanFishesAttract", 2.5f);
    }

    private void SetCanFishesAttract()
    {
        canFishesAttract = true;
    }

    public void LoadSpawnPoints()
    {
        isBaitCaught = false;


        canFishesAttract = false;

        isHooked = false;

        isFishAttracted = false;

        if (spawnedFishes != null)
        {
            spawnedFishes.Clear();
        }

        spawnPoints = GameObject.Find("SpawnPoints");

        // Has to run before FishesAttractedToCurrentBait, which reads the availableSpecies list
        // that this call fills.
        LoadLocationDetails(GlobalVariables.GetInstance().spotToBeLoaded);

        FishesAttractedToCurrentBait();

        // First fires 20 seconds after loading and then every 20 seconds, until StopSpawning
        // cancels it.
        InvokeRepeating("SpawnAttractedFish", 20.0f, 20.0f);
    }

    /// <summary>
    /// Records the index of each available species whose required baits include the selected bait
    /// and whose maxLineId is at least the selected reel. Example: reel 2 with maxLineId 3
    /// qualifies on line. GameManager.isProperLineUsed becomes true if any species qualifies on
    /// line alone, whatever the bait.
    /// </summary>
    private void FishesAttractedToCurrentBait()
    {
        speciesAttractedToBait.Clear();
        GameManager.GetInstance().isProperLineUsed = false;

        for (int i = 0; i < availableSpecies.Count; i++)
        {
            bool isProperLineUsed = false;

            int currentBaitInUse = UserDetails.GetInstance().selectedBait;


            int reqBait = XMLDetails.GetInstance().fishes[(int)availableSpecies[i].fishtype].reqBaits.IndexOf(currentBaitInUse);

            int selectedRod = UserDetails.GetInstance().selectedReel;
            int maxLine = XMLDetails.GetInstance().fishes[(int)availableSpecies[i].fishtype].maxLineId;
            if (selectedRod <= maxLine)
            {
                isProperLineUsed = true;
                GameManager.GetInstance().isProperLineUsed = true;
            }

            if (reqBait != -1 && isProperLineUsed)
            {
                speciesAttractedToBait.Add(i);
            }
        }
    }

    private void SpawnAttractedFish()
    {
        // The request is skipped while a fish is already attracted.
        if (!isFishAttracted)
        {
            spawnAttractedFish = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Lowering plays the trolling animation at normal speed; raising doubles the speed and starts
    /// a jiggle.
    /// </summary>
    public void JiggleBait(bool isGoingDown)
    {
        if (isGoingDown)
        {
            GlobalVariables.GetInstance().bait.GetChild(0).GetComponent<Animation>()["TrollingBaitAnim"].speed = 1.0f;
        }
        else
        {
            StartJiggle();
            GlobalVariables.GetInstance().bait.GetChild(0).GetComponent<Animation>()["TrollingBaitAnim"].speed = 2.0f;
        }

        GlobalVariables.GetInstance().bait.GetChild(0).GetComponent<Animation>().CrossFade("TrollingBaitAnim");
    }
    /// <summary>
    /// The isJiggled guard stops a second jiggle within two seconds from extending or stacking the
    /// boost. Example: a range of 5 becomes 8 until JiggleTimeUp.
    /// </summary>
    void StartJiggle()
    {
        if (!isJiggled)
        {
            isJiggled = true;

            baitAttractionRange = initialAttractionRange + jiggleAttractionVal;

            Transform child = GlobalVariables.GetInstance().bait.GetChild(1);

            Color[] colors = child.GetComponent<ParticleAnimator>().colorAnimation;

            // Tints the first five particle color keys yellow at 0.03 alpha; the animator needs at
            // least five keys.
            for (int i = 0; i < 5; i++)
            {
                colors[i] = Color.yellow;
                colors[i].a = 0.03f;
            }

            child.GetComponent<ParticleAnimator>().colorAnimation = colors;

            Invoke("JiggleTimeUp", 2.0f);
        }
    }

    /// <summary>
    /// Reverses StartJiggle: restores the base range and sets the same five color keys to white.
    /// </summary>
    void JiggleTimeUp()
    {
        isJiggled = false;

        baitAttractionRange = initialAttractionRange;

        Transform child = GlobalVariables.GetInstance().bait.GetChild(1);
        Color[] colors = child.GetComponent<ParticleAnimator>().colorAnimation;

        for (int i = 0; i < 5; i++)
        {
            colors[i] = Color.white;
            colors[i].a = 0.03f;
        }

        child.GetComponent<ParticleAnimator>().colorAnimation = colors;
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Each call adds at most one fish and then either reschedules itself or stops. Any hook
    /// cancels the chain.
    /// </summary>
    private void SpawnFish()
    {
        if (isHooked)
        {
            CancelInvoke("SpawnFish");
            return;
        }
        if (availableSpecies.Count == 0)
        {
            return;
        }
        // Level 1 gets a 50-unit attraction range and every other level gets 5; this becomes the
        // base that a jiggle adds to.
        if (UserDetails.GetInstance().levelNo == 1)
        {
            baitAttractionRange = 50.0f;
        }
        else
        {
            baitAttractionRange = 5.0f;
        }

        initialAttractionRange = baitAttractionRange;

        // 0 or 1 picks the left or right edge of the viewport, so each fish enters from one side
        // of the screen.
        int rand = UnityEngine.Random.Range(0, 2);

        Vector3 pos = Camera.main.transform.position;

        float maxSpawnDistance = 30.0f;

        if (rand == 0)
        {
            pos.x = 0.0f;
        }
        else
        {
            pos.x = 1.0f;
        }

        // Depth is drawn between the camera and 30 units short of the bait along z.
        pos.z = UnityEngine.Random.Range(Camera.main.transform.position.z, GlobalVariables.GetInstance().bait.position.z - maxSpawnDistance);

        float distFromCamOnZAxis = pos.z - Camera.main.transform.position.z;

        // Converts the chosen viewport edge at that depth into a world x, placing the fish exactly
        // on the screen edge.
        Vector3 viewNeeded = Camera.main.ViewportToWorldPoint(new Vector3(pos.x, 0.0f, distFromCamOnZAxis));

        pos.x = viewNeeded.x;

        pos.y = UnityEngine.Random.Range(GlobalVariables.GetInstance().baitEndPos.y, GlobalVariables.GetInstance().baitStartPos.y);

        int t = 0;

        // t starts at 0. If an attracted spawn finds no matching species, the popup is shown and
        // species 0 is still spawned as an ordinary fish.
        if (!spawnAttractedFish)
        {
            t = GetFishIDBasedOnPresenceRate();
        }
        else
        {
            if (speciesAttractedToBait.Count > 0)
            {
                t = speciesAttractedToBait[UnityEngine.Random.Range(0, speciesAttractedToBait.Count)];
            }
            else
            {
                GameManager.GetInstance().ShowPopup("Try different Tackle.", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
            }
        }

        spawnedSpeciesCount[t]++;

        GameObject fishObj = availableSpecies[t].fishObj;

        GameObject anm = Instantiate(fishObj, pos, Quaternion.identity) as GameObject;

        spawnedFishes.Add(anm);

        spawnedFishes[spawnedFishes.Count - 1].GetComponent<Fish>().Init(availableSpecies[t].fishtype);

        if (spawnAttractedFish)
        {
            if (speciesAttractedToBait.Count > 0)
            {
                // Only a fish of a matching species is sent straight to the bait; the flag is
                // cleared either way.
                spawnedFishes[spawnedFishes.Count - 1].GetComponent<Fish>().SetState(Fish.FISH_STATES.ATTRACTED_TO_BAIT);
            }

            spawnAttractedFish = false;
        }
        spawnedFishesCount++;

        if (spawnedFishes.Count >= maxNoOfFishes)
        {
            CancelInvoke("SpawnFish");
        }
        else
        {
            Invoke("SpawnFish", 1.0f);
        }
    }

    /// <summary>
    /// Returns a random species index whose share of spawned fish does not exceed its presence
    /// rate. Example: counts [3,1] out of 4 with rates [50,50] give 75% and 25%, so only index 1
    /// qualifies. Before any fish has spawned, every species qualifies. If none qualify, one index
    /// is picked at random.
    /// </summary>
    int GetFishIDBasedOnPresenceRate()
    {
        List<int> possibleIds = new List<int>();

        if (spawnedFishesCount == 0)
        {
            for (int i = 0; i < availableSpecies.Count; i++)
            {
                possibleIds.Add(i);
            }
        }
        else
        {
            for (int i = 0; i < availableSpecies.Count; i++)
            {
                float spawnedFishPresenceRatio = ((float)spawnedSpeciesCount[i] / (float)spawnedFishesCount * 100.0f);
                if (spawnedFishPresenceRatio <= availableSpecies[i].presenceRate)
                {
                    possibleIds.Add(i);
                }
            }
        }

        if (possibleIds.Count == 0)
        {
            int t = UnityEngine.Random.Range(0, availableSpecies.Count);
            possibleIds.Add(t);
        }

        int rand = UnityEngine.Random.Range(0, possibleIds.Count);

        return possibleIds[rand];
    }

    /// <summary>
    /// Destroys every spawned and dummy fish, then returns the bait to the position taken in Start.
    /// </summary>
    public void Reset()
    {
        StopSpawning();

        isFishAttracted = false;

        GameManager.GetInstance().SetBaitPosition(baitInitialPos);
    }

    public void RemoveFish(GameObject fish)
    {
        spawnedFishes.Remove(fish);
        Destroy(fish);

        if (GlobalVariables.GetInstance().isUnderWaterEnabled)
        {
            // When underwater mode is on, a replacement fish spawns 0.1 seconds later.
            Invoke("SpawnFish", 0.1f);
        }
    }

    public void RemoveDummyFish(GameObject fish)
    {
        dummyFishes.Remove(fish);
        Destroy(fish);
    }

    /// <summary>
    /// Only the first hook counts. The clone keeps the fish's look but has its Fish component
    /// removed. Fish strength is weight times hardness, and the current line strength starts at a
    /// fifth of 20, which is 4. StopSpawning then destroys the fish that remain in the lists.
    /// </summary>
    public void Hooked(GameObject fish)
    {
        if (isHooked)
        {
            return;
        }
        isHooked = true;

        isBaitCaught = false;

        Fish fishComponent = fish.GetComponent<Fish>();

        caughtFishId = (int)fishComponent.GetFishType();

        hookedFish = Instantiate(fish, fish.transform.position, fish.transform.localRotation) as GameObject;
        Destroy(hookedFish.GetComponent<Fish>());

        caughtFishWeight = fishComponent.GetWeight();

        fishStrength = caughtFishWeight * fishComponent.GetHardnessToCatchVal();

        lineStrength = 20.0f;

        currentFishStrength = fishStrength;

        currentLineStrength = lineStrength * 0.2f;

        GameManager.GetInstance().ToggleLocation(false);

        StopSpawning();
    }

    void StopSpawning()
    {
        CancelInvoke("SpawnFish");
        CancelInvoke("SpawnAttractedFish");

        for (int i = 0; i < spawnedFishes.Count; i++)
        {
            Destroy(spawnedFishes[i]);
        }

        spawnedFishes.Clear();

        for (int i = 0; i < dummyFishes.Count; i++)
        {
            Destroy(dummyFishes[i]);
        }

        dummyFishes.Clear();
    }

    public List<GameObject> GetSpawnedFishes()
    {
        return spawnedFishes;
    }

    /// <summary>
    /// Spawns 2 to 4 fish, since the integer Random.Range excludes 5. They are placed within 10
    /// units of the bait on x at the bait's depth, drawn from every species at the location, and
    /// flagged isDummyFish.
    /// </summary>
    void SpawnDummyFishes()
    {
        float maxAbsScale = 10.0f;  

        if (availableSpeciesInLocation.Count == 0)
        {
            return;
        }

        int noOfFishes = UnityEngine.Random.Range(2, 5);

        for (int i = 0; i < noOfFishes; i++)
        {
            Vector3 pos = Vector3.zero;

            pos.x = UnityEngine.Random.Range(GlobalVariables.GetInstance().bait.position.x + maxAbsScale, GlobalVariables.GetInstance().bait.position.x - maxAbsScale);

            pos.y = UnityEngine.Random.Range(GlobalVariables.GetInstance().baitStartPos.y, GlobalVariables.GetInstance().baitEndPos.y);

            pos.z = GlobalVariables.GetInstance().bait.position.z;

            int t = UnityEngine.Random.Range(0, availableSpeciesInLocation.Count);

            GameObject fishObj = availableSpeciesInLocation[t].fishObj;

            GameObject anm = Instantiate(fishObj, pos, Quaternion.identity) as GameObject;

            anm.GetComponent<Fish>().Init(availableSpeciesInLocation[t].fishtype);
            
            anm.GetComponent<Fish>().isDummyFish = true;

            dummyFishes.Add(anm);
        }
    }

    public List<Species> GetAvailableSpecies()
    {
        return availableSpecies;
    }

    /// <summary>
    /// One entry parsed from the location XML: the prefab, its presence percentage and its type.
    /// </summary>
    public class Species
    {
        public GameObject fishObj;
        public int presenceRate;
        public XMLDetails.FishType fishtype;
    }
}
