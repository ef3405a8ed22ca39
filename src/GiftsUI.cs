/*
 * Runs when the Gifts screen opens. OnEnable starts a new sending day when the stored date is
 * behind today, resetting the count and id list that GameFriends checks. Start then parses
 * receivedGiftsList. For each gift it rolls a bait or hook, adds that item to the inventory once
 * per unit of gift size, and adds a row naming the sender and the item. AddRandomGiftToInventory
 * passes its roll back through the itemType and itemId fields, which the row-building code reads
 * right after the call.
 */
using System.Collections.Generic;
using System.Xml;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the gifts the server reports as received and adds their items to the inventory once.
/// </summary>
public class GiftsUI : MonoBehaviour {

    GameObject giftObj;
    Transform layout;
    int sentGiftCount;
    int itemId;
    float itemType;
    private static Dictionary<string, int> fc;
    // Use this for initialization
    void Awake () {
        // Loaded from a Resources folder, and each received gift clones it.
        giftObj = Resources.Load("Prefabs/Gift_prefab") as GameObject;
        layout = this.transform.FindChild("ScrollRect/Layout");
        Button close = this.transform.FindChild("CloseBtn").GetComponent<Button>();
        close.onClick.AddListener(() => { OnClick(close.name); });

    }

    void OnEnable()
    {
        // The date is stored as unpadded day-month-year and split on dashes. The counters reset
        // when the current year, month or day number is greater than the stored one.
        string sentGiftDate = GlobalVariables.GetInstance().sentGiftDate;
        int day = DateTime.Now.Day;
        int month = DateTime.Now.Month;
        int year = DateTime.Now.Year;
        if (sentGiftDate != string.Empty && sentGiftDate != null)
        {
            string[] sentDate = sentGiftDate.Split('-');
            if (year > int.Parse(sentDate[2]) || month > int.Parse(sentDate[1]) || day > int.Parse(sentDate[0]))
            {
                GlobalVariables.GetInstance().sentGiftDate = day + "-" + month + "-" + year;
                sentGiftCount = 0;
                GlobalVariables.GetInstance().sentGiftCount = sentGiftCount;
                GlobalVariables.GetInstance().sentGiftIds = string.Empty;
            }
        }
        else
        {
            // On first use only the date is recorded, and the count and id list are left as they
            // are.
            GlobalVariables.GetInstance().sentGiftDate = day + "-" + month + "-" + year;
        }
        // GameFriends reads the same stored count when a gift is sent.
        sentGiftCount = GlobalVariables.GetInstance().sentGiftCount;
    }

    void Start () {

        //Create received gift from server and add to scroll view
        CreateAndFillRecievedGifts();
    }

    /// <summary>
    /// Refill gift when we get received gifts
    /// </summary>
    private void CreateAndFillRecievedGifts()
    {
        if (UserDetails.GetInstance().receivedGiftsList != string.Empty)
        {
            XmlDocument giftsXml = new XmlDocument();
            giftsXml.XmlResolver = null;
            giftsXml.LoadXml(UserDetails.GetInstance().receivedGiftsList);
            // Expects a gifts root with gift children carrying senderName and giftSize attributes,
            // and int.Parse throws on a non-numeric size.
            XmlNodeList list = giftsXml.SelectNodes("gifts/gift");
            if (list.Count > 0)
            {
                foreach (XmlNode node in list)
                {
                    GameObject gift = Instantiate(giftObj) as GameObject;
                    gift.transform.FindChild("Name").GetComponent<Text>().text = node.Attributes.GetNamedItem("senderName").Value;
                    // A gift holds between 1 and 4 items, depending on the sender's level
                    int giftSize = Mathf.Clamp(int.Parse(node.Attributes.GetNamedItem("giftSize").Value), 1, 4);
                    AddRandomGiftToInventory(giftSize);

                    gift.transform.FindChild("Count").GetComponent<Text>().text = "X " + giftSize;
                    // itemType and itemId still hold the roll just made by
                    // AddRandomGiftToInventory, so the icon matches the item granted.
                    if (itemType < 0.5f)
                    {
                        gift.transform.FindChild("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Baits/" + XMLDetails.GetInstance().baits[itemId].name);
                        gift.transform.FindChild("Icon/ItemName").GetComponent<Text>().text =  XMLDetails.GetInstance().baits[itemId].displayName;
                    }
                    else
                    {
                        // Only two hook textures are used: Circle_Hook_16 has its own, and every
                        // other hook shows the Size_3_J_Hook image.
                        string hookName = "Size_3_J_Hook";
                        if (XMLDetails.GetInstance().hooks[itemId].name == "Circle_Hook_16")
                            hookName = "Circle_Hook_16";
                        
                        gift.transform.FindChild("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Hooks/" + hookName);
                        gift.transform.FindChild("Icon/ItemName").GetComponent<Text>().text =  XMLDetails.GetInstance().hooks[itemId].displayName;
                    }
                    gift.transform.SetParent(layout, false);
                }
            }
            // Each gift is granted once; the next Gifts screen starts from the server's new list.
            UserDetails.GetInstance().receivedGiftsList = string.Empty;
        }
    }

    /// <summary>
    /// Add random baits/hooks to the inventory based on received sizes
    /// </summary>
    /// <param name="size"></param>
    private void AddRandomGiftToInventory(int size)
    {
        // Unity's integer Random.Range excludes its upper bound, so Range(1, 3) gives 1 or 2. By
        // level tier, ids run from 1 up to 2, 5 or 12 for baits and up to 3, 7 or 8 for hooks.
        itemType = UnityEngine.Random.Range(0.0f, 1.0f);
        //Baits
        if (itemType < 0.5f)
        {
            if (UserDetails.GetInstance().levelNo <= 10)
            {
                itemId = UnityEngine.Random.Range(1, 3);
            }
            else if (UserDetails.GetInstance().levelNo <= 30)
            {
                itemId = UnityEngine.Random.Range(1, 6);
            }
            else
            {
                itemId = UnityEngine.Random.Range(1, 13);
            }
        }
        //Hooks
        else
        {
            if (UserDetails.GetInstance().levelNo <= 10)
            {
                itemId = UnityEngine.Random.Range(1, 4);
            }
            else if (UserDetails.GetInstance().levelNo <= 30)
            {
                itemId = UnityEngine.Random.Range(1, 8);
            }
            else
            {
                itemId = UnityEngine.Random.Range(1, 9);
            }
        }

        // One item is rolled per gift and added size times. A size 3 gift at level 5 with a 0.2
        // roll adds bait 1 or bait 2 three times.
        for(int i=0;i<size;i++)
        {

            if (itemType < 0.5f)
            {
				UserDetails.GetInstance ().AddToPurchasedBaits (itemId);
			}
            else
            {
                UserDetails.GetInstance().AddToPurchasedHooks(itemId);
            }
		}
        // Data is saved once per gift, after all copies are added.
        UserDetails.GetInstance().SaveLocalData();

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseScreen();
        }
    }

    void OnClick(string name)
    {
        SoundHandler._instance.PlayButtonSfx();
        switch (name)
        {
            case "CloseBtn":
                // The close button clears GameManager.clickedButton, which the Escape path through
                // CloseScreen does not.
                GameManager.clickedButton = string.Empty;
                ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOME_SCAPE, false);
                break;

           
        }
    }

    void CloseScreen()
    {
        ScreenManager.GetInstance().SetUIScreen(ScreenManager.UIScreens.HOME_SCAPE, false);
    }
}
