using UnityEngine;
using System;
using Prime31;

/// <summary>
/// Coin packs bought through Google Play billing. It listens to the billing plugin's events and
/// keeps the last outcome in inAppStatus, which BuyCoins shows and resets.
/// </summary>
public class InAppPurchase : MonoBehaviour
{
	public enum InAppStatus
	{
		NONE,
		NO_INTERNET,
		SUCCESS,
		CANCELLED,
		FAILED
	}

	public InAppStatus inAppStatus = InAppStatus.NONE;

	private static InAppPurchase instance;

	// The product ids end in pack1 to pack5; pack n credits inappNoOfCoins[n - 1].
	private const string packPrefix = "pack";

	// The billing plugin's code for a purchase the user cancelled.
	private const int userCancelledResponse = 1;

	public static InAppPurchase GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += BillingSupported;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
	}

	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= BillingSupported;
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
	}

	void BillingSupported()
	{
		UserDetails.GetInstance().isUserAllowedToPurchase = true;
	}

	void PurchaseSucceeded(GooglePurchase purchase)
	{
		int pack = Convert.ToInt32(purchase.productId.Substring(purchase.productId.LastIndexOf(packPrefix) + packPrefix.Length));
		UserDetails.GetInstance().AddCoins(UserDetails.GetInstance().inappNoOfCoins[pack - 1]);
		UserDetails.GetInstance().SaveLocalData();
		inAppStatus = InAppStatus.SUCCESS;
	}

	void PurchaseFailed(string error, int response)
	{
		Debug.Log("Purchase failed: " + error);
		inAppStatus = response == userCancelledResponse ? InAppStatus.CANCELLED : InAppStatus.FAILED;
	}
}
