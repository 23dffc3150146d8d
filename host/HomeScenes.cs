using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene setups of the Home scene, the talk scenes (Event_NN, Ending) and the debug scenes
/// (PlayerPrefsCheat, SocialMock): the objects their code looks up, inspector values and button wiring.
/// </summary>
public static class HomeScenes
{
	// The talk scenes EventController names; scene Event_NN runs script EventNN
	static readonly string[] talks = { "00", "01", "02", "03", "04", "05", "06", "07", "08", "09", "11", "12", "13", "14", "15", "17", "18", "20", "21", "22", "23" };

	// The loading pictures (keys of Node's caption table)
	static readonly string[] loadingImages = { "Loading_Action_00", "Loading_Action_01", "Loading_Action_02", "Loading_Action_03", "Loading_Action_04", "Loading_Action_05", "Loading_Story_00", "Loading_Story_01", "Loading_Story_02", "Loading_Story_03", "tips10" };

	// The menu buttons and the HomeCanvasManager handler each calls (ShopButton: none in the code)
	static readonly string[,] menu = {
		{ "VRMissionButton", "VRMissionButtonClicked" }, { "InfoMissionButton", "InfoMissionButtonClicked" },
		{ "ChallengeButton", "ChallengeButtonClicked" }, { "ReturnButton", "ReturnMissionButtonClicked" },
		{ "ConfigButton", "ConfigButtonClicked" }, { "SocialButton", "SocialButtonClicked" },
		{ "SmartPhoneButton", "SmartPhoneButtonClicked" }, { "AdmobButton", "AdmobButtonClicked" },
		{ "PuzzqueButton", "PuzzqueButtonClicked" }, { "ShopButton", null } };

	static GameObject canvas, room;
	static HomeCanvasManager hcm;

	public static void Register()
	{
		Engine.RegisterScene("Home", Home);
		foreach (string id in talks) {
			string n = id;
			Engine.RegisterScene("Event_" + n, () => Talk(n));
		}
		Engine.RegisterScene("Ending", Ending);
		Engine.RegisterScene("PlayerPrefsCheat", Cheat);
		Engine.RegisterScene("SocialMock", SocialMock);
	}

