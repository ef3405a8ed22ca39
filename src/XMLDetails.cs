/*
 * A single lazily created instance holds the raw catalog strings and, after Init, typed lists
 * built from them. Init walks the catalogs in a fixed order. For each one it parses the string
 * with Nodes, creates one object per selected element and fills its fields through Text, Int,
 * Float and IntList. Any missing attribute or malformed number throws out of Init. The catalogs
 * already handled then have rebuilt lists, while later ones keep their previous contents, or stay
 * null on a first run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// The game's catalogs as the server sends them: Server fills the ...DataFromServer strings one after
/// another, then Init parses them into the lists the game indexes by item id.
/// </summary>
public class XMLDetails
{
	/// <summary>
	/// Members count up from zero in declaration order, so inserting or reordering one shifts the
	/// value of every member after it.
	/// </summary>
	public enum FishType
	{
		Bluegill = 0, Largemouth_Bass, Rainbow_Trout, Channel_Catfish, Northern_Pike, Walleye, Striped_Bass,
		Summer_Flounder, Red_Snapper, King_Mackerel, Barracuda, Mahi_Mahi, Grouper, Yellowfin_Tuna
	}

	public enum BaitTypes
	{
		Worm = 0, Cricket, Minnow, Shrimp, Squid, Crab, Spinner, Spoon, Jig, Crankbait, Popper, Soft_Plastic, Frog_Lure
	}

	public enum LocationNames
	{
		Red_Hat_Creek = 0, Kingfish_Reef, Sailing_Away, Salty_Wreck, Dorado_Grass, Tico_Reef, Hoos_Corner, Mermaid_Rocks,
		Mimi_River, Orchard_Cove, Maya_Shores, Mid_Rocks, Native_Reef, Riverside_Reef, Newbie_Shallows, Sunken_Rocks
	}

	/// <summary>
	/// Init fills everything except noOfFishes, which keeps its default of zero.
	/// </summary>
	public class RodsDetails
	{
		public string name, displayName, textForMarket;
		public int coins, maxNoOfFishes, noOfFishes;
		public float maxWeightOfFish;
	}

	/// <summary>
	/// Built from the line catalog (LineDetails/Line elements), not a separate reel catalog;
	/// noOfFishes starts at zero.
	/// </summary>
	public class ReelDetails
	{
		public string name, displayName, textForMarket;
		public int coins, maxNoOfFishes, noOfFishes;
		public float maxFishWeight;
	}

	/// <summary>
	/// usageCount is not read from the XML and starts at zero.
	/// </summary>
	public class HookDetails
	{
		public string name, displayName, textForMarket;
		public int coins, usageLimit, usageCount;
	}

	public class BaitDetails
	{
		public string name, displayName, textForMarket;
		public int coins, usageLimit, usageCount;
		public bool isHookRequired;
	}

	public class FoodDetails
	{
		public string name, displayName, textForMarket;
		public int coins, energy;
	}

	/// <summary>
	/// The req lists hold item ids parsed from comma-separated attributes; catchCount,
	/// maxWeightCaught and totalWeightCaught are not filled by Init and start at zero.
	/// </summary>
	public class FishDetails
	{
		public string name, displayName;
		public List<int> reqBaits, reqHooks, reqReels;
		public List<float> baitsAttractionRate;
		public float averageWeight, trophyWeight, minScale, maxScale, salePrice;
		public int hardnessToCatch, maxLineId, unlockLevel, xpAwardAvg;
		public bool isHangingReq;
		public int bronzeBadgeCount, silverBadgeCount, goldBadgeCount;
		public int bronzeBadgeReward, silverBadgeReward, goldBadgeReward;
		public int catchCount;
		public float maxWeightCaught, totalWeightCaught;
	}

	public class LocationDetails
	{
		/// <summary>
		/// availableSpecies keeps the raw attribute text rather than a parsed id list.
		/// </summary>
		public string name, displayName, type, availableSpecies;
		public int levelRequired;
	}

	public class LevelUpDetails
	{
		public string title;
		public int totalXpReq, energyCapacity, coinsAwarded, reputationAwarded;
	}

	/// <summary>
	/// The strings that Init reads must hold their XML before it runs.
	/// </summary>
	public string rodDataFromServer, lineDataFromServer, hookDataFromServer, foodDataFromServer, baitDataFromServer;
	public string fishDataFromServer, locationDataFromServer, levelUpDataFromServer, IAPDataFromServer, propertyDataFromServer;

	public List<RodsDetails> rods;
	public List<ReelDetails> reels;
	public List<HookDetails> hooks;
	public List<BaitDetails> baits;
	public List<FoodDetails> food;
	public List<FishDetails> fishes;
	public List<LocationDetails> locations;
	public List<LevelUpDetails> levelUpDetails;

	private static XMLDetails instance = null;

	/// <summary>
	/// Creates the instance on the first call only; the lists stay null until Init runs.
	/// </summary>
	public static XMLDetails GetInstance()
	{
		if (instance == null)
		{
			instance = new XMLDetails();
		}
		return instance;
	}

	/// <summary>
	/// Parses every catalog; the lists keep the order of the XML, which is the item id.
	/// </summary>
	public void Init()
	{
		// Each list is replaced rather than appended to, so a second Init rebuilds it from the
		// current strings instead of duplicating items.
		rods = new List<RodsDetails>();
		foreach (XmlNode node in Nodes(rodDataFromServer, "RodDetails/Rod"))
		{
			RodsDetails rod = new RodsDetails();
			rod.name = Text(node, "Name");
			rod.displayName = Text(node, "DisplayName");
			rod.textForMarket = Text(node, "MarketText");
			rod.coins = Int(node, "Coins");
			rod.maxNoOfFishes = Int(node, "MaxNoOfFishes");
			rod.maxWeightOfFish = Float(node, "MaxWeightOfFish");
			rods.Add(rod);
		}

		reels = new List<ReelDetails>();
		foreach (XmlNode node in Nodes(lineDataFromServer, "LineDetails/Line"))
		{
			ReelDetails reel = new ReelDetails();
			reel.name = Text(node, "Name");
			reel.displayName = Text(node, "DisplayName");
			reel.textForMarket = Text(node, "MarketText");
			reel.coins = Int(node, "Coins");
			reel.maxNoOfFishes = Int(node, "MaxNoOfFishes");
			reel.maxFishWeight = Float(node, "MaxFishWeight");
			reels.Add(reel);
		}

		hooks = new List<HookDetails>();
		foreach (XmlNode node in Nodes(hookDataFromServer, "HookDetails/Hook"))
		{
			HookDetails hook = new HookDetails();
			hook.name = Text(node, "Name");
			hook.displayName = Text(node, "DisplayName");
			hook.textForMarket = Text(node, "MarketText");
			hook.coins = Int(node, "Coins");
			hook.usageLimit = Int(node, "UsageLimit");
			hooks.Add(hook);
		}

		baits = new List<BaitDetails>();
		foreach (XmlNode node in Nodes(baitDataFromServer, "BaitDetails/Bait"))
		{
			BaitDetails bait = new BaitDetails();
			bait.name = Text(node, "Name");
			bait.displayName = Text(node, "DisplayName");
			bait.textForMarket = Text(node, "MarketText");
			bait.coins = Int(node, "Coins");
			bait.usageLimit = Int(node, "UsageLimit");
			// Convert.ToBoolean accepts True or False in any letter case and throws
			// FormatException on anything else, including an empty value.
			bait.isHookRequired = Convert.ToBoolean(Text(node, "IsHookRequired"));
			baits.Add(bait);
		}

		food = new List<FoodDetails>();
		foreach (XmlNode node in Nodes(foodDataFromServer, "FoodDetails/Food"))
		{
			FoodDetails item = new FoodDetails();
			item.name = Text(node, "Name");
			item.displayName = Text(node, "DisplayName");
			item.textForMarket = Text(node, "MarketText");
			item.coins = Int(node, "Coins");
			item.energy = Int(node, "Energy");
			food.Add(item);
		}

		fishes = new List<FishDetails>();
		foreach (XmlNode node in Nodes(fishDataFromServer, "FishDetails/Fish"))
		{
			FishDetails fish = new FishDetails();
			fish.name = Text(node, "Name");
			fish.displayName = Text(node, "DisplayName");
			fish.reqBaits = IntList(Text(node, "ReqBaits"));
			fish.reqHooks = IntList(Text(node, "ReqHooks"));
			fish.reqReels = IntList(Text(node, "ReqLines"));
			fish.baitsAttractionRate = new List<float>();
			// Unlike IntList, empty entries are not skipped: "0.5,0.2," gives 0.5 and 0.2, but an
			// empty attribute splits into one empty string and Convert.ToSingle throws.
			foreach (string rate in Text(node, "BaitsAttractionRate").TrimEnd(',').Split(','))
			{
				fish.baitsAttractionRate.Add(Convert.ToSingle(rate, CultureInfo.InvariantCulture));
			}
			fish.averageWeight = Float(node, "AverageWeight");
			fish.trophyWeight = Float(node, "TrophyWeight");
			fish.minScale = Float(node, "MinScale");
			fish.maxScale = Float(node, "MaxScale");
			fish.hardnessToCatch = Int(node, "HardnessToCatch");
			fish.salePrice = Float(node, "SalePrice");
			fish.maxLineId = Int(node, "MaxLineId");
			fish.unlockLevel = Int(node, "UnlockLevel");
			fish.xpAwardAvg = Int(node, "XpAwardAvg");
			fish.isHangingReq = Convert.ToBoolean(Text(node, "IsHangingReq"));
			fish.bronzeBadgeCount = Int(node, "BronzeBadgeCount");
			fish.silverBadgeCount = Int(node, "SilverBadgeCount");
			fish.goldBadgeCount = Int(node, "GoldBadgeCount");
			fish.bronzeBadgeReward = Int(node, "BronzeBadgeReward");
			fish.silverBadgeReward = Int(node, "SilverBadgeReward");
			fish.goldBadgeReward = Int(node, "GoldBadgeReward");
			fishes.Add(fish);
		}

		locations = new List<LocationDetails>();
		foreach (XmlNode node in Nodes(locationDataFromServer, "LocationDetails/Location"))
		{
			LocationDetails location = new LocationDetails();
			location.name = Text(node, "Name");
			location.displayName = Text(node, "DisplayName");
			location.type = Text(node, "WaterType");
			location.levelRequired = Int(node, "LevelRequired");
			location.availableSpecies = Text(node, "SpeciesAvailable");
			locations.Add(location);
		}

		levelUpDetails = new List<LevelUpDetails>();
		foreach (XmlNode node in Nodes(levelUpDataFromServer, "LevelDetails/Level"))
		{
			LevelUpDetails level = new LevelUpDetails();
			level.title = Text(node, "Title");
			level.totalXpReq = Int(node, "TotalXp");
			level.energyCapacity = Int(node, "EnergyCapacity");
			level.coinsAwarded = Int(node, "Coins");
			level.reputationAwarded = Int(node, "Reputation");
			levelUpDetails.Add(level);
		}
	}

	/// <summary>
	/// Parses a whole catalog and selects matching elements relative to the document, so
	/// "RodDetails/Rod" finds Rod children of a RodDetails root; a root with another name gives an
	/// empty list rather than an error.
	/// </summary>
	private XmlNodeList Nodes(string xml, string path)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);
		return doc.SelectNodes(path);
	}

	private string Text(XmlNode node, string attribute)
	{
		// A missing attribute makes GetNamedItem return null, so reading Value throws
		// NullReferenceException.
		return node.Attributes.GetNamedItem(attribute).Value;
	}

	private int Int(XmlNode node, string attribute)
	{
		// int.Parse throws FormatException on an empty value or on a decimal such as "2.5".
		return int.Parse(Text(node, attribute));
	}

	private float Float(XmlNode node, string attribute)
	{
		// The invariant culture reads "2.5" as two and a half even on devices whose locale writes
		// a decimal comma.
		return Convert.ToSingle(Text(node, attribute), CultureInfo.InvariantCulture);
	}

	private List<int> IntList(string value)
	{
		List<int> list = new List<int>();
		// The trailing comma is trimmed and empty entries are skipped: "3,7," gives [3, 7], and an
		// empty attribute gives an empty list.
		foreach (string item in value.TrimEnd(',').Split(','))
		{
			if (item != string.Empty)
			{
				list.Add(int.Parse(item));
			}
		}
		return list;
	}
}
