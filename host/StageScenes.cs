using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene setups of the stage scenes (the host's part of each stage's scene file): the objects the
/// stage's code looks up, their components, inspector values and button wiring. One setup per family:
/// short VR stages (ShortVRGameManager: Stage_VR_*, Stage_Challenge_1..4) and scrolling stages
/// (EndlessGameManager + StageInstantiator: Stage_Informer_*, Stage_Challenge_5), plus the layout preview
/// of StageInstantiatorEditor (StageLayoutPreview, StageLayoutPreviewPlaying).
/// </summary>
public static class StageScenes
{
	/// <summary>One stage's inspector values.</summary>
	class Stage
	{
		public string scene;
		public int index;
		public ClearCondition.CONDITION_TYPE cond;
		public int required;
		public HomeSceneData.TREASURE treasure;
		public float time;
		public bool boss;
		public bool electric;
		public bool rival;
	}

	/// <summary>The objects of the common part a family wires further.</summary>
	class Common
	{
		public GameObject manager, player, frame, canvas, briefing, complete, timeup, wipe, toHome1, toHome2, sky;
		public CameraScroll scroll;
	}

	static Stage S(string scene, int index, ClearCondition.CONDITION_TYPE cond, int required, HomeSceneData.TREASURE treasure, float time)
	{
		return new Stage { scene = scene, index = index, cond = cond, required = required, treasure = treasure, time = time };
	}

	public static void Register()
	{
		// VR stages: stage index = row of the VR mission table (the table's scene order).
		string[] vrOrder = { "Stage_VR_2", "Stage_VR_3", "Stage_VR_4", "Stage_VR_9", "Stage_VR_6", "Stage_VR_10", "Stage_VR_7", "Stage_VR_5", "Stage_VR_8" };
		for (int i = 0; i < 25; i++) {
			string scene = i < vrOrder.Length ? vrOrder[i] : "Stage_VR_" + (i + 2);
			// Mission 18 collects every diamond, mission 23 takes the red gem, the others a number of diamonds.
			ClearCondition.CONDITION_TYPE cond = i == 17 ? ClearCondition.CONDITION_TYPE.COMPLETE
				: i == 22 ? ClearCondition.CONDITION_TYPE.TARGET : ClearCondition.CONDITION_TYPE.REQUIRED;
			Stage s = S(scene, i, cond, 5 + i / 5, HomeSceneData.TREASURE.FISH_FIGURE, 60f);
			Engine.RegisterScene(scene, () => ShortVR(s));
		}
		// Challenge stages 1-4: the bat carries the treasure along its path.
		HomeSceneData.TREASURE[] challengeTreasure = { HomeSceneData.TREASURE.TRUNPET, HomeSceneData.TREASURE.CANDLE_STAND, HomeSceneData.TREASURE.MONYARIZA, HomeSceneData.TREASURE.CROWN };
		for (int i = 0; i < 4; i++) {
			Stage s = S("Stage_Challenge_" + (i + 1), i, ClearCondition.CONDITION_TYPE.CHALLENGE, 0, challengeTreasure[i], 60f);
			Engine.RegisterScene(s.scene, () => ShortVR(s));
		}
		// Informer stages: 1 is the ranking stage (until time up), 2-7 boss stages whose boss comes at the
		// required diamonds and guards the treasure.
		Stage ranking = S("Stage_Informer_1", 0, ClearCondition.CONDITION_TYPE.INFINITY, 0, HomeSceneData.TREASURE.FISH_FIGURE, 120f);
		Engine.RegisterScene(ranking.scene, () => Endless(ranking, 0));
		// The talk scenes' home music has the contrabass from informer 3 on and the piano from informer 5 on.
		HomeSceneData.TREASURE[] informerTreasure = { HomeSceneData.TREASURE.CAT_PEPE, HomeSceneData.TREASURE.CONTRABASS, HomeSceneData.TREASURE.CAT_POPO, HomeSceneData.TREASURE.GRAND_PIANO, HomeSceneData.TREASURE.TSUTAN_NYAMEN, HomeSceneData.TREASURE.PINO };
		for (int i = 1; i < 7; i++) {
			Stage s = S("Stage_Informer_" + (i + 1), i, ClearCondition.CONDITION_TYPE.REQUIRED, 8, informerTreasure[i - 1], 120f);
			s.boss = true;
			// On missions 5 and 7 a rival shows up at the goal (EndlessGoal and StackEvent).
			s.rival = i == 4 || i == 6;
			Engine.RegisterScene(s.scene, () => Endless(s, 0));
		}
		// The special stage: informer stage 2 with electric bars in every segment.
		Stage biri = S("Stage_Informer_2_biribiri", 1, ClearCondition.CONDITION_TYPE.REQUIRED, 8, HomeSceneData.TREASURE.CAT_PEPE, 120f);
		biri.boss = biri.electric = true;
		Engine.RegisterScene(biri.scene, () => Endless(biri, 0));
		// Challenge stage 5: a scrolling boss run.
		Stage ch5 = S("Stage_Challenge_5", 4, ClearCondition.CONDITION_TYPE.REQUIRED, 15, HomeSceneData.TREASURE.CHAIR, 120f);
		ch5.boss = true;
		Engine.RegisterScene(ch5.scene, () => Endless(ch5, 0));
		// The host's own layout preview of StageInstantiatorEditor (off: the levels laid out once with
		// their lines; on: played like StageInstantiator). A scrolling run whose norm is out of reach.
		Stage preview = S("StageLayoutPreview", 0, ClearCondition.CONDITION_TYPE.REQUIRED, 999, HomeSceneData.TREASURE.FISH_FIGURE, 120f);
		Engine.RegisterScene("StageLayoutPreview", () => Endless(preview, 1));
		Engine.RegisterScene("StageLayoutPreviewPlaying", () => Endless(preview, 2));
	}