	/// <summary>Sprite assets named prefix0..prefix(n-1).</summary>
	static Sprite[] Sprites(string prefix, int n)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++) s[i] = Resources.Load<Sprite>(prefix + i);
		return s;
	}

	static Image Img(string name, GameObject parent)
	{
		return Kit.UI(name, parent).AddComponent<Image>();
	}

	/// <summary>The room of the Home and talk scenes: managers, treasures, cats, informer, balloon, menu buttons.</summary>
	static void Room(bool home)
	{
		Kit.Obj("SoundManager", null, "SoundManager").AddComponent<SoundManager>();
		Graphs("LoadingContrastGraphs", "Stage_Informer_1", "Loading_Story_00", "Stage_Informer_2", "Loading_Story_01", "Stage_Informer_3", "Loading_Story_02", "Stage_Informer_4", "Loading_Story_03");
		Graphs("LoadingRandomContrastGraphs", "0", "Loading_Action_00", "1", "Loading_Action_01", "2", "Loading_Action_02", "3", "Loading_Action_03", "4", "Loading_Action_04", "5", "Loading_Action_05", "6", "tips10");
		Kit.Obj("HomeSceneData").AddComponent<HomeSceneData>().scenarioObjects = new List<GameObject>();
		Kit.Obj("EventController").AddComponent<EventController>();

		room = Kit.Obj("BackPanel");
		// The treasures' images, named as the stage manager names them (a template's manager: it never runs)
		EndlessGameManager names = Engine.CreatePrefab("TreasureImages").AddComponent<EndlessGameManager>();
		ImageLoader.ImgHash[] images = new ImageLoader.ImgHash[(int)HomeSceneData.TREASURE.CHAIR + 1];
		for (int i = 0; i <= (int)HomeSceneData.TREASURE.CHAIR; i++) {
			GameObject t = Kit.Obj(Wire.Define.treasureDic[i], room);
			t.AddComponent<SpriteRenderer>();
			images[i] = new ImageLoader.ImgHash { objectName = t.name, imagepath = names.GetTreasureImagePath(i).Substring("Textures/Home/treasure/".Length) };
			if (i == 1 || i == 2) {
				GameObject c = Kit.Obj(i == 1 ? "BlackCat" : "WhiteCat", t);
				c.AddComponent<Animator>();
				c.AddComponent<HomeCat>();
			}
		}
		// ImageLoader gives each treasure its image
		Kit.Set(Kit.Obj("ImageLoader", room).AddComponent<ImageLoader>(), "imghashAll", images);
		GameObject cat = Kit.Obj("PlayerCatHome", Kit.Obj("PlayerPosition", room));
		cat.AddComponent<SkeletonAnimation>();
		cat.AddComponent<PlayerCatHome>();

		// A screen-space canvas sits at the screen's centre
		canvas = Kit.UI("StageSelectCanvas");
		canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(640, 1136);
		canvas.AddComponent<GraphicRaycaster>();
		hcm = (home ? Kit.UI("ScrollView", canvas) : canvas).AddComponent<HomeCanvasManager>();
		for (int i = 0; i < menu.GetLength(0); i++) {
			Kit.Btn(menu[i, 0], canvas, home && menu[i, 1] != null ? hcm : null, menu[i, 1]);
		}
		Kit.Label("CurrencyText", Kit.UI("Currency", canvas));

		GameObject bp = Kit.UI("BalloonPosition", canvas);
		Kit.Set(Img("Balloon", bp).gameObject.AddComponent<Balloon>(), "balloonType", Sprites("balloon", 2));
		Kit.Label("InfomerDescription", bp);
		foreach (string n in new[] { "Infomer", "InfomerTutorial" }) {
			Kit.Set(Img(n, canvas).gameObject.AddComponent<Infomer>(), "infomerSign", Sprites("infomer", 6));
		}
		GameObject tutorial = Kit.UI("BalloonPositionTutorial", canvas);
		tutorial.AddComponent<BalloonTutorial>();
		Kit.Label("InfomerDescriptionTutorial", tutorial);
		Img("TouchBackGround", canvas).gameObject.AddComponent<TouchBackGround>();
		Img("Curtain", canvas);
		Img("FadeImage", canvas);
	}

	/// <summary>A string table (SerializableKVString) filled with key, value pairs.</summary>
	public static void Graphs(string name, params string[] pairs)
	{
		SerializableKVString kv = Kit.Obj(name).AddComponent<SerializableKVString>();
		for (int i = 0; i < pairs.Length; i += 2) {
			kv.fieldOfList.list.Add(new SerializableKVString.KVString { key = pairs[i], value = pairs[i + 1] });
		}
	}

	static void Home()
	{
		Kit.Obj("ApplicationManager").AddComponent<ApplicationManager>();
		Room(true);
		Kit.Set(hcm, "infoBackDoor", Resources.Load<Sprite>("infoBackDoor"));
		Kit.Set(hcm, "challengeBackDoor", Resources.Load<Sprite>("challengeBackDoor"));
		Kit.Set(hcm, "loadingBackGroundImagesName", loadingImages);
		Img("FadeCurtain", canvas).gameObject.AddComponent<Curtain>();

		// The mission lists: ScrollView holds the three contents, HomeCanvasManager sits on it
		GameObject sv = hcm.gameObject;
		sv.AddComponent<ScrollRect>();
		sv.AddComponent<ScrollView>();
		string[] lists = { "ContentVR", "ContentInfo", "ContentChallenge" };
		for (int i = 0; i < 3; i++) {
			HomeSceneData.STAGE_MISSION_CATEGORY c = (HomeSceneData.STAGE_MISSION_CATEGORY)(i + 1);
			ScrollControllerHome sc = Kit.UI(lists[i], sv).AddComponent<ScrollControllerHome>();
			sc.selectedMode = c;
			GameObject dummy = Engine.CreatePrefab("Space");
			dummy.AddComponent<LayoutElement>().minHeight = 300;
			Kit.Set(sc, "dummyPrefab", dummy.AddComponent<RectTransform>());
			Kit.Set(sc, "prefab", NodePrefab(c, false));
			if (c == HomeSceneData.STAGE_MISSION_CATEGORY.INFO_MISSION) Kit.Set(sc, "prefabPuzzque", NodePrefab(c, true));
			// A category button also slides the menu to the stage select, as its second listener
			Kit.Wire(GameObject.Find(menu[i, 0]), hcm, "selectedMissionButtonTrans", c);
		}
		Img("BackDoor", sv);
		foreach (string n in new[] { "ArrowUp", "ArrowDown" }) Kit.Btn(n, canvas, null, null).gameObject.AddComponent<Animator>();
		Kit.UI("VR_Select_Effect_All", canvas);
		Kit.UI("ShopDialog", canvas);
		GameObject dialog = Kit.UI("ConfirmDialog", canvas);
		Kit.Label("ConfirmDescription", dialog);
		Kit.Btn("BuyButton", dialog, hcm, "buyMission");
		Kit.Btn("CancelButton", dialog, hcm, "ConfirmDialogGetout");

		GameObject social = GameObject.Find("SocialButton");
		social.AddComponent<SocialIcon>().androidIcon = Resources.Load<Sprite>("androidIcon");
		GameObject login = Panel("SocialLoginPanel", social, "LoginButton", "Login", "LoginCloseButton", "CloseWindow");
		Kit.Label("TitleText", login.transform.Find("Panel").gameObject);
		Panel("SocialButtonPanel", social, "LogOut", "LogOutButton", "AchievementButton", "AchievementButton", "RankingButton", "RankingButton", "SocialCloseButton", "CloseWindow");

		// The TV: an ad on one visit in two, else the tweet button
		GameObject tv = Kit.UI("AdvertisingTV", canvas);
		AdvertisingTV ad = tv.AddComponent<AdvertisingTV>();
		ad.kakurituBunsi = 1;
		ad.kakurituBunbo = 2;
		ad.rewardDiamondBaseValue = 10;
		Kit.Set(ad, "playButton", Kit.Btn("TVPlayButton", tv, ad, "PlayAd"));
		// WebTwitter stays active to get the focus back after the tweet: it sits on the TV, not on its button
		WebTwitter wt = tv.AddComponent<WebTwitter>();
		wt.playButton = Kit.Btn("TweetButton", tv, wt, "OnClickButton").gameObject;
		Kit.Set(ad, "webTwitterButton", wt.playButton);
		GameObject reward = Kit.UI("TVReward", tv);
		Kit.Set(ad, "rewardAnimator", reward.AddComponent<Animator>());
		Kit.Set(ad, "rewardAmountText", Kit.Label("RewardAmountText", reward));
		reward.SetActive(false);
		Kit.Obj("UnityAdsManager").AddComponent<UnityAdsManager>();
		Kit.Obj("AdMobManager").AddComponent<AdMobManager>();

		// The loading screen
		Kit.Obj("Loading").AddComponent<Loading>();
		Img("Panel", canvas);
		GameObject fo = Kit.UI("FadeManager", canvas);
		FadeManager fm = fo.AddComponent<FadeManager>();
		fm.transition1 = Img("Easy Masking Transition 1", fo).gameObject.AddComponent<EMTransitionCustom>();
		fm.transition2 = Img("Easy Masking Transition 2", fo).gameObject.AddComponent<EMTransitionCustom>();
		// One transition reports its end: FadeManager alternates on each report
		fm.transition1.onTransitionComplete.AddPersistentListener(fm, "OnTransitionComplete");
		fm.transition1.onTransitionStart.AddPersistentListener(fm, "OnTransitionStart");
		GameObject nl = Kit.UI("NowLoading", fo);
		nl.AddComponent<Animator>();
		Img("TapToStartImage", nl);
		Img("NowLoadingImage", nl);
		fm.NowLoading = nl;
		fm.scenarioObj = Kit.Label("ScenarioText", fo).gameObject;
		fm.scenarioRightObj = Kit.Label("ScenarioRightText", fo).gameObject;
		fm.scenarioLeftObj = Kit.Label("ScenarioLeftText", fo).gameObject;
		fm.scenarioUpRightObj = Kit.Label("ScenarioUpRightText", fo).gameObject;
	}

	/// <summary>A mission node template: the node's button and its lock label buy or start the stage.</summary>
	static RectTransform NodePrefab(HomeSceneData.STAGE_MISSION_CATEGORY c, bool puzzque)
	{
		GameObject p = Engine.CreatePrefab(puzzque ? "NodePuzzque" : "Node");
		RectTransform rt = p.AddComponent<RectTransform>();
		p.AddComponent<Image>();
		p.AddComponent<Animator>();
		p.AddComponent<LayoutElement>().minHeight = 300;
		Node n = puzzque ? p.AddComponent<NodePuzzque>() : p.AddComponent<Node>();
		n.category = c;
		Kit.Wire(p, n, "callConfirmDialog");
		Kit.Label("DebugText", p);
		Kit.Label("LabelCost", p);
		foreach (string s in new[] { "DisableImage", "Pin", "New", "RankBase", "RankA", "RankB", "RankC", "RankS", "Pukka", "PukkaText", "PuzzqueTitle" }) {
			if (puzzque || !s.StartsWith("Pu")) Img(s, p);
		}
		Kit.Btn("Label", p, n, "callConfirmDialog");
		if (c == HomeSceneData.STAGE_MISSION_CATEGORY.CHALLENGE_MISSION) Kit.Label("ChallengeCost", p);
		if (puzzque) Kit.Btn("PuzzqueIcon", p, p.AddComponent<LinkToStore>(), "moveStore");
		return rt;
	}

	/// <summary>A social window (SocialPanel) under "Panel", with its buttons and their handlers.</summary>
	static GameObject Panel(string name, GameObject socialButton, params string[] buttons)
	{
		GameObject go = Kit.UI(name, canvas);
		SocialPanel sp = go.AddComponent<SocialPanel>();
		sp.socialButton = socialButton;
		GameObject panel = Kit.UI("Panel", go);
		for (int i = 0; i < buttons.Length; i += 2) Kit.Btn(buttons[i], panel, sp, buttons[i + 1]);
		return go;
	}

	/// <summary>A talk scene: the room, the event's script, CanvasTalk and the treasure it gives.</summary>
	static void Talk(string id)
	{
		Room(false);
		MonoBehaviour script = (MonoBehaviour)Kit.Obj("Event" + id).AddComponent(typeof(Event00).Assembly.GetType("Event" + id));
		Kit.UI("CanvasTalk", canvas).AddComponent<CanvasTalk>();
		// Talk scenes give the fish figure, the treasure the stock holds from the first one on
		Kit.Obj("GetTreasureParameter").AddComponent<GetTreasureParameter>().param = HomeSceneData.TREASURE.FISH_FIGURE;
		Kit.Obj("Treasure", room).AddComponent<Animator>();
		if (id == "00" || id == "18") {
			// The phone call: the info button starts the talk
			Kit.Wire(GameObject.Find("InfoMissionButton"), script, "ButtonDown");
			Kit.Obj("arrow_eff_m4", room);
			// The ring tone the event copies: it plays on awake and removes itself when it ends
			GameObject ring = Engine.CreatePrefab("wc2_se_cellphone");
			ring.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("wc2_se_cellphone");
			ring.AddComponent<soundkiller>();
			Resources.Register("wc2_se_cellphone", ring);
			Img("Blackpanel", canvas).gameObject.AddComponent<Animator>();
		}
		if (id == "05" || id == "15") Kit.Obj("electric_position", room);
	}

	static void Ending()
	{
		Kit.Obj("EventController").AddComponent<EventController>();
		Kit.Label("StaffRollText", Kit.UI("Canvas")).gameObject.AddComponent<global::Ending>();
	}

	/// <summary>The debug scene: diamonds and growth points typed in, the level-up pop-up.</summary>
	static void Cheat()
	{
		Kit.Obj("SoundManager", null, "SoundManager").AddComponent<SoundManager>();
		canvas = Kit.UI("Canvas");
		CheatController cc = Kit.UI("CheatController", canvas).AddComponent<CheatController>();
		cc.langObj = Kit.Label("LangText", canvas).gameObject;
		cc.currencyObj = Kit.Label("CurrencyLabel", canvas).gameObject;
		cc.playerLevelObj = Kit.Label("PlayerLevelText", canvas).gameObject;
		cc.currentGrowthPointObj = Kit.Label("GrowthPointText", canvas).gameObject;

		GameObject pop = Kit.UI("LvUpPopUp", canvas);
		LvUpPopUp lv = pop.AddComponent<LvUpPopUp>();
		GameObject back = Kit.UI("Back", pop);
		Kit.Set(lv, "balloonText", Kit.Label("BalloonText", back));
		GameObject[] boards = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			boards[i] = Kit.UI(new[] { "LifeBoard", "ItemBoard", "SpeedBoard" }[i], back);
			Kit.Label("Level", boards[i]);
			Kit.Label("Description", boards[i]);
		}
		Kit.Set(lv, "boardList", boards);
		Kit.Btn("LvUpCloseButton", back, lv, "Close");

		// Each setting window holds its input field and OK button; its opener shows it again
		GameObject ds = Kit.UI("DiamondSetting", canvas);
		cc.diamondInputField = Kit.UI("DiamondInputField", ds);
		cc.diamondInputField.AddComponent<InputField>();
		DiamondButton db = Kit.UI("DiamondButton", ds).AddComponent<DiamondButton>();
		db.diamondSettingObj = ds;
		db.diamondInputFieldObj = cc.diamondInputField;
		Kit.Wire(db.gameObject, db, "InputDiamondCurrency");
		Kit.Btn("DiamondSettingButton", canvas, ds, "SetActive", true);

		GameObject gs = Kit.UI("GrowthPointSetting", canvas);
		cc.growthpointInputField = Kit.UI("GrowthPointInputField", gs);
		cc.growthpointInputField.AddComponent<InputField>();
		GrowthPointButton gb = Kit.UI("GrowthPointButton", gs).AddComponent<GrowthPointButton>();
		gb.growthpointSettingObj = gs;
		gb.growthpointInputFieldObj = cc.growthpointInputField;
		Kit.Set(gb, "lvUpPopUp", lv);
		Kit.Wire(gb.gameObject, gb, "InputGrowthPoint");
		Kit.Btn("GrowthPointSettingButton", canvas, gs, "SetActive", true);

		Kit.Btn("HomeButton", canvas, ApplicationManager.Instance, "Load", "Home");
		pop.SetActive(false);
	}

	/// <summary>The social test scene: the social button opens the sign-in, achievements and leaderboard window.</summary>
	static void SocialMock()
	{
		canvas = Kit.UI("Canvas");
		Button social = Kit.Btn("SocialButton", canvas, null, null);
		GameObject panel = Panel("SocialPanel", social.gameObject, "LoginButton", "Login", "AchievementButton", "AchievementButton", "RankingButton", "RankingButton", "LogOut", "LogOutButton", "SocialCloseButton", "CloseWindow");
		Kit.Wire(social.gameObject, panel, "SetActive", true);
		Kit.Btn("HomeButton", canvas, ApplicationManager.Instance, "Load", "Home");
	}
}
