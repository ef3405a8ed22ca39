/*
 * Builds a coin store from the IAP catalog XML held in XMLDetails, keeping only entries for the
 * ANDROID store, and starts a purchase for the pack whose button is clicked. Start fills the
 * parallel prices and descText lists and wires each BuyCoinsN button to OnClick with that button's
 * name. Purchase outcomes come back through InAppPurchase's shared inAppStatus. Update polls it
 * each frame, shows one popup and resets the status to NONE.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

public class BuyCoins : MonoBehaviour
{
    /// <summary>
    /// Parallel to descText: entry i of each list belongs to the i-th ANDROID node in document
    /// order and to the child named BuyCoins plus i.
    /// </summary>
    List<float> prices;
    List<string> descText;

    private void Awake()
    {
       
    }

    void Start()
    {
        prices = new List<float>();
        descText = new List<string>();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(XMLDetails.GetInstance().IAPDataFromServer);


        // Selects IAP elements directly under an IAPS root. GetNamedItem returns null for a
        // missing store, Cost, CoinsValue or DescText attribute, and reading .Value on it would
        // throw.
        XmlNodeList nodes = xmlDoc.SelectNodes("IAPS/IAP");
        float cost = 0.0f;
        int coinValue = 0;
        string descriptionText = string.Empty;
        transform.FindChild("StoreMessage/Description").GetComponent<Text>().text = UserDetails.GetInstance().storeSaleText;

        foreach (XmlNode node in nodes)
        {
            if (node.Attributes.GetNamedItem("store").Value == "ANDROID")
            {
                // The catalog writes "0.99" with a decimal point, whatever the device's culture.
                cost = Convert.ToSingle(node.Attributes.GetNamedItem("Cost").Value, CultureInfo.InvariantCulture);
                coinValue = int.Parse(node.Attributes.GetNamedItem("CoinsValue").Value);
                descriptionText = node.Attributes.GetNamedItem("DescText").Value;
                // Adds to a shared list on every Start without clearing it; the loop below walks
                // this screen's own lists.
                UserDetails.GetInstance().inappNoOfCoins.Add(coinValue);
                prices.Add(cost);
                descText.Add(descriptionText);
            }
        }

        for (int i = 0; i < prices.Count; i++)
        {
            // Expects a child named BuyCoins0, BuyCoins1 and so on for every catalog entry. The
            // same index appears in the child name and in the matching OnClick case.
            Transform child = transform.FindChild("BuyCoins" + i.ToString());
            child.FindChild("Description").GetComponent<Text>().text = descText[i].ToString();
            child.FindChild("Text").GetComponent<Text>().text = "$" + prices[i].ToString();
            Button buyBtn = child.GetComponent<Button>();
            // buyBtn is declared inside the loop, so each delegate captures its own button and
            // passes that button's name.
            buyBtn.onClick.AddListener(delegate
            {
                OnClick(buyBtn.name);
            });
        }

    }

    private void Update()
    {
        // Escape is checked before the popup guard, so it can still dismiss an open popup. While
        // any popup is up, status handling waits.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseScreenNPopup();
        }
        if (GameManager.GetInstance().IsPopupVisible())
        {
            return;
        }
        // Each handled status is reset to NONE right after its popup is shown, so one outcome
        // yields one popup. NONE and any other value pass through untouched.
        switch (InAppPurchase.GetInstance().inAppStatus)
        {
            case InAppPurchase.InAppStatus.NO_INTERNET:
                GameManager.GetInstance().ShowPopup("PLEASE CHECK FOR\nINTERNET CONNECTION", true, true, false, "OK", "Popup_ok", "OK", "Popup_ok", -1,false);
                InAppPurchase.GetInstance().inAppStatus = InAppPurchase.InAppStatus.NONE;
                break;
            case InAppPurchase.InAppStatus.SUCCESS:
                GameManager.GetInstance().ShowPopup("PURCHASE SUCCESS ", true, true, false, "OK", "Popup_ok", "OK", "Popup_ok", -1,false);
                InAppPurchase.GetInstance().inAppStatus = InAppPurchase.InAppStatus.NONE;
                break;
            // Cancelled and failed purchases share one message.
            case InAppPurchase.InAppStatus.CANCELLED:
            case InAppPurchase.InAppStatus.FAILED:
                GameManager.GetInstance().ShowPopup("PURCHASE FAILED", true, true, false, "OK", "Popup_ok", "OK", "Popup_ok", -1,false);
                InAppPurchase.GetInstance().inAppStatus = InAppPurchase.InAppStatus.NONE;
                break;
           
        }


    }

    /// <summary>
    /// Dispatch is by GameObject name. Each pack case first checks connectivity, which sets
    /// NO_INTERNET for Update to report when offline. Because &amp;&amp; short-circuits, the
    /// per-user purchase flag is read only when the device is online.
    /// </summary>
    void OnClick(string buttonName)
    {
        switch (buttonName)
        {
            case "showVideoAds":
                GameManager.clickedButton = string.Empty;
                break;
            case "Buycoins_close":
                GameManager.clickedButton = string.Empty;
                CloseScreenNPopup();
                break;
            case "BuyCoins0":
                if (CheckInternetAvailability()&&UserDetails.GetInstance().isUserAllowedToPurchase)
                {
                    Prime31.GoogleIAB.purchaseProduct("com.privador.fishproextreme.pack1");
                }
                break;
            case "BuyCoins1":
                if (CheckInternetAvailability() && UserDetails.GetInstance().isUserAllowedToPurchase)
                {
                    Prime31.GoogleIAB.purchaseProduct("com.privador.fishproextreme.pack2");
                }
                break;
            case "BuyCoins2":
                if (CheckInternetAvailability() && UserDetails.GetInstance().isUserAllowedToPurchase)
                {
                    Prime31.GoogleIAB.purchaseProduct("com.privador.fishproextreme.pack3");
                }
                break;
            case "BuyCoins3":
                if (CheckInternetAvailability() && UserDetails.GetInstance().isUserAllowedToPurchase)
                {
                    Prime31.GoogleIAB.purchaseProduct("com.privador.fishproextreme.pack4");
                }
                break;
            case "BuyCoins4":
                if (CheckInternetAvailability() && UserDetails.GetInstance().isUserAllowedToPurchase)
                {
                    Prime31.GoogleIAB.purchaseProduct("com.privador.fishproextreme.pack5");
                }
                break;
        }
    }
    /// <summary>
    /// Grants 50 coins and saves them, whatever rewardItemKey and skipped hold.
    /// </summary>
    public void UnityAdsVideoCompleted(string rewardItemKey, bool skipped)
    {
        UserDetails.GetInstance().AddCoins(50);
        UserDetails.GetInstance().SaveCoinsData();
    }
    #region FUNCTIONS

    bool CheckInternetAvailability()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            InAppPurchase.GetInstance().inAppStatus = InAppPurchase.InAppStatus.NO_INTERNET;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Removes a visible popup first and only closes the screen when no popup is shown, so Escape
    /// takes two presses while a popup is open.
    /// </summary>
    private void CloseScreenNPopup()
    {
        if (GameManager.GetInstance().IsPopupVisible())
        {
            GameManager.GetInstance().RemovePopup();
        }
        else
        {
           
            ScreenManager.GetInstance().CloseCurrentScreen();

        }
    }

    #endregion



}
