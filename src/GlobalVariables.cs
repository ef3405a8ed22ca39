using UnityEngine;

/// <summary>
/// Plain class, not a MonoBehaviour, so the single shared instance comes only from GetInstance; the
/// Start and Update methods below are never called by Unity.
/// </summary>
public class  GlobalVariables
{
	public int availableVersionNum;
	public int currentVersionNum = 1;
	public bool isForceUpdateRequired = false;

	/// <summary>
	/// -1 means no location chosen yet; prevLocationId uses the same convention.
	/// </summary>
	public int locationId = -1;
	public int prevLocationId  = -1;

	public string selected_avatarName ;
	public string selected_hutName;
	public string selected_shackName;

	/// <summary>
	/// Start true so avatar, hut, shack and rod are applied on first load.
	/// </summary>
	public bool isNeedTOChangeAvatar = true;
	public bool isNeedTOChangeHut = true;
	public bool isNeedTOChangeShack = true;
	public bool isNeedTOChangeRod = true;

	public bool isOnWater = false;

	public int badgeUnlocked = -1;
	public string spotToBeLoaded = "Orchard_Cove";    //On Selecting any Spot from Ship (Also Holds Current Spot , from Where player is going to Auto Cast)
	public string sceneToLoad = string.Empty;        //Dynamically Loads Selected Spot Scene
	public bool isUnderWaterEnabled = false;

	public string tutorial_ClickedBtn = string.Empty;

	/// <summary>
	/// Static reference resolution, 768x1024 portrait, shared by all code that scales to the target
	/// screen.
	/// </summary>
	public static float TARGET_WIDTH = 768f;
	public static float TARGET_HEIGHT = 1024f;

	public bool isNeedTOChangeBait = false;
	public Transform bait;

	public int[] conventionalRodIDs = new int[]{4,7,13,15};    //Note: These IDs are Different from Database IDs Which starts from 0 Instead of 1 (Az4 -> Al3)

	public Vector3 baitStartPos;
	public Vector3 baitEndPos;
	public Vector3 baitPosDir;
	public Vector3 baitNegDir;

	public bool showReel;
	public bool isReelingIn= false;
	public bool isReelingOut = false;
	public bool isAutoReelOn= false;
	public bool isCasted= false;
		
	public GameObject resultPopUP = null;
	public GameObject customizableRod = null;

	public bool isInTournament = false;

	//Store this Instance
	private static GlobalVariables instance; 

	//Get Instance
	public static GlobalVariables GetInstance()
	{
		// Created on first access with no locking, so first use should happen on the main thread
		// to avoid two instances.
		if(instance == null)   //Create Instance
		{
			instance = new  GlobalVariables();
		}

		return instance;   //Return Created Instance
	}
	
	/** <summary>
	 * 
	Json structure:

	"p_reputation_earned":int,
	"p_item_quantity":int,
	"p_cumulative_weight":float,
	"p_gifts_sent_count":int
	</summary>
	*/


	public bool hasJoinedAnyTournament = false;

	public int maxMountFishCount;
	public int maxBaitsCount;
	public int maxRodsCount;

	public string sentGiftIds;
	public string sentGiftDate;
	public int sentGiftCount;

	// Quest Variables
	public int isQuestCompleted;

	/// <summary>
	/// Fields mirror the JSON keys in the summary above, e.g. "p_cumulative_weight" maps to
	/// p_cumulativeWeight.
	/// </summary>
	public int p_reputationEarned;
	public int p_itemQuantity;
	public float p_cumulativeWeight;
	public int p_giftsSentCount;
	

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}

}