	static GameObject At(GameObject go, float x, float y)
	{
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>The effect prefabs of the scene being built, one of each name.</summary>
	static Dictionary<string, GameObject> effects;

	/// <summary>A one-shot effect prefab that removes its copies after a while.</summary>
	static GameObject Effect(string name)
	{
		GameObject fx;
		if (!effects.TryGetValue(name, out fx)) {
			fx = effects[name] = Engine.CreatePrefab(name);
			fx.AddComponent<ParticleSystem>();
			fx.AddComponent<particlekiller>().killtime = 2f;
		}
		return fx;
	}

	// ---- the parts every stage holds ----

	static Common Build(Stage s, bool endless)
	{
		Common c = new Common();
		effects = new Dictionary<string, GameObject>();
		GameObject sound = Kit.Obj("SoundManager", null, "SoundManager");
		sound.AddComponent<SoundManager>();
		Kit.Obj("EventController").AddComponent<EventController>();
		// The treasure stock the result screen adds a won treasure to
		HomeScenes.Graphs("LoadingContrastGraphs");
		HomeScenes.Graphs("LoadingRandomContrastGraphs");
		Kit.Obj("HomeSceneData").AddComponent<HomeSceneData>();
		// Retry and home from a stage ask it for an interstitial; each scene's manager counts anew, so as at Home every ask shows one.
		Kit.Obj("AdMobManager").AddComponent<AdMobManager>();
		c.manager = Kit.Obj("GameManager");
		ClearCondition cond = c.manager.AddComponent<ClearCondition>();
		cond.conditionType = s.cond;
		cond.requiredDiamond = s.required;
		cond.treasure = s.treasure;

		// Player: PlayerCat's animation children, the wire, the magnet range marks.
		GameObject p = At(Kit.Obj("Player", null, "Player"), 0f, 5f);
		p.AddComponent<Rigidbody2D>().isKinematic = true;
		p.AddComponent<LineRenderer>();
		p.AddComponent<CircleCollider2D>();
		foreach (string n in new[] { "wait", "damage1", "hovering", "dive", "piyori" }) {
			Kit.Obj(n, p).AddComponent<SpriteRenderer>();
		}
		foreach (string n in new[] { "damage2", "putwire", "releasewire", "clear" }) {
			GameObject a = Kit.Obj(n, p);
			a.AddComponent<MeshRenderer>();
			a.AddComponent<SkeletonAnimation>();
		}
		Kit.Obj("wire", Kit.Obj("wirestate", p)).AddComponent<SpriteRenderer>();
		Kit.Obj("spark", Kit.Obj("electric", p));
		At(Kit.Obj("GroundCheck", p), 0f, -1f);
		Kit.Obj("Trail", p).AddComponent<TrailRenderer>();
		PlayerCatEndless cat = p.AddComponent<PlayerCatEndless>();
		cat.armObj = Kit.Obj("arm", p);
		cat.staraura = Kit.Obj("staraura", p);
		cat.staraura2 = Kit.Obj("staraura2", p);
		Kit.Set(cat, "startPositionEffect", Engine.CreatePrefab("StartPositionEffect"), "playerClearEffect", Effect("PlayerClearEffect"));
		Kit.Obj("MagnetRange", p);
		for (int i = 1; i <= 4; i++) {
			Kit.Obj("Blackhole" + i, p);
		}
		c.player = p;

		// Stage frame: the walls StageScrollManager and StageInstantiator move.
		c.frame = Kit.Obj("StageFrame");
		At(Kit.Obj("StageTop", c.frame), 0f, 40f);
		At(Kit.Obj("StageBottom", c.frame), 0f, -10f);
		At(Kit.Obj("StageLeft", c.frame), -30f, 0f);
		At(Kit.Obj("StageRight", c.frame), 150f, 0f);

		// Main camera: a VR stage starts over the stage and pans to the player.
		GameObject cam = Kit.Obj("Main Camera", null, "MainCamera");
		cam.transform.position = endless ? new Vector3(0f, 7f, -10f) : new Vector3(80f, 15f, -10f);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographicSize = endless ? 15f : 25f;
		Kit.Set(cam.AddComponent<CameraFollow>(), "playerObj", p);
		cam.AddComponent<CameraMotionManager>();
		cam.AddComponent<StageScrollManager>().scrollMode = endless ? StageScrollManager.ScrollMode.Forced : StageScrollManager.ScrollMode.None;
		c.scroll = Kit.Obj("CameraScroll", cam).AddComponent<CameraScroll>();

		GameObject input = Kit.Obj("GameInput");
		input.AddComponent<PlayerInput>();
		Kit.Btn("DiveButtonLeft", input, cat, "DiveEnabled", -10f);
		Kit.Btn("DiveButton", input, cat, "DiveEnabled", 0f);
		Kit.Btn("DiveButtonRight", input, cat, "DiveEnabled", 10f);

		// Hit effects: 0 = collected, 1 = afterimage.
		StageParticleManager particles = Kit.Obj("StageParticleManager").AddComponent<StageParticleManager>();
		Kit.Set(particles, "particleDataList", new[] {
			new StageParticleManager.ParticleData { particleObj = Effect("Eff_Diamond"), limit = 3 },
			new StageParticleManager.ParticleData { particleObj = Effect("Eff_AfterImage"), limit = 3 },
		});

		GameObject wipe = Kit.Obj("Wipeout");
		wipe.AddComponent<Animator>();
		wipe.AddComponent<WipeOut>();
		c.wipe = wipe;

		UICanvas(c, s, endless);
		return c;
	}

	static void UICanvas(Common c, Stage s, bool endless)
	{
		GameObject canvas = Kit.UI("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(640f, 1136f);
		c.canvas = canvas;
		GameObject damage = Kit.UI("DamageImage", canvas);
		damage.tag = "maincanvas";
		damage.AddComponent<Image>().enabled = false;

		if (endless) {
			// Sky behind the scrolling stage; Limit fades its panels with the time.
			c.sky = Kit.UI("SkyBackground", canvas);
			foreach (string n in new[] { "SkyPanel1", "SkyPanel2", "SkyPanel3", "moon" }) {
				Kit.UI(n, c.sky).AddComponent<CanvasGroup>();
			}
		}

		GameObject limitPanel = Kit.UI("LimitPanel", canvas);
		Limit limit = Kit.Label("Limit", limitPanel).gameObject.AddComponent<Limit>();
		limit.limitTime = limit.maxLimitTime = s.time;
		limit.gauge = Kit.UI("LimitGauge", limitPanel);
		limit.gauge.AddComponent<Image>();
		Kit.Label("LimitAdditional", limitPanel).enabled = false;
		Kit.Label("Life", canvas).gameObject.AddComponent<Life>();

		// Pause: the button pauses and opens the menu, whose buttons resume, retry or leave.
		GameObject pauseObj = Kit.UI("Pause", canvas);
		Pause pause = pauseObj.AddComponent<Pause>();
		GameObject menu = Kit.UI("PauseMenu", pauseObj);
		Button pb = Kit.Btn("PauseButton", pauseObj, pause, "Pausedo");
		pb.onClick.AddPersistentListener(menu, "SetActive", true);
		pause.pausebutton = pb.gameObject;
		Kit.Btn("ResumeButton", menu, pause, "Restartdo").onClick.AddPersistentListener(menu, "SetActive", false);
		Kit.Btn("PauseRetryButton", menu, pause, "Retrydo");
		Kit.Btn("PauseHomeButton", menu, pause, "Stageselectdo");
		Captions(menu);
		menu.SetActive(false);

		// Magnet gauge, combo marks and fever.
		GameObject magnet = Kit.UI("MagnetSwitch", canvas);
		MagnetSwitch ms = magnet.AddComponent<MagnetSwitch>();
		ms.gaugematome = Kit.UI("MagnetGauge", magnet);
		ms.gauge = Kit.UI("MagnetGaugeFront", ms.gaugematome);
		ms.gauge.AddComponent<Image>();
		GameObject fever = Kit.UI("MagnetFever", magnet);
		fever.AddComponent<Animator>();
		fever.AddComponent<TextImageAnimation>();
		Kit.Set(ms, "combo2", Kit.UI("MagnetCombo2", magnet).AddComponent<MagnetCombo>(),
			"combo3", Kit.UI("MagnetCombo3", magnet).AddComponent<MagnetCombo>(),
			"combo4", Kit.UI("MagnetCombo4", magnet).AddComponent<MagnetCombo>(),
			"feverAnim", fever.AddComponent<MagnetFever>());
		GameObject feverStar = Kit.UI("FeverStar", canvas);
		feverStar.AddComponent<FeverStar>();
		Kit.Obj("FeverParticle", feverStar).AddComponent<ParticleSystem>();

		// Briefing: a tap on it starts the stage.
		Kit.UI("PreviewBackScreen", canvas).AddComponent<Image>();
		c.briefing = Kit.Btn("PreviewSkipButton", canvas, c.scroll, "SkipPreview").gameObject;
		foreach (string n in new[] { "descriptionStage", "descriptionTime", "descriptionClearCondition", "descriptionTaptoStart" }) {
			Kit.Label(n, c.briefing);
		}
		if (endless || s.cond == ClearCondition.CONDITION_TYPE.CHALLENGE) {
			Kit.UI("treasureImage", c.briefing).AddComponent<Image>();
		}

		c.complete = Kit.UI("Complete", canvas);
		c.timeup = Kit.UI("Timeup_blur", canvas);
		c.toHome1 = Transition("Easy Masking Transition VR 1", canvas);
		c.toHome2 = Transition("Easy Masking Transition VR 2", canvas);
		ResultScreen(canvas, pause);
	}

	static GameObject Transition(string name, GameObject canvas)
	{
		GameObject t = Kit.UI(name, canvas);
		t.AddComponent<EMTransition>();
		return t;
	}

	/// <summary>Canvas/Clearjudge: the result after a clear or a game over.</summary>
	static void ResultScreen(GameObject canvas, Pause pause)
	{
		GameObject judge = Kit.UI("Clearjudge", canvas);
		ClearJudge cj = judge.AddComponent<ClearJudge>();
		GameObject clear = Kit.UI("ClearPanel", judge);
		Text score = Kit.Label("ScoreText", clear);
		Kit.Set(score.gameObject.AddComponent<CountUpAnimation>(), "text", score);
		Kit.Label("RankText", clear);
		Text point = Kit.Label("PointText", clear);
		Kit.Set(point.gameObject.AddComponent<CountUpAnimation>(), "text", point);
		Kit.Label("TotalText", clear);
		Kit.Label("BestText", clear);
		Kit.Label("TreasureText", clear).gameObject.SetActive(false);
		Kit.Label("SeriesText", clear).gameObject.SetActive(false);
		Stars(clear);
		Kit.Btn("RetryButton", clear, pause, "Retrydo");
		Kit.Btn("HomeButton", clear, pause, "Stageselectdo");
		clear.SetActive(false);
		GameObject failed = Kit.UI("FailedPanel", judge);
		Kit.Btn("RetryButton", failed, pause, "Retrydo");
		Kit.Btn("BoostRetryButton", failed, cj, "BoostRetry");
		Kit.Btn("HomeButton", failed, pause, "Stageselectdo");
		failed.SetActive(false);

		GameObject lvUp = Kit.UI("LvUpPopUp", judge);
		GameObject back = Kit.UI("Back", lvUp);
		GameObject[] boards = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			boards[i] = Kit.UI("Board" + (i + 1), lvUp);
			Kit.Label("Level", boards[i]);
			Kit.Label("Description", boards[i]);
		}
		LvUpPopUp popUp = Kit.Set(lvUp.AddComponent<LvUpPopUp>(), "balloonText", Kit.Label("BalloonText", lvUp), "boardList", boards);
		Kit.Btn("LvUpCloseButton", back, popUp, "Close");
		lvUp.SetActive(false);
	}

	/// <summary>The pause menu's fixed captions (the title, the buttons' texts), each with its key in the language table.</summary>
	static void Captions(GameObject menu)
	{
		Caption(Kit.Label("PauseTitle", menu), "pause:title");
		Caption(Kit.Label("Text", menu.transform.Find("ResumeButton").gameObject), "pause:resume");
		Caption(Kit.Label("Text", menu.transform.Find("PauseRetryButton").gameObject), "pause:retry");
		Caption(Kit.Label("Text", menu.transform.Find("PauseHomeButton").gameObject), "pause:home");
	}

	static void Caption(Text text, string key)
	{
		Kit.Set(text.gameObject.AddComponent<Localization.LocalizeText>(), "Key", key);
	}

	/// <summary>The result's stars: the first for the clear, the second for the time left, the third for the
	/// score against the norm (these two switch their Image on).</summary>
	static void Stars(GameObject clear)
	{
		GameObject star1 = Kit.UI("Star1", clear), star2 = Kit.UI("Star2", clear), star3 = Kit.UI("Star3", clear);
		star1.AddComponent<Image>();
		star2.AddComponent<Image>().enabled = false;
		star3.AddComponent<Image>().enabled = false;
		star1.AddComponent<Star1>();
		star2.AddComponent<Star2>();
		star3.AddComponent<Star3>();
	}

	// ---- items and hazards ----

	/// <summary>A stage object (tagged StageObject) with a renderer and a trigger collider.</summary>
	static GameObject Piece(string name, GameObject parent, float x, float y)
	{
		GameObject go = At(Kit.Obj(name, parent, "StageObject"), x, y);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		return go;
	}

	static GameObject Diamond(string name, GameObject parent, float x, float y)
	{
		GameObject go = Piece(name, parent, x, y);
		Kit.Set(go.AddComponent<diamond>(), "pluspoint", 1, "particle", Effect("Eff_Diamond"), "particle2", Effect("Eff_AfterImage"));
		return go;
	}

	static GameObject Item(string name, GameObject parent, float x, float y)
	{
		GameObject go = Piece(name, parent, x, y);
		TrailRenderer trail = go.AddComponent<TrailRenderer>();
		switch (name) {
		case "diamondEX":
			Kit.Set(go.AddComponent<diamondEX>(), "particle", Effect("Eff_Diamond"), "particle2", Effect("Eff_DiamondEX"));
			break;
		case "star":
			Kit.Set(go.AddComponent<star>(), "particle", Effect("Eff_Star"), "trail", trail);
			break;
		case "magnet":
			Kit.Set(go.AddComponent<magnet>(), "particle", Effect("Eff_Magnet"));
			break;
		case "clock":
			Clock clock = go.AddComponent<Clock>();
			clock.particle = Kit.Obj("ClockParticle", go);
			clock.particle.AddComponent<ParticleSystem>();
			clock.particle.SetActive(false);
			clock.reviveParticle = Effect("Eff_ClockRevive");
			break;
		}
		return go;
	}

	/// <summary>An enemy: a kinematic body that falls away when beaten.</summary>
	static GameObject Enemy(string name, GameObject parent, float x, float y)
	{
		GameObject go = Piece(name, parent, x, y);
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		return go;
	}

	static void Hazards(GameObject parent, float x)
	{
		GameObject dogObj = Enemy("dog", parent, x, -8f);
		Kit.Obj("DogAnimation", dogObj).AddComponent<SkeletonAnimation>();
		GameObject mark = Kit.Obj("ExclamationMark", dogObj);
		mark.AddComponent<Animator>();
		dog d = dogObj.AddComponent<dog>();
		d.deadforce = 20f;
		Kit.Set(d, "exclamationMark", mark.AddComponent<ExclamationMark>());
		GameObject poisonObj = Enemy("poison", parent, x + 20f, -9f);
		GameObject killsound = Kit.Obj("killsound", poisonObj);
		killsound.SetActive(false);
		poisonObj.AddComponent<poison>().killsound = killsound;
		KoumoriPursuit bat = Enemy("bat", parent, x + 40f, 20f).AddComponent<KoumoriPursuit>();
		bat.watchlength = 10f;
		bat.speed = 4f;
		bat.deadforce = 20f;
	}

	static GameObject Bar(string name, GameObject parent, float x, float y)
	{
		GameObject bar = At(Kit.Obj(name, parent, "StageObject"), x, y);
		bar.AddComponent<Rigidbody2D>().isKinematic = true;
		bar.AddComponent<LineRenderer>();
		At(Kit.Obj("node0", bar), -8f, 0f);
		At(Kit.Obj("node1", bar), 8f, 0f);
		GameObject col = Kit.Obj("collider", bar);
		col.AddComponent<BoxCollider2D>().isTrigger = true;
		col.AddComponent<ElectricBarCollider>();
		bar.AddComponent<ElectricBar>();
		return bar;
	}

	// ---- short VR stages (and challenge stages 1-4) ----

	static void ShortVR(Stage s)
	{
		Common c = Build(s, false);
		// Clear transitions (played at a clear) besides the ones to Home.
		Transition("Easy Masking Transition Clear 1", c.canvas);
		Transition("Easy Masking Transition Clear 2", c.canvas);
		Backdrops();
		if (s.scene == "Stage_VR_2") {
			Tutorial(c.canvas);
		}

		ShortVRGameManager manager = c.manager.AddComponent<ShortVRGameManager>();
		Kit.Set(manager, "stageIndex", s.index, "missionBriefing", c.briefing);
		c.toHome1.GetComponent<EMTransition>().onTransitionComplete.AddPersistentListener(manager, "OnTransitionEndToHomeEffect");

		int count = Math.Max(s.required, 5) + 3;
		for (int i = 1; i <= count; i++) {
			Diamond("diamond" + i, null, 5f + i * 8f, 12f + (i % 3) * 4f);
		}
		Item("diamondEX", null, 90f, 25f);
		Item("star", null, 30f, 22f);
		Item("magnet", null, 45f, 22f);
		Item("clock", null, 70f, 22f);
		Hazards(null, 60f);
		Bar("ElectricBar", null, 120f, 8f);
		VRHazards(s.scene);

		if (s.cond == ClearCondition.CONDITION_TYPE.TARGET) {
			// On the player's fall line, where MoveGoal sees the player come near.
			GameObject goal = At(Kit.Obj("ShortVRGoal"), 4f, -8f);
			goal.AddComponent<CircleCollider2D>().isTrigger = true;
			Kit.Set(goal.AddComponent<ShortVRGoal>(), "goalEffect", Effect("Eff_Goal"));
			MovingGoal(goal);
		}
		if (s.cond == ClearCondition.CONDITION_TYPE.CHALLENGE) {
			ChallengeBat();
		}
	}

	/// <summary>The hazards a VR stage holds besides the common ones, in the stage whose briefing names them.</summary>
	static void VRHazards(string scene)
	{
		switch (scene) {
		case "Stage_VR_12": Airships(); break;
		case "Stage_VR_13": MovingBars(); break;
		case "Stage_VR_14": Fireballs(); break;
		case "Stage_VR_17": Cars(); break;
		case "Stage_VR_18": Bombs(); break;
		case "Stage_VR_21": RareGems(); break;
		case "Stage_VR_22": Lightballs(); break;
		}
	}

	static void Airships()
	{
		At(Kit.Obj("Airship"), 100f, 35f).AddComponent<Airship>().speed = 2f;
	}

	/// <summary>An electric bar that slides to and fro and one that spins.</summary>
	static void MovingBars()
	{
		Bar("ElectricBarMove", null, 60f, 30f).AddComponent<HorizontallMove>().x = 90f;
		Bar("ElectricBarSpin", null, 100f, 30f).AddComponent<GimmickRotation>();
	}

	static void Fireballs()
	{
		for (int i = 0; i < 2; i++) {
			GameObject go = At(Kit.Obj("fireball"), 130f, 20f + i * 10f);
			go.AddComponent<CircleCollider2D>().isTrigger = true;
			Fireball ball = go.AddComponent<Fireball>();
			ball.x = -1f;
			ball.speed = 3f;
		}
	}

	/// <summary>A car maker on the street below and its car, a solid body that drives left.</summary>
	static void Cars()
	{
		GameObject carObj = Engine.CreatePrefab("car");
		carObj.AddComponent<BoxCollider2D>();
		carObj.AddComponent<Rigidbody2D>().gravityScale = 0f;
		car template = carObj.AddComponent<car>();
		template.speed = 10f;
		template.killtime = 2f;
		Carmaker maker = At(Kit.Obj("Carmaker"), 130f, -5f).AddComponent<Carmaker>();
		maker.CarPrefab = carObj;
		maker.cycle = 3f;
		maker.cyclebuffer = 1f;
	}

	/// <summary>Two ignitions: one brings a bomb with a blast, the other a bomb with an explosion.</summary>
	static void Bombs()
	{
		blast b = Ignition("ignition", "bomb", 40f).AddComponent<blast>();
		b.coefficient = 30f;
		b.speed = 10f;
		Ignition("ignition2", "bomb2", 80f).AddComponent<explosion>();
	}

	/// <summary>An ignition and its bomb (inactive until the ignition is touched).</summary>
	static GameObject Ignition(string name, string bombName, float x)
	{
		GameObject bomb = Kit.Obj(bombName);
		bomb.SetActive(false);
		bomb.AddComponent<CircleCollider2D>().isTrigger = true;
		bomb.AddComponent<Bomb>();
		GameObject go = At(Kit.Obj(name), x, 15f);
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		ignition ig = go.AddComponent<ignition>();
		ig.bomb = bomb;
		ig.falsetime = 1f;
		return bomb;
	}

	/// <summary>A diamond spot that shows a normal, high or rainbow diamond by chance.</summary>
	static void RareGems()
	{
		GameObject parent = At(Kit.Obj("diamondparent"), 100f, 30f);
		diamondparent dp = parent.AddComponent<diamondparent>();
		dp.diamond1 = Diamond("diamondNormal", parent, 0f, 0f);
		dp.diamond2 = Diamond("diamondHigh", parent, 0f, 0f);
		dp.diamond3 = Diamond("diamondRainbow", parent, 0f, 0f);
		dp.diamond2.GetComponent<diamond>().pluspoint = 3;
		dp.diamond3.GetComponent<diamond>().pluspoint = 5;
		dp.diamond2.SetActive(false);
		dp.diamond3.SetActive(false);
		dp.highrate = 0.3f;
		dp.rainbowrate = 0.1f;
	}

	static void Lightballs()
	{
		Lightball ball = Enemy("lightball", null, 100f, 20f).AddComponent<Lightball>();
		ball.watchlength = 3f;
		ball.speed = 1f;
		ball.deadforce = 20f;
	}

	/// <summary>The red gem's goal runs from the player (a body without gravity); its gem's animation starts when the player comes near.</summary>
	static void MovingGoal(GameObject goal)
	{
		goal.AddComponent<Rigidbody2D>().gravityScale = 0f;
		Kit.Obj("diamondExMove", goal).AddComponent<Animator>().enabled = false;
		goal.AddComponent<MoveGoal>().getaway_x = 300f;
	}

	/// <summary>The first stage's tutorial: CameraScroll plays it during the pan, its children hide when the game starts.</summary>
	static void Tutorial(GameObject canvas)
	{
		GameObject tutorial = Kit.UI("Tutorial", canvas);
		tutorial.AddComponent<TutorialController>();
		for (int i = 1; i <= 2; i++) {
			Kit.UI("TutorialImage" + i, tutorial).AddComponent<Image>().gameObject.SetActive(false);
		}
	}

	/// <summary>The stage's backdrop: a 3D text that pops and fades, one of running digits, one the player
	/// reveals as it nears (within 10 units of x 30) and the fading background.</summary>
	static void Backdrops()
	{
		GameObject text = At(Kit.Obj("effect_3Dtext"), 60f, 30f);
		text.AddComponent<TextMesh>();
		text.AddComponent<effect_3Dtext>();
		GameObject digits = At(Kit.Obj("effect_3Dtext_random"), 90f, 35f);
		digits.AddComponent<TextMesh>();
		digits.AddComponent<effect_3Dtext_random>();
		GameObject music = At(Kit.Obj("music_3D_texts_m4"), 30f, 20f);
		music.AddComponent<MeshRenderer>().enabled = false;
		music.AddComponent<music_3D_texts_m4>();
		GameObject bg = Kit.Obj("bg_loop");
		bg.AddComponent<SpriteRenderer>();
		bg.AddComponent<bg_loop>();
	}

	/// <summary>The challenge bat: flies its path from the start, the treasure on its goal.</summary>
	static void ChallengeBat()
	{
		GameObject bat = At(Kit.Obj("ChallengeBat"), 40f, 20f);
		iTweenPath path = bat.AddComponent<iTweenPath>();
		path.pathName = "ChallengeBatPath";
		path.nodes = new List<Vector3> { new Vector3(40f, 20f, 0f), new Vector3(80f, 30f, 0f), new Vector3(120f, 15f, 0f), new Vector3(140f, 25f, 0f) };
		Kit.Set(bat.AddComponent<KoumoriPathMove>(), "moveTime", 30f, "easeType", iTween.EaseType.linear);
		bat.AddComponent<BossBase>();
		GameObject goal = Kit.Obj("ChallengeGoal", Kit.Obj("Body", bat));
		goal.AddComponent<CircleCollider2D>().isTrigger = true;
		Kit.Set(goal.AddComponent<ChallengeGoal>(), "bossObj", bat, "goalEffect", Effect("Eff_Goal"));
		Kit.Obj("Treasure", goal).AddComponent<SpriteRenderer>();
	}

	// ---- scrolling stages ----

	/// <summary>mode 0: StageInstantiator; 1/2: StageInstantiatorEditor with playingMode off/on.</summary>
	static void Endless(Stage s, int mode)
	{
		Common c = Build(s, true);
		EndlessGameManager manager = c.manager.AddComponent<EndlessGameManager>();
		Kit.Set(manager, "stageIndex", s.index, "playerObj", c.player, "bossMode", s.boss, "treasureId", s.treasure,
			"timeupAnimation", c.timeup, "completeAnimation", c.complete, "wipeOut", c.wipe.GetComponent<WipeOut>(),
			"missionBriefing", c.briefing, "transition1", c.toHome1.GetComponent<EMTransition>(), "transition2", c.toHome2.GetComponent<EMTransition>());
		c.toHome1.GetComponent<EMTransition>().onTransitionComplete.AddPersistentListener(manager, "OnTransitionEndToHomeEffect");

		if (s.cond == ClearCondition.CONDITION_TYPE.INFINITY) {
			// The leaderboard button the result adds on the ranking stage.
			GameObject rb = Engine.CreatePrefab("RankingButton");
			rb.AddComponent<Image>();
			Kit.Wire(rb, rb.AddComponent<StageRankingButton>(), "OnClickRankingButton");
			Resources.Register("Prefabs/Social/RankingButton", rb);
		}
		GameObject boss = s.boss ? Boss(s, c.player, manager) : null;
		object[] fields = { "skyBackground", c.sky, "stageFrame", c.frame, "skyObjectParts", Back("SkyObject", 60f), "backBuildingParts", Back("BackBuilding", 50f),
			"middleBackBuildingParts", Back("MiddleBackBuilding", 45f), "buildingParts", Back("Building", 40f), "objectPartsPack", Pack(s.electric), "boss", boss };
		GameObject inst = Kit.Obj("StageInstantiator");
		if (mode == 0) {
			StageInstantiator si = Kit.Set(inst.AddComponent<StageInstantiator>(), fields);
			si.activateObjects = true;
			if (s.rival) {
				si.stackEvent = Rival(c.canvas);
			}
			if (s.scene == "Stage_Informer_6") {
				// The dome's first hit opens the informer's talk (GrassDome).
				si.stackEvent = Talk(c.canvas, new StackEvent.Stack { description = "stage:dome00", face = 2 },
					new StackEvent.Stack { description = "stage:dome01", face = 0 });
			}
		} else {
			StageInstantiatorEditor se = Kit.Set(inst.AddComponent<StageInstantiatorEditor>(), fields);
			se.activateObjects = true;
			Kit.Set(se, "playingMode", mode == 2, "redLineObj", Line("RedLine", false), "blueLineObj", Line("BlueLine", true));
		}
		// Stars dropped ahead of the player now and then: the star item as a template.
		Kit.Obj("CreateStarParts").AddComponent<CreateStarParts>().star = Item("star", Engine.CreatePrefab("StarParts"), 0f, 0f);
	}

	/// <summary>One background layer: three parts (templates) laid end to end ahead of the camera, width wide each (three widths reach back past the camera).</summary>
	static GameObject[] Back(string name, float width)
	{
		GameObject[] parts = new GameObject[3];
		for (int i = 0; i < parts.Length; i++) {
			parts[i] = Engine.CreatePrefab(name + (i + 1));
			parts[i].AddComponent<BackParts>().width = width;
		}
		return parts;
	}

	/// <summary>The rival's talk that holds the game at the goal: taps step it, its last step lets the clear go on.</summary>
	static GameObject Rival(GameObject canvas)
	{
		return Talk(canvas, new StackEvent.Stack { description = "stage:rival00", face = 2 },
			new StackEvent.Stack { description = "stage:rival01", face = 1, shake = true });
	}

	/// <summary>An informer's talk (StackEvent) that holds the game: taps step its lines, a closing step lets the game go on.</summary>
	static GameObject Talk(GameObject canvas, params StackEvent.Stack[] lines)
	{
		GameObject ev = Kit.UI("StackEvent", canvas);
		GameObject balloon = Kit.UI("StackBalloon", ev);
		Text text = Kit.Label("StackExplanation", balloon);
		GameObject informer = Kit.UI("StackInfomer", ev);
		informer.AddComponent<Image>();
		Kit.Set(informer.AddComponent<Infomer>(), "infomerSign", new Sprite[3]);
		List<StackEvent.Stack> stacks = new List<StackEvent.Stack>(lines) { new StackEvent.Stack() };
		Kit.Set(ev.AddComponent<StackEvent>(), "explanation", text.gameObject, "balloonObj", balloon, "informerObj", informer, "stacks", stacks.ToArray());
		return ev;
	}

	/// <summary>The boss that appears at the norm: a bat (a robot on the last informer stage and on challenge stage 5) with the goal and the treasure.</summary>
	static GameObject Boss(Stage s, GameObject player, EndlessGameManager manager)
	{
		GameObject boss = At(Kit.Obj("Boss"), 0f, 15f);
		Kit.Obj("AnimationObjects", boss).AddComponent<Animator>();
		GameObject treasure = Kit.Obj("Treasure", boss);
		treasure.AddComponent<SpriteRenderer>();
		GameObject goal = Kit.Obj("EndlessGoal", boss);
		goal.AddComponent<CircleCollider2D>().isTrigger = true;
		Kit.Set(goal.AddComponent<EndlessGoal>(), "bossObj", boss, "goalEffect", Effect("Eff_Goal"));
		// The image name under Textures/Home/treasure/, as the manager names it.
		string image = manager.GetTreasureImagePath((int)s.treasure).Substring("Textures/Home/treasure/".Length);
		if (s.treasure == HomeSceneData.TREASURE.PINO) {
			GameObject help = Kit.Obj("PinoHelp", boss);
			help.AddComponent<SpriteRenderer>();
			help.AddComponent<PinoHelp>();
			Kit.Set(boss.AddComponent<Robot>(), "player", player, "drivingSound", boss.AddComponent<AudioSource>(), "treasure", treasure, "treasureString", image, "pinohelp", help);
			Shield(boss);
		} else if (s.scene == "Stage_Challenge_5") {
			Kit.Set(boss.AddComponent<RobotC>(), "player", player, "drivingSound", boss.AddComponent<AudioSource>(), "treasure", treasure, "treasureString", image);
		} else {
			Kit.Set(boss.AddComponent<WeakBat3>(), "treasure", treasure, "treasureString", image);
		}
		if (s.scene == "Stage_Informer_6") {
			Dome(boss, goal);
		}
		return boss;
	}

	/// <summary>The grass dome over the goal: three star hits on its grass break it and let the goal be touched.</summary>
	static void Dome(GameObject boss, GameObject goal)
	{
		GameObject dome = Kit.Obj("GrassDome", boss);
		GameObject grass = Kit.Obj("Grass", dome);
		grass.AddComponent<SpriteRenderer>();
		grass.AddComponent<CircleCollider2D>();
		GameObject clash = Kit.Obj("CoverClashEffect", dome);
		clash.SetActive(false);
		GrassDome gd = Kit.Set(dome.AddComponent<GrassDome>(), "sprite", new Sprite[3], "grassSprite", grass, "coverClashEffect", clash, "treasureObj", goal);
		Kit.Set(grass.AddComponent<GrassDomeCollider>(), "grass", gd);
	}

	/// <summary>The robot's shield: its plasma blinks and hurts, two star hits break it; the arms swing on their joint.</summary>
	static void Shield(GameObject boss)
	{
		GameObject shield = Kit.Obj("RobotShield", boss);
		shield.AddComponent<CircleCollider2D>();
		shield.AddComponent<RobotShieldRotate>();
		GameObject plasma = Kit.Obj("ShieldPlasma", shield);
		plasma.AddComponent<CircleCollider2D>().isTrigger = true;
		plasma.AddComponent<RobotShieldDamageCollider>();
		GameObject back = Kit.Obj("ShieldBack", shield);
		back.AddComponent<SpriteRenderer>();
		Kit.Set(shield.AddComponent<BlinkObject>(), "targetObj", plasma);
		Kit.Set(shield.AddComponent<BlinkBackObject>(), "targetObj", back);
		GameObject damage = Effect("RobotShieldDamageEffect");
		damage.AddComponent<RobotShieldDamageEffect>();
		RobotShield rs = Kit.Set(shield.AddComponent<RobotShield>(), "animator", shield.AddComponent<Animator>(), "damageEffect", damage, "breakEffect", Effect("Eff_RobotShieldBreak"));
		Kit.Set(shield.AddComponent<RobotShieldCollider>(), "shield", rs, "shieldObj", shield);
		Kit.Obj("ArmsJoint", boss).AddComponent<RobotArmsJoint>();
	}

	/// <summary>Two levels of three segments, 100 wide, with the items and hazards in them.</summary>
	static ObjectPartsPack Pack(bool electric)
	{
		GameObject packObj = Engine.CreatePrefab("ObjectPartsPack");
		List<ObjectPartsList> lists = new List<ObjectPartsList>();
		int n = 0;
		for (int level = 0; level < 2; level++) {
			GameObject[] parts = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				int k = level * 3 + i;
				GameObject seg = parts[i] = Engine.CreatePrefab("Segment" + (char)('A' + k));
				seg.AddComponent<ObjectParts>().width = 100f;
				for (int d = 0; d < 3; d++) {
					Diamond("diamond" + ++n, seg, 15f + d * 10f, 10f + d * 3f);
				}
				// A star in each segment of the first level: a guarded boss takes star hits.
				switch (k) {
				case 0: Item("diamondEX", seg, 55f, 15f); Magnets(seg); Item("star", seg, 90f, 20f); break;
				case 1: Item("star", seg, 50f, 20f); Item("magnet", seg, 70f, 20f); break;
				case 2: Item("clock", seg, 50f, 20f); Item("star", seg, 80f, 20f); break;
				case 3: Hazards(seg, 50f); break;
				case 4: Bar("ElectricBar", seg, 60f, 10f); break;
				}
				if (electric && k != 4) {
					Bar("ElectricBar" + k, seg, 80f, 12f);
				}
			}
			GameObject listObj = Kit.Obj("Level" + (level + 1), packObj);
			lists.Add(Kit.Set(listObj.AddComponent<ObjectPartsList>(), "objectParts", parts));
		}
		return Kit.Set(packObj.AddComponent<ObjectPartsPack>(), "objectPartsLists", lists);
	}

	/// <summary>Magnets in a row (magnet1..magnet5), enough to reach MagnetSwitch's top level, where fever starts.</summary>
	static void Magnets(GameObject seg)
	{
		for (int m = 1; m <= 5; m++) {
			Item("magnet", seg, 60f + m * 5f, 20f).name = "magnet" + m;
		}
	}

	/// <summary>A marker line of the layout preview, with its index label (and segment name label).</summary>
	static GameObject Line(string name, bool withName)
	{
		GameObject line = Engine.CreatePrefab(name);
		line.AddComponent<LineRenderer>();
		Kit.Obj("text", line).AddComponent<TextMesh>();
		if (withName) {
			Kit.Obj("name", line).AddComponent<TextMesh>();
		}
		return line;
	}
}
