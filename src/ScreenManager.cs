/*
 * Keeps one persistent instance that maps each UI screen id to its GameObject and switches which
 * one is shown. Init must run first, because it creates the lookup with a null placeholder per
 * screen, which AddScreen later fills. SetUIScreen hides the current screen, pushes it onto
 * prevScreens and shows the new one. CloseCurrentScreen pops back to the last pushed screen. Every
 * switch logs an analytics event through FlurryAndroid, and Update reacts to a region close click
 * posted in GameManager.clickedButton.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScreenManager : MonoBehaviour 
{
	/// <summary>
	/// The explicit numbers matter because Unity stores serialized enum fields such as
	/// currentScreen by integer value, so renumbering changes saved scenes; NONE is never given a
	/// dictionary entry.
	/// </summary>
	public enum UIScreens
    {
        NONE                    = 0,
        LOGIN                   = 1,
        HOME_SCAPE              = 2,
        AQUARIUM                = 3,
        MAP_SELECTION           = 4,
        IN_GAME                 = 5,
        LEADERBOARD             = 6,
        SETTINGS                = 7,
        INVENTORY               = 8,
        STORE                   = 9,
        GIFTS                   = 10,
        AVATAR                  = 11,
        RESULTSCREEN            = 12,
        HOMESCAPESELECTION      = 13,
        TOURNAMENT              = 14,
        BADGES                  = 15,
        HELP_ME_FISH            = 16,
        CREDITS                 = 17,
        FRIENDS                 = 18,
        BUY_COINS               = 19,
        LEVEL_UP                = 20,
        MOUNT_UI                = 21,
        TOURNAMENT_RESULT       = 22,
        MAIL_BOX                = 23
    }

    public UIScreens currentScreen;
    /// <summary>
    /// Back stack: SetUIScreen pushes the screen being left and CloseCurrentScreen pops the last
    /// one; Init does not create it, so it must already exist.
    /// </summary>
    public List<UIScreens> prevScreens;
    public List<UIScreens> prevScreenBackup;
     
    private Dictionary<UIScreens, GameObject> screenDict;

	static ScreenManager instance = null;

    /// <summary>
    /// Keeps the first instance across scene loads and destroys later copies, so GetInstance refers
    /// to the first one, or null before any Awake.
    /// </summary>
    void Awake()
    { 
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }   
        else
            Destroy(this.gameObject); 
    }
	public static ScreenManager GetInstance()
	{
		return instance;
	}
	
	// Use this for initialization
	public void Init () 
	{
		// Replaces the lookup wholesale, so AddScreen calls made before Init are lost.
		prevScreenBackup     = new List<UIScreens>();
        screenDict           = new Dictionary<UIScreens, GameObject>();
        screenDict.Add(UIScreens.HOME_SCAPE, null);
        screenDict.Add(UIScreens.AQUARIUM, null);
        screenDict.Add(UIScreens.LOGIN, null);
        screenDict.Add(UIScreens.MAP_SELECTION, null); 
        screenDict.Add(UIScreens.IN_GAME, null); 
        screenDict.Add(UIScreens.LEADERBOARD, null);  
        screenDict.Add(UIScreens.SETTINGS, null);  
        screenDict.Add(UIScreens.INVENTORY, null);
        screenDict.Add(UIScreens.STORE, null);
        screenDict.Add(UIScreens.GIFTS, null);
        screenDict.Add(UIScreens.AVATAR, null);
        screenDict.Add(UIScreens.RESULTSCREEN, null);
        screenDict.Add(UIScreens.HOMESCAPESELECTION, null);
        screenDict.Add(UIScreens.BADGES, null);
        screenDict.Add(UIScreens.TOURNAMENT, null);
        screenDict.Add(UIScreens.HELP_ME_FISH, null);
        screenDict.Add(UIScreens.CREDITS, null);
        screenDict.Add(UIScreens.FRIENDS, null);
        screenDict.Add(UIScreens.BUY_COINS, null);
        screenDict.Add(UIScreens.LEVEL_UP, null);
        screenDict.Add(UIScreens.MOUNT_UI, null);
        screenDict.Add(UIScreens.TOURNAMENT_RESULT, null);
        screenDict.Add(UIScreens.MAIL_BOX, null);
	} 

	// Update is called once per frame
	void Update () 
	{
	    // clickedButton is a shared static; clearing it after handling stops the same click firing
	    // again next frame.
	    switch (GameManager.clickedButton)
        {
            case "Region_close":
                SetUIScreen(UIScreens.HOME_SCAPE);
                GameManager.clickedButton = string.Empty;
                break;
        }
	}

    /// <summary>
    /// Example: from HOME_SCAPE, SetUIScreen(STORE) hides HOME_SCAPE and pushes it; isClosing true
    /// skips push and hide because CloseCurrentScreen has already hidden the screen and pops the
    /// stack itself.
    /// </summary>
    public void SetUIScreen(UIScreens screen, bool isClosing = false)
    {
        // Re-selecting the shown screen does nothing: no push and no duplicate analytics event.
        if (currentScreen == screen)
            return;

        if (!isClosing)
        {
            prevScreens.Add(currentScreen);
            DeActivatePreviousScreen(currentScreen);
        }

        currentScreen = screen;
        // Indexing with NONE throws KeyNotFoundException, since Init never adds it.
        GameManager.GetInstance().SetActiveRecursively(screenDict[currentScreen], true);

		SendCurrentScreenFlurryEvent();
    }

    /// <summary>
    /// enteredBackGround is appended unchanged to the message; NONE, LOGIN, AQUARIUM, IN_GAME,
    /// LEVEL_UP, TOURNAMENT_RESULT and MAIL_BOX fall to default and log nothing.
    /// </summary>
    public void SendCurrentScreenFlurryEvent(string enteredBackGround = "")
    {
		switch(currentScreen)
		{
			case UIScreens.HOME_SCAPE:
				FlurryAndroid.logEvent("Player is in Homescape screen" + enteredBackGround);
				break; 
			case UIScreens.MAP_SELECTION:
				FlurryAndroid.logEvent("Player is in Map Selection screen" + enteredBackGround);
				break;	
			case UIScreens.LEADERBOARD:
				FlurryAndroid.logEvent("Player is in Leaderboards screen" + enteredBackGround);
				break;	 
			case UIScreens.SETTINGS:
				FlurryAndroid.logEvent("Player is in Settings screen" + enteredBackGround);
				break;
			case UIScreens.INVENTORY:
				FlurryAndroid.logEvent("Player is in Inventory screen" + enteredBackGround);
				break; 
			case UIScreens.STORE:
				FlurryAndroid.logEvent("Player is in Store screen" + enteredBackGround);
				break;
			case UIScreens.GIFTS:
				FlurryAndroid.logEvent("Player is in Gifts screen" + enteredBackGround);
				break;
			case UIScreens.AVATAR:
				FlurryAndroid.logEvent("Player is in Avatar Selection screen" + enteredBackGround);
				break;
			case UIScreens.RESULTSCREEN:
				FlurryAndroid.logEvent("Player is in Result screen" + enteredBackGround);
			break;
			case UIScreens.HOMESCAPESELECTION:
				FlurryAndroid.logEvent("Player is in Homescape Selection screen" + enteredBackGround);
				break;
			case UIScreens.TOURNAMENT:
				FlurryAndroid.logEvent("Player is in Tournament screen" + enteredBackGround);
				break;
			case UIScreens.BADGES:
				FlurryAndroid.logEvent("Player is in Badges screen" + enteredBackGround);
				break;
			case UIScreens.HELP_ME_FISH:
				FlurryAndroid.logEvent("Player is in Help Me Fish screen" + enteredBackGround);
				break;
			case UIScreens.CREDITS:
				FlurryAndroid.logEvent("Player is in Credits screen" + enteredBackGround);
				break;
			case UIScreens.FRIENDS:
				FlurryAndroid.logEvent("Player is in Friends screen" + enteredBackGround);
				break;
			case UIScreens.BUY_COINS:
				FlurryAndroid.logEvent("Player is in Buy Coins screen" + enteredBackGround);
				break;
			case UIScreens.MOUNT_UI:
				FlurryAndroid.logEvent("Player is in Mount screen" + enteredBackGround);
				break; 
			default:
				break;
		} 	
    }

    /// <summary>
    /// Needs at least one entry in prevScreens, or index Count - 1 is out of range. Example: on
    /// STORE with stack [HOME_SCAPE], STORE is hidden, HOME_SCAPE shown without a push, and the
    /// stack ends empty.
    /// </summary>
    public void CloseCurrentScreen()
    {
        DeActivatePreviousScreen(currentScreen);
        SetUIScreen(prevScreens[prevScreens.Count - 1], true);
        prevScreens.RemoveAt(prevScreens.Count - 1);
    }

    /// <summary>
    /// Hides the object registered for currentScreen; NONE is skipped because it has no entry in
    /// screenDict.
    /// </summary>
    void DeActivatePreviousScreen(UIScreens screen)
    {
        if (screen == UIScreens.NONE)
            return;

        GameManager.GetInstance().SetActiveRecursively(screenDict[currentScreen], false);
    }

    /// <summary>
    /// Indexer assignment adds or replaces, so registering a screen twice keeps the latest object.
    /// </summary>
    public void AddScreen(UIScreens scr, GameObject go)
    {
        screenDict[scr] = go;
    }

    /// <summary>
    /// Throws for a screen not in the lookup; returns null for one Init added but AddScreen has not
    /// yet filled.
    /// </summary>
    public GameObject GetScreenObject(UIScreens scr)
    {
        return screenDict[scr];
    }
}
