using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The store's inventory tab: one row for each owned item of a category, with its count. Tapping
/// owned tackle equips it; a kept fish is sold for the price stored when it was kept.
/// </summary>
public class InventoryUI : MonoBehaviour
{
	// The numbers are the server's quest categories, which QuestManager compares with these.
	public enum Categories
	{
		REEL = 0,
		BAIT = 1,
		ROD = 2,
		HOOK = 3,
		FISHES = 4,
		FOOD = 5
	}

	public GameObject inventoryItemPrefab;

	/// <summary>
	/// Rebuilds the list of the category from what the player owns now.
	/// </summary>
	public void CreateItemNFillDetails(Categories category)
	{
		switch (category)
		{
		case Categories.BAIT:
			FillTackleList(transform.FindChild("BaitList"), UserDetails.GetInstance().purchasedBaits, "Bait", UserDetails.GetInstance().selectedBait);
			break;
		case Categories.REEL:
			FillTackleList(transform.FindChild("ReelList"), UserDetails.GetInstance().purchasedReels, "Line", UserDetails.GetInstance().selectedReel);
			break;
		case Categories.ROD:
			FillTackleList(transform.FindChild("RodList"), UserDetails.GetInstance().purchasedRods, "Rod", UserDetails.GetInstance().selectedRod);
			break;
		case Categories.HOOK:
			FillTackleList(transform.FindChild("HookList"), UserDetails.GetInstance().purchasedHooks, "Hook", UserDetails.GetInstance().selectedHook);
			break;
		case Categories.FISHES:
			FillFishList(transform.FindChild("FishList"));
			break;
		}
	}

	void ClearList(Transform list)
	{
		foreach (Transform item in list)
		{
			item.SetParent(null);
			Destroy(item.gameObject);
		}
	}

