// The host's scene builder: the root objects and scripts each scene would hold, the buttons and
// toggles that scripts collect with GetComponentsInChildren (named as their handlers expect), and the
// buttons that the scene wires to public methods. Everything else is the engine stand-in's blank
// scene, which makes the objects the code names.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
	static readonly List<GameObject> roots = new List<GameObject>();
	static TournamentManager tournaments;

	public static void Build(string scene)
	{
		roots.Clear();
		if (scene == "Location_01") Home(); else Spot();
		// As in a loaded scene, every object's fields are set before any Awake runs.
		foreach (GameObject root in roots) root.SetActive(true);
		// The scene leaves the spot's tournament popup unassigned; GameManager sets it at the spot.
		tournaments.tourInGamePopUp = null;
	}

	/// <summary>The prefabs whose buttons the code wires when it makes them.</summary>
	public static void Prefabs()
	{
		// The generic popup: ShowPopup shows one of its button sets and renames the buttons it uses.
		Transform popup = Resources.Load<GameObject>("Prefabs/DefaultPopup").transform;
		Buttons(popup, "DefaultSet/Button1", "DefaultSet/Button2", "DefaultSet/Popup_cancel",
			"InventoryFullButtons/gotoInventory", "InventoryFullButtons/upgradeAquarium", "InventoryFullButtons/closeInventoryFull");
		popup.FindChild("DefaultSet").gameObject.SetActive(false);
		popup.FindChild("InventoryFullButtons").gameObject.SetActive(false);
		// The mount row: its mount button's label says what a press does.
		GameObject mountItem = Resources.Load<GameObject>("Prefabs/UI/MountItem");
		mountItem.transform.FindChild("MountButton").gameObject.AddComponent<Button>();
		mountItem.transform.FindChild("MountButton/Label").gameObject.AddComponent<Text>().text = "MOUNT";
	}

	/// <summary>A scene root, inactive until the whole scene is built.</summary>
	static GameObject Root(string name, params Type[] scripts)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in scripts) go.AddComponent(t);
		roots.Add(go);
		return go;
	}

	/// <summary>A screen that is a root of its own, hidden until the game shows it.</summary>
	static Transform Screen(string name, params Type[] scripts)
	{
		GameObject go = Root(name, scripts);
		roots.Remove(go);
		return go.transform;
	}

	/// <summary>A child at the path, with the scripts; a screen starts hidden.</summary>
	static Transform Child(Transform parent, string path, bool active, params Type[] scripts)
	{
		Transform t = parent.FindChild(path);
		t.gameObject.SetActive(active);
		foreach (Type s in scripts) t.gameObject.AddComponent(s);
		return t;
	}

	static void Buttons(Transform parent, params string[] paths)
	{
		foreach (string path in paths) parent.FindChild(path).gameObject.AddComponent<Button>();
	}

	/// <summary>Buttons the scene wires to GameManager.OnClick, each sending its own name.</summary>
	static void GameButtons(Transform parent, params string[] paths)
	{
		foreach (string path in paths)
		{
			Button button = parent.FindChild(path).gameObject.AddComponent<Button>();
			button.onClick.AddListener(() => GameManager.GetInstance().OnClick(button.name));
		}
	}

	static void Toggles(Transform parent, string group, params string[] paths)
	{
		ToggleGroup toggleGroup = group == null ? null : parent.FindChild(group).gameObject.AddComponent<ToggleGroup>();
		foreach (string path in paths) parent.FindChild(path).gameObject.AddComponent<Toggle>().group = toggleGroup;
	}

	/// <summary>The main camera and the two orthographic ones the screens use, in depth order.</summary>
	static GameObject Cameras()
	{
		GameObject main = Root("Main Camera", typeof(Camera), typeof(Animation));
		main.tag = "MainCamera";
		for (int depth = 1; depth <= 2; depth++)
		{
			Camera camera = Root(depth == 1 ? "CharacterCamera" : "ScrollCamera", typeof(Camera)).GetComponent<Camera>();
			camera.depth = depth;
			camera.orthographic = true;
		}
		return main;
	}

	/// <summary>The objects that live through scene loads; each scene carries them, and the copies
	/// that arrive with a later scene destroy themselves.</summary>
	static Transform Managers()
	{
		Root("GameManager", typeof(GameManager));
		Root("ScreenManager", typeof(ScreenManager));
		Root("SoundHandler", typeof(SoundHandler));
		Root("SoundManager", typeof(SoundManager));
		// The quest popup prefab, with the buttons QuestManager wires when it makes the popup.
		QuestManager quests = Root("QuestManager", typeof(QuestManager)).GetComponent<QuestManager>();
		quests.questPopup = Child(quests.transform, "QuestPopup", false);
		Buttons(quests.questPopup, "Panel/SkipButton", "Panel/CloseBtn");
		tournaments = Root("TournamentManager", typeof(TournamentManager)).GetComponent<TournamentManager>();
		Root("InAppPurchase", typeof(InAppPurchase));
		Root("EventSystem", typeof(EventSystem));
		Transform canvas = Root("Canvas").transform;
		Server server = Root("Server", typeof(Server)).GetComponent<Server>();
		server.dailyRewards = Child(canvas, "DailyRewards", false);
		Button collect = server.dailyRewards.FindChild("Panel/Collect").gameObject.AddComponent<Button>();
		collect.onClick.AddListener(server.CollectReward);
		Child(canvas, "Tutorial", true, typeof(Tutorial));
		Child(canvas, "LoadingPanel", false);
		Child(canvas, "ScreenShot", false);
		return canvas;
	}

	static void Home()
	{
		Transform canvas = Managers();
		GameObject cam = Cameras();
		cam.AddComponent<SimpleMovement>();
		cam.AddComponent<TouchLogic>();
		cam.AddComponent<CameraTranslate>();
		Decorations(canvas);

		Transform homescape = Root("HomeScape").transform;
		Child(homescape, "scriptObj", true);
		foreach (string crab in new[] { "Crab_new", "Crab_new 1", "Crab_new 2", "Crab_new 3", "Crab_new 4" }) Child(homescape, crab, false);

		Transform home = Child(canvas, "HomeScapeUI", false, typeof(HomeScapeUI));
		HomeScapeUI homeUI = home.GetComponent<HomeScapeUI>();
		homeUI.homescape = homescape;
		homeUI.promoCodePanel = Child(canvas, "PromoCode", false).gameObject;
		homeUI.promoCodePanel.transform.FindChild("InputField").gameObject.AddComponent<InputField>();
		Button promo = homeUI.promoCodePanel.transform.FindChild("PromoCodeEntered").gameObject.AddComponent<Button>();
		promo.onClick.AddListener(homeUI.PromoCodeEntered);
		Button closePromo = homeUI.promoCodePanel.transform.FindChild("ClosePromoCodePanel").gameObject.AddComponent<Button>();
		closePromo.onClick.AddListener(homeUI.ClosePromoCodePanel);
		homeUI.promoCodeMessage = Child(canvas, "PromoCodeMessage", false).gameObject;
		Button closeMessage = homeUI.promoCodeMessage.transform.FindChild("ClosePromoCodeMessage").gameObject.AddComponent<Button>();
		closeMessage.onClick.AddListener(homeUI.ClosePromoCodeMessage);
		Buttons(home, "ScreenShot", "Promo_code", "Aquarium", "Friends", "GoFishing", "Misc_gifts", "Leaderboard", "Customization",
			"Utils_inventory", "Settings", "Store", "Stats", "Tournament", "char_selection", "HelpBtn", "MailBox", "Coins", "Energy",
			"Quest", "rods_btn", "lures_btn", "mount_fishes_btn", "trophies_btn", "antique_lures_btn", "zoom_btn");

		Transform map = Child(canvas, "Map", false, typeof(MapSelection));
		Buttons(map, "CloseBtn", "LocationDetailsPopup/GoFishing", "LocationDetailsPopup/PopupClose");
		foreach (string spot in Enum.GetNames(typeof(XMLDetails.LocationNames))) Buttons(map, "BG/BG/" + spot);
		map.FindChild("LocationDetailsPopup").gameObject.SetActive(false);

		Store(canvas);
		Settings(canvas);

		Transform leaderboard = Child(canvas, "LeaderboardUI", false, typeof(Leaderboard));
		Buttons(leaderboard, "CloseBtn");
		Toggles(leaderboard, "LocationsList/FrndsNGlobalTabs", "LocationsList/FrndsNGlobalTabs/GlobalTab", "LocationsList/FrndsNGlobalTabs/FriendsTab");
		Toggles(leaderboard, "Stats/SubTabs", "Stats/SubTabs/FishCount", "Stats/SubTabs/TotalWeight", "Stats/SubTabs/BiggestCatch", "Stats/SubTabs/Reputation");
		List<string> locations = new List<string> { "LocationsList/Locations/Location_-1" };
		foreach (XMLDetails.LocationNames spot in Enum.GetValues(typeof(XMLDetails.LocationNames))) locations.Add("LocationsList/Locations/Location_" + (int)spot);
		Toggles(leaderboard, "LocationsList/Locations", locations.ToArray());
		Toggles(leaderboard, null, "Leaderboard_Friends");

		Avatars(Screen("UI_AvatarSelection", typeof(AvatarSelection)));

		Badges(canvas);
		Child(canvas, "Gifts", false, typeof(GiftsUI));
		Child(canvas, "Customization", false, typeof(HomeScapeSelection));
		for (int i = 1; i <= 3; i++) Child(canvas, "HomeScapeSelection/homeScapes/Hut_" + i, true).localPosition = new Vector3(10 * i, 0, 0);
		// The selection's arrows and buttons, which HomeScapeSelection shows and hides, and its close.
		GameButtons(canvas, "HomeScapeSelection/leftArrow/hs_leftArrow", "HomeScapeSelection/rightArrow/hs_rightArrow",
			"HomeScapeSelection/buyBtn/hs_buy", "HomeScapeSelection/selectBtn/hs_select", "Customization/hs_close");
		Child(canvas, "Tournament", false, typeof(Tournament));
		Child(canvas, "Login", false);
		GameButtons(Child(canvas, "Credits", false, typeof(Credits)), "Credits_close");
		Child(canvas, "FriendsScreen", false, typeof(GameFriends));
		Transform mount = Child(canvas, "MountScreen", false, typeof(MountInventoryUI));
		mount.GetComponent<MountInventoryUI>().mountItemPrefab = Resources.Load<GameObject>("Prefabs/UI/MountItem");
		Toggles(mount, "MarketItems/SubTabs", "MarketItems/SubTabs/Bait", "MarketItems/SubTabs/Rod", "MarketItems/SubTabs/Fish", "MarketItems/SubTabs/Mounted");
		Child(canvas, "MailBox", false, typeof(MailBox));

		Transform aquarium = Root("Aquarium").transform;
		GameButtons(Child(aquarium, "Aquarium", false), "Region_close");
		Screen("UI_HelpMeFish", typeof(HelpMeFish));
	}

	static void Store(Transform canvas)
	{
		Transform store = Child(canvas, "Store", false, typeof(StoreUI));
		Child(store, "InventoryItemsScrollRect", false, typeof(InventoryUI), typeof(ScrollRect));
		Child(store, "StoreItemsScrollRect", false, typeof(ScrollRect));
		Child(store, "BuyCoinsPanel", false, typeof(BuyCoins));
		Toggles(store, "ShopNInventoryTabs/TabsLayout", "ShopNInventoryTabs/TabsLayout/ShopTab", "ShopNInventoryTabs/TabsLayout/InventoryTab", "ShopNInventoryTabs/TabsLayout/BuyCoinsTab");
		Toggles(store, "MarketItems/SubTabs", "MarketItems/SubTabs/Bait", "MarketItems/SubTabs/Fishes", "MarketItems/SubTabs/Food", "MarketItems/SubTabs/Hook", "MarketItems/SubTabs/Reel", "MarketItems/SubTabs/Rod");
		Buttons(store, "CloseBtn", "BuyCoins");
		// The shop rows, renamed by StoreUI to "<index>_<Kind>".
		for (int i = 0; i < 16; i++) Buttons(store, "StoreItemsScrollRect/BaitList/" + i, "StoreItemsScrollRect/ReelList/" + i, "StoreItemsScrollRect/RodList/" + i, "StoreItemsScrollRect/HookList/" + i);
		for (int i = 0; i < 3; i++) Buttons(store, "StoreItemsScrollRect/FoodList/" + i);
		// Each list shows when its tab is chosen.
		foreach (Transform list in store.FindChild("StoreItemsScrollRect")) list.gameObject.SetActive(false);
		for (int i = 0; i < 5; i++) Buttons(store, "BuyCoinsPanel/BuyCoins" + i);
	}

	/// <summary>The badges screen: a row for each species, its medals hidden until earned.</summary>
	static void Badges(Transform canvas)
	{
		Transform stats = Child(canvas, "Stats", false, typeof(BadgeUI));
		Buttons(stats, "CloseBtn");
		for (int i = 0; i < Enum.GetNames(typeof(XMLDetails.FishType)).Length; i++)
			foreach (string medal in new[] { "BronzeBadge", "SilverBadge", "GoldBadge" }) Child(stats, "StatsList/List/" + i + "/FishBG/" + medal, false);
	}

	/// <summary>The character and hut screen: the characters by name, and a picture for each hut and aquarium tier.</summary>
	static void Avatars(Transform screen)
	{
		AvatarSelection avatars = screen.GetComponent<AvatarSelection>();
		avatars.hutImages = new List<Sprite>();
		avatars.aquariumImages = new List<Sprite>();
		for (int i = 1; i <= 3; i++)
		{
			avatars.hutImages.Add(Resources.Load<Sprite>("Textures/HomeScape/Hut_" + i));
			avatars.aquariumImages.Add(Resources.Load<Sprite>("Textures/HomeScape/Shack_" + i));
		}
		foreach (string name in new[] { "Boy_char", "Man_char" }) Child(screen, "CharacterSelection/MaleCharacters/" + name, false);
		foreach (string name in new[] { "Girl_char", "Woman_char" }) Child(screen, "CharacterSelection/FemaleCharacters/" + name, false);
		Buttons(screen, "CloseBtn", "CharacterSelection/NextButton", "CharacterSelection/PreviousButton", "CharacterSelection/SelectCharButton",
			"CharacterSelection/MaleButton", "CharacterSelection/FemaleButton", "HutSelection/BuyButton", "HutSelection/SelectHutButton",
			"HutNAquarium/UpgradeButton", "HutNAquarium/UpgradePanel/BuyButton", "HutNAquarium/UpgradePanel/UpgradePanelClose");
		screen.FindChild("HutNAquarium/UpgradePanel").gameObject.SetActive(false);
		Toggles(screen, "CharNHutTabs/TabsLayout", "CharNHutTabs/TabsLayout/CharacterTab", "CharNHutTabs/TabsLayout/HutTab", "CharNHutTabs/TabsLayout/ShackTab");
	}

	/// <summary>What moves and sounds in the background, the log viewer and the push registration.</summary>
	static void Decorations(Transform canvas)
	{
		BirdAnimation bird = Root("Pelican", typeof(SimpleMovement), typeof(BirdAnimation)).GetComponent<BirdAnimation>();
		Child(bird.transform, "Pelican_geo", true, typeof(Animation));
		bird.leftSidePoints = new List<Transform> { Child(Root("SkyLeft").transform, "Point", true) };
		bird.rightSidePoints = new List<Transform> { Child(Root("SkyRight").transform, "Point", true) };
		bird.rightSidePoints[0].position = new Vector3(60, 20, 50);
		bird.leftSidePoints[0].position = new Vector3(-60, 20, 50);
		bird.scaleValues = new List<Vector3> { Vector3.one };
		Root("Water", typeof(MeshRenderer), typeof(Waves));
		Root("Clouds", typeof(MeshRenderer), typeof(ScrollTexture));
		Root("Plants", typeof(Animation), typeof(PlantAnimationCtrl));
		Root("Windmill", typeof(Rotate));
		Child(canvas, "LoadingPanel/Spinner", true, typeof(Rotate2D));
		Root("Reporter", typeof(Reporter), typeof(ReporterGUI));
		Root("PushNotification", typeof(MeldeLia.PrivadorPushNotification));
	}

	static void Settings(Transform canvas)
	{
		Transform settings = Child(canvas, "Settings", false, typeof(Settings));
		Buttons(settings, "CloseBtn", "Credits", "Panel/ButtonLayout/CastingBtn", "Panel/ButtonLayout/MusicBtn", "Panel/ButtonLayout/AutoReelBtn", "Panel/ButtonLayout/SFXBtn");
	}

	static void Spot()
	{
		Transform canvas = Managers();
		GameObject cam = Cameras();
		// The spot's view faces the water at a yaw of 180, the middle of CameraController's turn.
		cam.transform.eulerAngles = new Vector3(0, 180, 0);
		Transform rod = Child(cam.transform, "FishingRod", false);
		Child(rod, "Fp@Casting_max_01", true, typeof(Animation), typeof(RodMovement));
		Child(cam.transform, "fishCatchPt", true);
		Child(cam.transform, "FishProScreenShotLogo", false);
		cam.AddComponent<CameraController>();
		cam.AddComponent<Reeling>();
		Root("FishManager", typeof(FishManager));
		// The water's background plane: fish that swim past its bounds are removed.
		Root("Plane", typeof(MeshRenderer)).transform.localScale = new Vector3(200, 1, 200);
		Root("SpawnPoints");
		Root("Terrain", typeof(Terrain));
		Root("Directional light", typeof(Light));
		Child(Root("AmbientSounds", typeof(AmbientSounds)).transform, "Sounds", true, typeof(AudioSource));
		Decorations(canvas);

		Transform inGame = Child(canvas, "InGame", false, typeof(InGameUI));
		Buttons(inGame, "playerStandings", "InGame_homescape", "Tackle", "Tackle_bait", "Tackle_rod", "Utils_inventory", "Utils_settings",
			"FishStats", "Store", "Help", "Coins", "Pause", "Energy", "Quest", "FishInventory");
		Child(canvas, "ResultScreen", false, typeof(ResultScreen));
		// The catch meter's tension bar: the pointer moves between its ends.
		Transform meter = Child(canvas, "FishCatchMeter", false);
		((RectTransform)meter.FindChild("FishFightBarPanel/FishFightBar")).sizeDelta = new Vector2(400, 30);
		((RectTransform)meter.FindChild("FishFightBarPanel/FishFightBarPointer")).sizeDelta = new Vector2(20, 30);
		Child(canvas, "BadgeUnlock", false);
		Child(canvas, "Pause", false);
		Child(canvas, "InGameMessage", false, typeof(Text), typeof(Animation));
		Child(canvas, "TournamentDetails", false);
		Avatars(Child(canvas, "Customization", false, typeof(AvatarSelection)));
		Badges(canvas);
		Child(canvas, "HelpMeFishScreen", false, typeof(HelpMeFish));
		GameButtons(Screen("UI_Credits", typeof(Credits)), "Credits_close");
		Child(Root("UI_LevelUp").transform, "UI_LevelUp", false, typeof(LevelUp));
		Store(canvas);
		Settings(canvas);
	}
}
