/*
 * Runs a carousel screen for browsing, buying and selecting home scapes. Arrow clicks slide the
 * homeScapes container one child spacing at a time, and the index on show decides the heading, the
 * description and whether the buy or the select button is visible. Clicks arrive as button names
 * in the shared GameManager.clickedButton string, which Update handles and then clears once the
 * slide has stopped. A purchase goes through a confirmation popup whose answer comes back as
 * another clicked name. A successful purchase spends coins, records the home as both current and
 * last bought, and saves user data before closing the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeScapeSelection : MonoBehaviour
{
    Transform homeScapeSelection;
    Transform homeScapes;
    Transform leftArrow;
    Transform rightArrow;
    TextMesh hs_Name;
    TextMesh hs_description;
    Transform hs_BuyBtn;
    Transform selectBtn;
    TextMesh hs_BuyLabel;
    
    /// <summary>
    /// Zero-based index of the home on show; names, prices and saved numbers use homeScapeNo + 1,
    /// so index 0 is home 1.
    /// </summary>
    int homeScapeNo = 0;
    /// <summary>
    /// Horizontal gap between the first two children of homeScapes, measured once in Start; each
    /// slide moves the container by exactly this amount.
    /// </summary>
    float offsetX;
	// Use this for initialization
	void Awake () 
	{
        // Every later method uses these references, so each child path must exist in the scene
        // under the parent of this object.
        homeScapeSelection = transform.parent.FindChild("HomeScapeSelection");
        homeScapes = homeScapeSelection.FindChild("homeScapes");
        leftArrow = homeScapeSelection.FindChild("leftArrow");
        rightArrow = homeScapeSelection.FindChild("rightArrow");

        hs_Name = homeScapeSelection.FindChild("textBg/heading").GetComponent<TextMesh>();
        hs_description = homeScapeSelection.FindChild("textBg/description").GetComponent<TextMesh>();
       
        hs_BuyBtn = homeScapeSelection.FindChild("buyBtn");
        selectBtn = homeScapeSelection.FindChild("selectBtn");
        hs_BuyLabel = homeScapeSelection.FindChild("buyBtn/Label").GetComponent<TextMesh>(); 
	}
	void Start()
	{
        // Needs at least two children under homeScapes; for example, children at x 0 and x 10 give
        // an offsetX of 10.
        offsetX = homeScapes.GetChild(1).position.x - homeScapes.GetChild(0).position.x;
        simpleMoveObj = homeScapes.GetComponent<SimpleMovement>();
	}
    /// <summary>
    /// On each opening the buy button is hidden first, then ChangeText sets the buttons again for
    /// the current index, so a home bought earlier shows select.
    /// </summary>
    void OnEnable()
    {
        hs_BuyBtn.gameObject.SetActive(false);
        ChangeText(homeScapeNo + 1);
    }
	// Update is called once per frame
	void Update () 
	{
        // Escape closes the screen even while a slide is still moving.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseScreen();
        }

        // While the container slides, no click is handled; clickedButton stays set and is handled
        // on the first frame after the move ends.
        if (simpleMoveObj.IsReachedTarget() == false)
            return;

        // Home 1 never offers a buy button.
        if (homeScapeNo == 0)
            hs_BuyBtn.gameObject.SetActive(false);

        switch (GameManager.clickedButton)
        {
            // Moving the container right by offsetX brings the previous child into view; at index
            // 0 the click is only cleared.
            case "hs_leftArrow":

                if (homeScapeNo != 0)
                {
                    homeScapeNo-- ;
                    Vector3 target = new Vector3(homeScapes.localPosition.x + offsetX, homeScapes.localPosition.y, homeScapes.localPosition.z);
                    simpleMoveObj.SetTargetPoint(target);
                    simpleMoveObj.StartTranslate(true, 0.5f, false);
                    ChangeText(homeScapeNo+1);
                }
                GameManager.clickedButton = string.Empty;
                break;
            case "hs_rightArrow":
                // Moving the container left by offsetX brings the next child into view and raises
                // the index by one.
                if (homeScapeNo != homeScapes.childCount)
                {
                    homeScapeNo++;
                    Vector3 target = new Vector3(homeScapes.localPosition.x - offsetX, homeScapes.localPosition.y, homeScapes.localPosition.z);
                    simpleMoveObj.SetTargetPoint(target);
                    ChangeText(homeScapeNo + 1);
                    simpleMoveObj.StartTranslate(true, 0.5f, false);
                }
                GameManager.clickedButton = string.Empty;
                break;
            case "hs_select":
                
                // Index 1, for example, stores the hut name "Hut_2" and the number 2, then closes
                // the screen and saves.
                GlobalVariables.GetInstance().selected_hutName = "Hut_"+ (homeScapeNo + 1);
                UserDetails.GetInstance().currentHomeScapeNo = homeScapeNo + 1;
                ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOME_SCAPE,false);
                UserDetails.GetInstance().SaveHomeScapeData();
                UserDetails.GetInstance().SaveLocalData();
                GameManager.clickedButton = string.Empty;
                break;
            // Answer from the confirmation popup: it is removed first, and PurchaseItem then shows
            // its own result popup. Only homes 2 (2000 coins) and 3 (4000 coins) can be bought;
            // any other index just clears the click.
            case "yesSure":
                GameManager.GetInstance().RemovePopup();

                if ((homeScapeNo + 1)== 2)
                {
                    if (PurchaseItem(2000))
                    {
                        UserDetails.GetInstance().currentHomeScapeNo = 2;
                        GlobalVariables.GetInstance().selected_hutName = "Hut_" + (homeScapeNo + 1);
                        UserDetails.GetInstance().lastBoughtHomeScapeNo = homeScapeNo + 1;
                        // Flag set after the purchase so the hut can be swapped out once this
                        // screen closes.
                        GlobalVariables.GetInstance().isNeedTOChangeHut = true;
                        ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOME_SCAPE, false);
                        UserDetails.GetInstance().SaveHomeScapeData();
                        UserDetails.GetInstance().SaveLocalData();

                        // Logs an analytics event for the upgrade.
                        FlurryAndroid.logEvent("HomeScape_Upgraded");
                    }

                    
                }
                else
                    if ((homeScapeNo + 1) == 3)
                    {
                        if (PurchaseItem(4000))
                        {
                            UserDetails.GetInstance().currentHomeScapeNo = 3;
                            GlobalVariables.GetInstance().selected_hutName = "Hut_" + (homeScapeNo + 1);
                            UserDetails.GetInstance().lastBoughtHomeScapeNo = homeScapeNo + 1;
                            GlobalVariables.GetInstance().isNeedTOChangeHut = true;
                            ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOME_SCAPE, false);
                            UserDetails.GetInstance().SaveHomeScapeData();
                            UserDetails.GetInstance().SaveLocalData();

                             FlurryAndroid.logEvent("HomeScape_Upgraded");
                        }    
                    }
                

                GameManager.clickedButton = string.Empty;
            break;
            case "NotSure":
            GameManager.GetInstance().RemovePopup();
            GameManager.clickedButton = string.Empty;
            break;

            case "hs_buy":
            // Confirmation is offered only for the home right after the last one bought. With
            // lastBoughtHomeScapeNo 1, home 2 gets the popup and home 3 gets the upgrade-first
            // message, while home 1 shows nothing.
            if ((homeScapeNo + 1) - UserDetails.GetInstance().lastBoughtHomeScapeNo == 1)
                GameManager.GetInstance().ShowPopup("Confirm Purchase?", false, false, true, "yes", "yesSure", "no", "NotSure", -1, false);
            else
                if ((homeScapeNo + 1) != UserDetails.GetInstance().lastBoughtHomeScapeNo)
                GameManager.GetInstance().ShowPopup(GameManager.GetInstance().InsertLineBreak("Upgrade to Medium Country Angler's Home Before this Upgrade", 25), true, false, false, "OK", "UpgradePrevious_Popup_ok", "OK", "Popup_ok", -1, false);
            
                
                

                GameManager.clickedButton = string.Empty;
                break;

            case "UpgradePrevious_Popup_ok":
                GameManager.GetInstance().RemovePopup();
                GameManager.clickedButton = string.Empty;
                break;
            case "hs_close":
                GameManager.clickedButton = string.Empty;
                CloseScreen();
                break; 
        } 
        // Arrow visibility is set again every frame after clicks are handled: the left arrow is
        // hidden at index 0 and the right arrow at the last child index.
        if (homeScapeNo == 0)
            leftArrow.gameObject.SetActive(false);
        else
            if (!leftArrow.gameObject.activeInHierarchy)
                leftArrow.gameObject.SetActive(true);

        if (homeScapeNo == homeScapes.childCount - 1)
            rightArrow.gameObject.SetActive(false);
        else
            if (!rightArrow.gameObject.activeInHierarchy)
                rightArrow.gameObject.SetActive(true);
	}
    void CloseScreen()
    {
        ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOME_SCAPE,false);
    }
    /// <summary>
    /// hsNo is 1-based; a value outside 1 to 3 leaves the text and the buttons unchanged.
    /// </summary>
    void ChangeText(int hsNo)
    {
        switch (hsNo)
        {
            
            case 1:
                hs_Name.text = "Small Country Angler's Hut ";
                hs_description.text = GameManager.GetInstance().InsertLineBreak("Mounted Fish:1,Trophies: 2,Lures: 2,Rods: 2",48);
                SetBtnStates(hsNo);
                break;
            case 2:
                hs_Name.text = "Medium Country Angler's Home";

                hs_description.text = GameManager.GetInstance().InsertLineBreak("Mounted Fish:3,Trophies: 4,Lures: 5,Rods: 5", 48);
                SetBtnStates(hsNo);
                break;
            case 3:
                hs_Name.text = "Grand Country Angler's Estate";
                hs_description.text = GameManager.GetInstance().InsertLineBreak("Mounted Fish:5,Trophies: 7,Lures: 10,Rods: 10", 48);
                SetBtnStates(hsNo);
                break;
        }
    }

    /// <summary>
    /// Homes numbered up to lastBoughtHomeScapeNo show select; higher homes show buy, labelled 2000
    /// for home 2 or 4000 for home 3.
    /// </summary>
    void SetBtnStates(int hsNo)
    {
        if (UserDetails.GetInstance().lastBoughtHomeScapeNo >= hsNo)
        {
            selectBtn.gameObject.SetActive(true);
            hs_BuyBtn.gameObject.SetActive(false);

           
        }
        else
        {
            selectBtn.gameObject.SetActive(false);
            hs_BuyBtn.gameObject.SetActive(true);

            if (hsNo == 2)
                hs_BuyLabel.text = " 2000";
            else
                if (hsNo == 3)
                    hs_BuyLabel.text = " 4000";
        }
    }

    /// <summary>
    /// Coins are taken only when the balance covers the price; for example, 2500 coins and a price
    /// of 2000 leave 500 and return true. Either outcome shows a popup with an OK button.
    /// </summary>
    bool PurchaseItem(int value)
    {
        if (UserDetails.GetInstance().coins >= value)
        {
            UserDetails.GetInstance().AddCoins(-value);
            GameManager.GetInstance().ShowPopup("PURCHASE SUCCESS", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);
       
            return true;
        }
        else
        {
            GameManager.GetInstance().ShowPopup("YOU DONT HAVE \n ENOUGH COINS", true, false, false, "OK", "Popup_ok", "OK", "Popup_ok", -1, false);

            return false;
        }
    }
    /// <summary>
    /// Public lists, so Unity exposes them for assignment in the Inspector.
    /// </summary>
    public List<GameObject> MountedFishList;
    public List<GameObject> TrophiesList;
    public List<GameObject> LuresList;
    public List<GameObject> rodsList;

    /// <summary>
    /// Movement component on homeScapes, fetched in Start; Update queries it every frame to wait
    /// until a slide has finished.
    /// </summary>
    private SimpleMovement simpleMoveObj;
}