	/// <summary>
	/// owned is the comma-joined list of item ids with one entry per unit, e.g. "0,3,3,"; each id
	/// gets one row named "id_Kind" that shows how many units are owned.
	/// </summary>
	void FillTackleList(Transform list, string owned, string kind, int selectedId)
	{
		ClearList(list);
		List<int> ids = new List<int>();
		List<int> counts = new List<int>();
		foreach (string entry in owned.Split(','))
		{
			if (entry == string.Empty)
			{
				continue;
			}
			int id = Convert.ToInt32(entry);
			int index = ids.IndexOf(id);
			if (index < 0)
			{
				ids.Add(id);
				counts.Add(1);
			}
			else
			{
				counts[index]++;
			}
		}

		for (int i = 0; i < ids.Count; i++)
		{
			int id = ids[i];
			string itemName = string.Empty;
			string displayName = string.Empty;
			string icon = string.Empty;
			switch (kind)
			{
			case "Bait":
				itemName = XMLDetails.GetInstance().baits[id].name;
				displayName = XMLDetails.GetInstance().baits[id].displayName;
				icon = "Textures/Baits/" + itemName;
				break;
			case "Line":
				itemName = XMLDetails.GetInstance().reels[id].name;
				displayName = XMLDetails.GetInstance().reels[id].displayName;
				icon = "Textures/Reels/" + itemName;
				break;
			case "Rod":
				itemName = XMLDetails.GetInstance().rods[id].name;
				displayName = XMLDetails.GetInstance().rods[id].displayName;
				icon = "Textures/Rods/" + itemName;
				break;
			case "Hook":
				itemName = XMLDetails.GetInstance().hooks[id].name;
				displayName = XMLDetails.GetInstance().hooks[id].displayName;
				// Only two hook textures exist, as in the store.
				icon = "Textures/Hooks/" + (itemName == "Circle_Hook_16" ? "Circle_Hook_16" : "Size_3_J_Hook");
				break;
			}
			GameObject listItem = Instantiate(inventoryItemPrefab) as GameObject;
			listItem.name = id + "_" + kind;
			listItem.transform.FindChild("IconBG/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(icon);
			listItem.transform.FindChild("Name").GetComponent<Text>().text = displayName;
			listItem.transform.FindChild("Count").GetComponent<Text>().text = "x" + counts[i];
			listItem.transform.FindChild("Selected").GetComponent<Text>().text = id == selectedId ? "SELECTED" : "AVAILABLE";
			Button button = listItem.GetComponent<Button>();
			button.onClick.AddListener(() => { EquipItem(button.name); });
			listItem.transform.SetParent(list, false);
		}
	}

	/// <summary>
	/// The row name is "id_Kind"; the item becomes the one in use, as Help Me Fish equips it.
	/// </summary>
	void EquipItem(string buttonName)
	{
		SoundHandler._instance.PlayButtonSfx();
		string[] name = buttonName.Split('_');
		int itemIndex = Convert.ToInt32(name[0]);
		switch (name[1])
		{
		case "Bait":
			UserDetails.GetInstance().selectedBait = itemIndex;
			GameManager.GetInstance().LoadBait();
			CreateItemNFillDetails(Categories.BAIT);
			break;
		case "Hook":
			UserDetails.GetInstance().selectedHook = itemIndex;
			CreateItemNFillDetails(Categories.HOOK);
			break;
		case "Rod":
			UserDetails.GetInstance().selectedRod = itemIndex;
			GlobalVariables.GetInstance().isNeedTOChangeRod = true;
			CreateItemNFillDetails(Categories.ROD);
			break;
		case "Line":
			UserDetails.GetInstance().selectedReel = itemIndex;
			CreateItemNFillDetails(Categories.REEL);
			break;
		}
	}

	/// <summary>
	/// One row for each entry of inventoryCaughtFishes (type#count#price#weight), named by the fish
	/// type, with its sell button.
	/// </summary>
	void FillFishList(Transform list)
	{
		ClearList(list);
		foreach (string entry in UserDetails.GetInstance().inventoryCaughtFishes.Split(','))
		{
			if (entry == string.Empty)
			{
				continue;
			}
			string[] fish = entry.Split('#');
			int fishType = Convert.ToInt32(fish[0]);
			int count = Convert.ToInt32(fish[1]);
			GameObject listItem = Instantiate(inventoryItemPrefab) as GameObject;
			listItem.name = fishType + "_Fish";
			listItem.transform.FindChild("IconBG/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Fishes/" + XMLDetails.GetInstance().fishes[fishType].name);
			listItem.transform.FindChild("Name").GetComponent<Text>().text = XMLDetails.GetInstance().fishes[fishType].displayName;
			listItem.transform.FindChild("Count").GetComponent<Text>().text = "x" + count;
			listItem.transform.FindChild("Selected").GetComponent<Text>().text = SalePrice(fish) + " coins";
			Button sell = listItem.transform.FindChild("SellBtn").GetComponent<Button>();
			sell.onClick.AddListener(() => { SellFish(fishType); });
			listItem.transform.SetParent(list, false);
		}
	}

	/// <summary>
	/// The price of one fish of an entry: its share of the total price stored for the entry.
	/// </summary>
	int SalePrice(string[] fish)
	{
		return Convert.ToInt32(fish[2]) / Convert.ToInt32(fish[1]);
	}

	/// <summary>
	/// Sells one fish of the type: its price is added to the coins, the entry and the aquarium count
	/// go down by one, and the player data is saved. The last fish of an entry takes what is left of
	/// the stored total, so the sales add up to it.
	/// </summary>
	void SellFish(int fishType)
	{
		SoundHandler._instance.PlayButtonSfx();
		string remaining = string.Empty;
		foreach (string entry in UserDetails.GetInstance().inventoryCaughtFishes.Split(','))
		{
			if (entry == string.Empty)
			{
				continue;
			}
			string[] fish = entry.Split('#');
			if (Convert.ToInt32(fish[0]) != fishType)
			{
				remaining += entry + ",";
				continue;
			}
			int count = Convert.ToInt32(fish[1]);
			int price = Convert.ToInt32(fish[2]);
			float weight = Convert.ToSingle(fish[3], CultureInfo.InvariantCulture);
			int salePrice = count == 1 ? price : SalePrice(fish);
			UserDetails.GetInstance().AddCoins(salePrice);
			UserDetails.GetInstance().invFishCount--;
			if (count > 1)
			{
				remaining += fish[0] + "#" + (count - 1) + "#" + (price - salePrice) + "#" + (weight - weight / count).ToString(CultureInfo.InvariantCulture) + ",";
			}
		}
		UserDetails.GetInstance().inventoryCaughtFishes = remaining;
		UserDetails.GetInstance().SaveLocalData();
		CreateItemNFillDetails(Categories.FISHES);
	}
}
