/*
 * Builds a scrollable list of game friends from the XML string held by UserDetails and lets the
 * player send each friend one gift per day, up to 50 gifts a day. Start wires the add-friend and
 * close buttons, then starts LoadXmlDetails. LoadXmlDetails creates one row per friend, waits for
 * each profile picture in turn, and names each row's gift button with that friend's fbid and uid.
 * A click on that button is decoded back into friendFbid and friendUid and checked against the
 * per-friend and daily counts kept in GlobalVariables. SendGift then sends the request and records
 * the friend's id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GameFriends : MonoBehaviour{

    List<Transform> gameFriends;
    private string friendFbid = string.Empty;
    private string friendUid = string.Empty;
    Transform layout;
    public GameObject friendPrefab;
    private int noOfFriendsInRow = 4;
	int sentGiftCount;
    private static Dictionary<string, int> fb;

    // Use this for initialization
    void Start () {
        
        // These lookup paths must match child names in the prefab hierarchy, and the two button
        // names also serve as the keys of the OnClick switch.
        layout = this.transform.FindChild("ScrollRect/Layout");
        Button addfrnd = this.transform.FindChild("AddFriend").GetComponent<Button>();
        addfrnd.onClick.AddListener(() => { OnClick(addfrnd.name); });
        Button close = this.transform.FindChild("CloseBtn").GetComponent<Button>();
        close.onClick.AddListener(() => { OnClick(close.name); });
        gameFriends = new List<Transform>();

        float yAmount = 6.8f;
        float xAmount = 3.5f;
        StartCoroutine(LoadXmlDetails());
    }

    IEnumerator LoadXmlDetails()
    {

        XmlDocument friendsXml = new XmlDocument();
        // With no resolver set, the parser does not fetch external DTDs or entities referenced by
        // the string.
        friendsXml.XmlResolver = null;
        friendsXml.LoadXml(UserDetails.GetInstance().gameFriendsList);

        // Each friend node needs name, fbid, xp and uid attributes. A missing one makes
        // GetNamedItem return null so the Value read throws, and a non-numeric xp or uid makes
        // Convert.ToInt32 throw.
        XmlNodeList list = friendsXml.SelectNodes("data/friend");

        int i = 0;
        foreach (XmlNode node in list)
        {
            string name = node.Attributes.GetNamedItem("name").Value;
            string fbid = node.Attributes.GetNamedItem("fbid").Value;
            int xp = Convert.ToInt32(node.Attributes.GetNamedItem("xp").Value);
            int uid = Convert.ToInt32(node.Attributes.GetNamedItem("uid").Value);

            GameObject friend = Instantiate(friendPrefab) as GameObject;
            GameObject gift = friend;
            string buttonName = string.Empty;
            if (fbid != string.Empty && fbid != null)
            {
                WWW picReq = new WWW("https://graph.facebook.com/" + fbid + "/picture");
                // Yielding here adds rows one at a time, each only after its picture download
                // finishes. Friends with no fbid skip the wait and keep the prefab's image.
                yield return picReq;
                Texture2D tex = picReq.texture;
                friend.transform.FindChild("Image").GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0,tex.width,tex.height), new Vector2(0.5f, 0.5f));
            }
            // The name encodes the ids for OnClick, which splits on underscores. Fbid 123 and uid
            // 42 give 123_42_SendGift. An empty fbid gives _42_SendGift, so ext[0] is empty and
            // the uid is used instead.
            buttonName = fbid + "_" + uid + "_SendGift";
            Button sendBtn = gift.transform.FindChild("SendGift").GetComponent<Button>();
            sendBtn.name = buttonName;
            SetListener(sendBtn);
            int level = GetLevelNum(xp);
            friend.transform.FindChild("Level").GetComponent<Text>().text = "LEVEL " + level;
            friend.transform.FindChild("Name").GetComponent<Text>().text = name;
            gameFriends.Add(friend.transform);
            friend.transform.SetParent(layout, false);
            
            i++;
        }
        Vector2 size = layout.GetComponent<RectTransform>().sizeDelta;
        // Height grows by 127 per child, so three friends make the layout 381 units tall for the
        // scroll rect.
        layout.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x,layout.childCount * 127);
    }

    void SetListener(Button b)
    {
        // The name is read at click time, so it carries the fbid_uid suffix assigned before this
        // listener was added.
        b.onClick.AddListener(() => { OnClick(b.name); });

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseScreen();
        }
    }

    void OnClick(string buttonName)
    {
        SoundHandler._instance.PlayButtonSfx();
        // Gift buttons are matched by substring before the switch, so a name containing SendGift
        // never reaches the close or add-friend cases.
        if (buttonName.Contains("SendGift"))
        {
                string[] ext = buttonName.Split('_');
                friendFbid = string.Empty;
                friendFbid = ext[0];
                friendUid = string.Empty;
                friendUid = ext[1];
                // The day's count is the stored one, which GiftsUI resets when the date changes.
                sentGiftCount = GlobalVariables.GetInstance().sentGiftCount;
                // The per-friend check runs before the daily cap, so a repeat gift shows the
                // once-per-day popup even when the cap is also reached.
                if (GetGiftSendCount() >= 1)
                {
                    GameManager.GetInstance().ShowPopup("Only One Gifts Can be Sent \n To A Person Per Day \n Try Again Tomorrow. ", true, true, false, "OK", "Popup_ok", "OK", "Popup_ok");
                    return;
                }

                if (sentGiftCount >= 50)
                {
                    GameManager.GetInstance().ShowPopup("Reached Max Limit For The Day \n Try Again Tomorrow ", true, true, false, "OK", "Popup_ok", "OK", "Popup_ok");
                    return;
                }
                else if (friendFbid != string.Empty || friendUid != string.Empty)
                {
                    // Nothing is sent when both ids are empty.
                    StartCoroutine(SendGift());
                }
                return;
			                
           
        }

        switch (buttonName)
        {
            case "CloseBtn":
                GameManager.clickedButton = string.Empty;
                CloseScreen();
                break;
            case "AddFriend":
                FBShareManager.GetInstance().CallAppRequestAsFriendSelector();
                break;

        } 
    }
	private int GetGiftSendCount()
	{
		int noOfTimesSent = 0;
		string sentGiftIds = GlobalVariables.GetInstance().sentGiftIds;
        string friendId = friendFbid;
        //Fb id is empty.. use uid
        if (friendFbid == string.Empty)
            friendId = friendUid;

        // Contains is only a quick filter, and the exact comparisons below stop a substring hit,
        // such as 42 inside 142, from counting. The stored list ends with a comma, so its trailing
        // empty entry never matches a non-empty id.
        if(sentGiftIds.Contains(friendId))
        {
            string[] ids = sentGiftIds.Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                if (ids[i] == friendId)
                    noOfTimesSent++;
            }
        }
		return noOfTimesSent;

	}

    IEnumerator SendGift()
    {
		// The size is rolled on the sender's side and passed as gSz, and GiftsUI clamps the
		// received value to 1 through 4.
		int giftSize = GetGiftSize();
        WWW s_sendGift = new WWW(Server.urlPrelink + "giftManager.php?akey=" + UserDetails.GetInstance().userKey + "&plf=" + UserDetails.GetInstance().platform + "&action=send&sen=" + UserDetails.GetInstance().uid + "&rec=" + friendFbid + "&recUid=" + friendUid + "&gSz=" + giftSize);
        yield return s_sendGift;
        // Success is judged only by the absence of a transport error, and the response body is not
        // read.
        if (s_sendGift.error == null || s_sendGift.error == string.Empty)
        {
            // sentGiftCount was loaded from GlobalVariables in OnClick, so this raises the stored
            // daily total. The id is appended with the trailing comma that GetGiftSendCount splits
            // on, and both values are saved locally.
            sentGiftCount++;
            GameManager.GetInstance().ShowPopup("Wow! You just sent a secret surprise gift successfully!", true, true, false, "OK", "Popup_ok", "OK", "Popup_ok");
            string sentGiftIds = GlobalVariables.GetInstance().sentGiftIds;
            if(friendFbid == string.Empty)
                sentGiftIds += friendUid + ",";
            else
                sentGiftIds += friendFbid + ",";
            GlobalVariables.GetInstance().sentGiftIds = sentGiftIds;
            GlobalVariables.GetInstance().sentGiftCount = sentGiftCount;
            UserDetails.GetInstance().SaveLocalData();
        }
        else
        {
            GameManager.GetInstance().ShowPopup("Unable to send gift \n Please try again", true, true, false, "OK", "Popup_ok", "OK", "Popup_ok");
        }
    }

	private int GetGiftSize()
	{
		int size = 1;
		// The roll splits evenly between the bait and hook branches, and a hook gives one more
		// than a bait at the same level. A level 15 sender rolling 0.7 gets 3, while rolling 0.2
		// gets 2.
		float itemType = UnityEngine.Random.Range (0.0f, 1.0f);
		//Baits
		if(itemType < 0.5f)
		{
			if(UserDetails.GetInstance().levelNo <= 10)
			{
				size = 1;
			}
			else if(UserDetails.GetInstance().levelNo <= 30)
			{
				size = 2;
			}
			else
			{
				size = 3;
			}
		}
		//Hooks
		else
		{
			if(UserDetails.GetInstance().levelNo <= 10)
			{
				size = 2;
			}
			else if(UserDetails.GetInstance().levelNo <= 30)
			{
				size = 3;
			}
			else
			{
				size = 4;
			}
		}
		return size;
	}

	/// <summary>
	/// Level is the index of the first entry whose totalXpReq exceeds xp; with entries 100, 250, an
	/// xp of 120 gives level 1. An xp at or above every entry's requirement gives the last level.
	/// </summary>
	private int GetLevelNum(int xp)
	{
		int no = 0;
		// With an empty levelUpDetails list the loop does not run, and this start value of -1 is
		// returned.
		int levelNo = XMLDetails.GetInstance().levelUpDetails.Count - 1;
		for (no = 0; no < XMLDetails.GetInstance().levelUpDetails.Count; no++) {
			if (xp < XMLDetails.GetInstance ().levelUpDetails [no].totalXpReq) {
				levelNo = no;
				break;
			}
		}
		return levelNo;
	}

    /// <summary>
    /// Both Escape and the close button use this, but only the close button also clears
    /// GameManager.clickedButton first.
    /// </summary>
    void CloseScreen()
    {
        GameManager.GetInstance().RemovePopup();
        ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOME_SCAPE, false);
    }


    
}
