using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The stage jobs, played through the host's stage scene setups.</summary>
public class StageTests
{
	static GameObject Obj(string name)
	{
		return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).First(g => g.name == name);
	}

	static void Tap(string name)
	{
		Obj(name).GetComponent<Button>().onClick.Invoke();
		Engine.Step();
	}

	static void Touch(string name)
	{
		Engine.Trigger(Obj(name), GameObject.FindGameObjectWithTag("Player"));
		Engine.Step();
	}

	/// <summary>The player runs into a solid object.</summary>
	static void Hit(string name)
	{
		Engine.Collide(Obj(name), GameObject.FindGameObjectWithTag("Player"));
		Engine.Step();
	}

	/// <summary>Loads the stage, taps the briefing and waits until the player is dispatched.</summary>
	static void Play(string scene)
	{
		Fresh.Load(scene);
		Begin();
	}

	/// <summary>Taps the briefing of the loaded stage and waits until the player is dispatched.</summary>
	static void Begin()
	{
		Tap("PreviewSkipButton");
		Engine.Run(3f);
		Assert.True(CameraMotionManager.Instance.IsScrollDone());
	}

	/// <summary>Whether the stage objects of a laid segment copy are switched on.</summary>
	static bool Laid(ObjectParts part)
	{
		return part.GetComponentsInChildren<diamond>().Length > 0;
	}

	[Fact]
	public void PoisonTakesALifeAndZeroLifeEndsInTheFailure()
	{
		Fresh.Start();
		Play("Stage_VR_2");
		int life = Life.Instance.GetLifePoint();
		Touch("poison");
		Assert.Equal(life - 1, Life.Instance.GetLifePoint());
		while (Life.Instance.GetLifePoint() > 0) {
			Engine.Run(2f);
			Touch("poison");
		}
		Engine.Run(5f);
		Assert.Equal(ClearJudge.FLAG.STAGE_FAILED, ClearJudge.Clearflag);
		Assert.True(Obj("FailedPanel").activeSelf);
	}

	[Fact]
	public void StarMakesTheDogBeaten()
	{
		Fresh.Start();
		Play("Stage_VR_2");
		int life = Life.Instance.GetLifePoint();
		Touch("star");
		Touch("dog");
		Assert.Equal(life, Life.Instance.GetLifePoint());
		Assert.False(Obj("dog").GetComponent<Collider2D>().enabled);
		Assert.False(ClearJudge.IsStageEnded());
	}

	/// <summary>The bat (chasing the player within its watch range) and the circling lightball rise straight
	/// up on their death impulse once beaten.</summary>
	[Theory]
	[InlineData("Stage_VR_2", "bat")]
	[InlineData("Stage_VR_22", "lightball")]
	public void AStarBeatenEnemyRisesStraightUp(string scene, string enemy)
	{
		Fresh.Start();
		Play(scene);
		Transform e = Obj(enemy).transform;
		Obj("Player").transform.position = e.position + Vector3.left * 5f;
		Engine.Run(0.5f);
		Touch("star");
		Touch(enemy);
		Vector3 at = e.position;
		Engine.Run(0.5f);
		Assert.Equal(at.x, e.position.x, 2);
		Assert.True(e.position.y > at.y + 5f);
	}

	[Fact]
	public void ARequiredStageClearsAtItsCountAndTheResultSavesItWithScoreAndRankAndPaysPointsAndDiamonds()
	{
		Fresh.Start();
		Play("Stage_VR_2");
		for (int i = 1; i <= 4; i++) {
			Touch("diamond" + i);
		}
		Assert.False(ClearJudge.IsStageEnded());
		Touch("diamond5");
		Assert.Equal(ClearJudge.FLAG.STAGE_CLEAR, ClearJudge.Clearflag);
		Engine.Run(10f);
		// CLEARED, score 5, rank S: more than 30 s were left
		Assert.Equal("4,5,4", PlayerPrefs.GetString("Stage_VR_2"));
		Assert.Equal("S", Obj("RankText").GetComponent<Text>().text);
		Assert.Equal(5, CommonData.Instance.GetCurrency());
		Assert.True(CommonData.Instance.GetPlayerLevel() > 1 || CommonData.Instance.GetCurrentGrowthPoint() > 0);
	}

	/// <summary>The first star for the clear, the second for 15 s left or more, the third for the score at the norm
	/// (Stage_VR_24 clears at its goal, short of its norm).</summary>
	[Theory]
	[InlineData("Stage_VR_2", 0f, true, true)]
	[InlineData("Stage_VR_2", 50f, false, true)]
	[InlineData("Stage_VR_24", 0f, true, false)]
	public void TheResultStarsFollowTheTimeLeftAndTheScoreAgainstTheNorm(string scene, float late, bool second, bool third)
	{
		Fresh.Start();
		Play(scene);
		Engine.Run(late);
		if (scene == "Stage_VR_24") {
			Touch("ShortVRGoal");
		} else {
			for (int i = 1; i <= 5; i++) {
				Touch("diamond" + i);
			}
		}
		Engine.Run(10f);
		Assert.True(Obj("Star1").GetComponent<Image>().enabled);
		Assert.Equal(second, Obj("Star2").GetComponent<Image>().enabled);
		Assert.Equal(third, Obj("Star3").GetComponent<Image>().enabled);
	}

	[Fact]
	public void RunningOutOfTimeEndsTheStageWithTimeUp()
	{
		Fresh.Start();
		Play("Stage_VR_2");
		Engine.Run(62f);
		Assert.True(Obj("Timeup_blur").activeSelf);
		Assert.Equal(ClearJudge.FLAG.STAGE_FAILED, ClearJudge.Clearflag);
		Assert.Contains("Dead by Timeup", Fresh.Log);
	}

	/// <summary>A scrolling stage may leave its time-up or complete animation unassigned: the end comes all the same.</summary>
	[Theory]
	[InlineData("Stage_Informer_2", "timeupAnimation", "FailedPanel")]
	[InlineData("Stage_Informer_1", "completeAnimation", "ClearPanel")]
	public void AScrollingStageWithoutItsEndAnimationStillEndsAtTimeUp(string scene, string field, string panel)
	{
		Fresh.Start();
		Play(scene);
		typeof(EndlessGameManager).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(EndlessGameManager.Instance, null);
		Limit.Instance.limitTime = 2f;
		Engine.Run(10f);
		Assert.True(Obj(panel).activeSelf);
	}

	[Fact]
	public void AnInformerStageGoalBeatsTheBossAndClearsWithItsTreasure()
	{
		Fresh.Start();
		Assert.True(Engine.LoadScene("Stage_Informer_2"));
		// The bat boss shows the stage's treasure, whatever its own inspector string holds.
		Kit.Set(Obj("Boss").GetComponent<WeakBat3>(), "treasureString", "");
		Engine.Step();
		Begin();
		Assert.True(EndlessGameManager.Instance.IsCompletedReadyForStart());
		foreach (string d in new[] { "diamond1", "diamond2", "diamond3", "diamondEX" }) {
			Touch(d);
		}
		Assert.True(StageInstantiator.Instance.IsNormaCleared());
		Engine.Step();
		Assert.Equal("cage-blackcat", Obj("Treasure").GetComponent<SpriteRenderer>().sprite.name);
		Touch("EndlessGoal");
		Engine.Run(8f);
		Assert.Equal("Black Cat Statue", Obj("TreasureText").GetComponent<Text>().text);
		Assert.StartsWith("4,", PlayerPrefs.GetString("Stage_Informer_2"));
		Fresh.Load("Home");
		Assert.True(GameObject.Find("BlackCatPosition").activeSelf);
	}

	[Fact]
	public void AChallengeStageChargesItsCostAndItsGoalClears()
	{
		Fresh.Start();
		PlayerPrefs.SetInt("Currency", 5000);
		Play("Stage_Challenge_1");
		Assert.Equal(4000, CommonData.Instance.GetCurrency());
		Touch("ChallengeGoal");
		Engine.Run(8f);
		Assert.Equal("Trumpet", Obj("TreasureText").GetComponent<Text>().text);
		Assert.Equal("1", HomeSceneData.Instance.treasureStockGet()[(int)HomeSceneData.TREASURE.TRUNPET]);
	}

	[Fact]
	public void PauseStopsTheTimeResumeRestartsItAndHomeLeavesThroughTheManager()
	{
		Fresh.Start();
		Play("Stage_VR_2");
		Tap("PauseButton");
		GameObject menu = Obj("PauseMenu");
		float left = Limit.Instance.limitTime;
		Engine.Run(2f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(left, Limit.Instance.limitTime);
		Tap("ResumeButton");
		Engine.Run(1f);
		Assert.False(menu.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Limit.Instance.limitTime < left - 0.5f);
		Tap("PauseButton");
		Tap("PauseHomeButton");
		// The manager's transition to Home plays first, then the scene EventController picks loads.
		Assert.Equal("Stage_VR_2", Application.loadedLevelName);
		Engine.Run(2f);
		Assert.Equal("Event_00", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RetryReloadsTheFailedStageAndBoostRetryStartsItWithTheStar()
	{
		Fresh.Start();
		Play("Stage_VR_2");
		Touch("poison");
		Engine.Run(5f);
		// Each retry shows the interstitial and reloads once it has closed.
		Tap("RetryButton");
		Assert.Single(Fresh.Log, l => l.StartsWith("AdMob interstitial shown"));
		Assert.Equal(1, Fresh.Log.Count(l => l == "[scene] Stage_VR_2"));
		Engine.Run(1.5f);
		Assert.Equal(2, Fresh.Log.Count(l => l == "[scene] Stage_VR_2"));
		Assert.False(ClearJudge.IsStageEnded());
		Begin();
		Assert.False(StarSwitch.Instance.IsStarState());
		Touch("poison");
		Engine.Run(5f);
		Tap("BoostRetryButton");
		Engine.Run(1.5f);
		Assert.Equal(2, Fresh.Log.Count(l => l.StartsWith("AdMob interstitial shown")));
		Assert.Equal(3, Fresh.Log.Count(l => l == "[scene] Stage_VR_2"));
		Begin();
		Assert.True(StarSwitch.Instance.IsStarState());
		Assert.False(CommonData.Instance.pushedBoostRetryButton);
	}

	[Fact]
	public void ClearingTheLastStageOfASeriesPaysItsRewardAndUnlocksTheNextSeries()
	{
		Fresh.Start();
		foreach (string scene in new[] { "Stage_VR_2", "Stage_VR_3", "Stage_VR_4", "Stage_VR_9", "Stage_VR_6" }) {
			PlayerPrefs.SetString(scene, "4,5,4");
		}
		Fresh.PointSeriesAtThisSave();
		Play("Stage_VR_10");
		for (int i = 1; i <= 6; i++) {
			Touch("diamond" + i);
		}
		Engine.Run(10f);
		Assert.Equal(1, PlayerPrefs.GetInt("MissionSeriesComp0"));
		Assert.Equal(6 + 15000, CommonData.Instance.GetCurrency());
		Assert.EndsWith("+15000", Obj("SeriesText").GetComponent<Text>().text);
		Assert.Equal(MissionStageData.MISSION_STATE.UNLOCKED, CommonData.Instance.GetVRMissionStageData(6).missionState);
		Assert.Equal(MissionStageData.MISSION_STATE.UNLOCKED, CommonData.Instance.GetVRMissionStageData(10).missionState);
		Assert.Equal(MissionStageData.MISSION_STATE.UNREVEALED, CommonData.Instance.GetVRMissionStageData(11).missionState);
	}

	[Fact]
	public void TheRankingStageEndsAtTimeUpSavesItsBestAndReportsItWhenSignedIn()
	{
		Fresh.Start();
		Social.localUser.Authenticate(ok => { });
		PlayerPrefs.SetString("Stage_Informer_1", "4,0,0");	// cleared before: a new best is sent
		Play("Stage_Informer_1");
		Touch("diamond1");
		Touch("diamond2");
		Engine.Run(100f);
		Assert.False(ClearJudge.IsStageEnded());
		Engine.Run(25f);
		Assert.Equal(ClearJudge.FLAG.STAGE_CLEAR, ClearJudge.Clearflag);
		Assert.True(Obj("ClearPanel").activeSelf);
		Assert.Equal(2f, PlayerPrefs.GetFloat("RANKING_DATA_Stage_Informer_1"));
		Assert.Equal(2L, ((UnityEngine.SocialPlatforms.Local)Social.Active).scores["LEADERBOARD_ID"]);
	}

	[Fact]
	public void AnInformerStageLaysSegmentsAheadOfTheCameraAndRecyclesThem()
	{
		Fresh.Start();
		Play("Stage_Informer_2");
		ObjectParts[] parts = Object.FindObjectsOfType<ObjectParts>();
		ObjectParts a = parts.First(p => p.name == "SegmentA(Clone)"), d = parts.First(p => p.name == "SegmentD(Clone)");
		Assert.Equal(30f, a.transform.position.x);
		Assert.True(Laid(a));
		Assert.False(Laid(d));
		float camera = Camera.main.transform.position.x;
		Engine.Run(40f);
		Assert.True(Camera.main.transform.position.x > camera + 250f);
		// A is behind the camera and switched off; past 200 the second level's D follows C.
		Assert.False(Laid(a));
		Assert.Equal(new[] { 130f, 230f, 330f }, new[] { "SegmentB(Clone)", "SegmentC(Clone)", "SegmentD(Clone)" }.Select(n => parts.First(p => p.name == n).transform.position.x));
		Assert.True(Laid(d));
		Engine.Run(40f);
		// The same copy of D laid again after E and F.
		Assert.Equal(630f, d.transform.position.x);
		Assert.True(Laid(d));
	}

	[Fact]
	public void TheLayoutPreviewLaysEveryLevelOutOnceWithItsLines()
	{
		Fresh.Start();
		Fresh.Load("StageLayoutPreview");
		Engine.Run(3f);
		ObjectParts[] parts = Object.FindObjectsOfType<ObjectParts>();
		Assert.Equal(new[] { "SegmentA(Clone) 30", "SegmentB(Clone) 130", "SegmentD(Clone) 230", "SegmentE(Clone) 330" },
			parts.Select(p => p.name + " " + p.transform.position.x).OrderBy(n => n));
		Assert.All(parts, p => Assert.True(Laid(p)));
		// Blue: x, segment index and name after each segment; red: x and level at each level boundary.
		string[] blue = Object.FindObjectsOfType<Transform>().Where(t => t.name == "BlueLine(Clone)")
			.Select(t => t.position.x + " " + t.Find("text").GetComponent<TextMesh>().text + " " + t.Find("name").GetComponent<TextMesh>().text).ToArray();
		Assert.Equal(new[] { "30 -1 ", "130 0 SegmentA", "230 1 SegmentB", "330 0 SegmentD", "430 1 SegmentE" }, blue);
		string[] red = Object.FindObjectsOfType<Transform>().Where(t => t.name == "RedLine(Clone)")
			.Select(t => t.position.x + " " + t.Find("text").GetComponent<TextMesh>().text).ToArray();
		Assert.Equal(new[] { "200 1", "400 2" }, red);
	}

	[Fact]
	public void ACompleteStageClearsOnceEveryDiamondIsCollected()
	{
		Fresh.Start();
		Play("Stage_VR_19");
		// 11 diamonds of one point (more than its required 8) and the diamondEX of five.
		for (int i = 1; i <= 11; i++) {
			Touch("diamond" + i);
		}
		Assert.Equal(11, Score.Scorepoint);
		Assert.False(ClearJudge.IsStageEnded());
		Touch("diamondEX");
		Assert.True(ClearJudge.IsStageEnded());
		Assert.Equal(ClearJudge.FLAG.STAGE_CLEAR, ClearJudge.Clearflag);
	}

	[Fact]
	public void TheMagnetWidensTheRangeForItsTimeAndTheClockAddsTime()
	{
		Fresh.Start();
		Play("Stage_VR_2");
		Touch("magnet");
		Assert.True(MagnetSwitch.Instance.IsMagnetState());
		Assert.Equal(11f, MagnetSwitch.Instance.GetMagnetHomingLength());
		GameObject range = Obj("MagnetRange");	// shown (Obj finds active objects only)
		Engine.Run(CommonData.Instance.getMagnetTime() + 0.2f);
		Assert.False(MagnetSwitch.Instance.IsMagnetState());
		Assert.False(range.activeSelf);
		Assert.Equal(6f, MagnetSwitch.Instance.GetMagnetHomingLength());
		float left = Limit.Instance.limitTime;
		Touch("clock");
		Engine.Run(1f);
		Assert.InRange(Limit.Instance.limitTime, left - 1.1f + CommonData.Instance.getClockTime(), left - 0.9f + CommonData.Instance.getClockTime());
	}

	[Fact]
	public void TheFifthMagnetInARowStartsTheFeverFlightUntilTheFeverTime()
	{
		Fresh.Start();
		Play("Stage_Informer_1");
		for (int i = 1; i <= 4; i++) {
			Touch("magnet" + i);
		}
		Assert.False(MagnetSwitch.Instance.IsFeverState());
		Touch("magnet5");
		Assert.True(MagnetSwitch.Instance.IsFeverState());
		GameObject star = Obj("FeverStar"), fever = Obj("MagnetFever");	// shown (Obj finds active objects only)
		Assert.True(StarSwitch.Instance.IsStarState());
		float x = Obj("Player").transform.position.x;
		Engine.Run(1f);
		Assert.InRange(Obj("Player").transform.position.x, x + 55f, x + 61f);
		Engine.Run(CommonData.Instance.getFeverTime());
		Assert.False(MagnetSwitch.Instance.IsFeverState());
		Assert.False(star.activeSelf || fever.activeSelf);
	}

	[Fact]
	public void TheElectricBarTakesALifeWithTheElectricDamageState()
	{
		Fresh.Start();
		PlayerPrefs.SetString("GrowthData", "3,4,1,2,0,0");	// four lives
		Play("Stage_VR_2");
		int life = Life.Instance.GetLifePoint();
		Touch("collider");
		Assert.Equal(life - 1, Life.Instance.GetLifePoint());
		GameObject electric = Obj("electric");	// the spark is on (Obj finds active objects only)
		Assert.True(Life.Instance.IsNoReceievedDamageState());
		// No second hit while stunned; the spark and the guard end after their times.
		Touch("collider");
		Assert.Equal(life - 1, Life.Instance.GetLifePoint());
		Engine.Run(2f);
		Assert.False(electric.activeSelf);
		Assert.False(Life.Instance.IsNoReceievedDamageState());
		Assert.False(ClearJudge.IsStageEnded());
	}

	[Theory]
	[InlineData("Stage_VR_14", null, "fireball", "FireBall")]
	[InlineData("Stage_VR_17", null, "car(Clone)", "Car")]
	[InlineData("Stage_VR_18", "ignition", "bomb", "Explosion")]
	[InlineData("Stage_VR_18", "ignition2", "bomb2", "Explosion")]
	[InlineData("Stage_VR_22", null, "lightball", "Plasma")]
	public void AHazardTakesTheLastLifeAndEndsTheStage(string scene, string ignition, string hazard, string cause)
	{
		Fresh.Start();
		Play(scene);
		if (ignition != null) {
			// The bomb comes only when its ignition is touched.
			Assert.Null(GameObject.Find(hazard));
			Touch(ignition);
		}
		if (Obj(hazard).GetComponent<Collider2D>().isTrigger) Touch(hazard); else Hit(hazard);
		Assert.Equal(0, Life.Instance.GetLifePoint());
		Assert.Contains("Dead by " + cause, Fresh.Log);
	}

	[Fact]
	public void TheRareDiamondSpotsGrowthRaisesTheOddsOfTheRareGems()
	{
		Fresh.Start();
		Assert.True(Engine.LoadScene("Stage_VR_21"));
		// Growth 9 makes the rainbow's 0.1 cover every roll.
		Transform spot = Obj("diamondparent").transform;
		spot.GetComponent<diamondparent>().rarerategrowth = 9f;
		Engine.Step();
		Assert.True(spot.Find("diamondRainbow").gameObject.activeSelf);
		Assert.False(spot.Find("diamondNormal").gameObject.activeSelf);
	}

	[Fact]
	public void TheRedGemDodgesThePlayerThatComesNear()
	{
		Fresh.Start();
		Fresh.Load("Stage_VR_24");
		Transform goal = Obj("ShortVRGoal").transform;
		float x = goal.position.x;
		Begin();
		Assert.Equal(x, goal.position.x);
		// The player falls past it and it runs to the right.
		Engine.Run(2f);
		Assert.True(goal.position.x > x + 2f);
	}

	[Fact]
	public void TheBriefingHiddenAtLoadIsShownWhenTheStageStarts()
	{
		Fresh.Start();
		Assert.True(Engine.LoadScene("Stage_VR_2"));
		GameObject briefing = GameObject.Find("PreviewSkipButton");
		briefing.SetActive(false);
		Engine.Step();
		Assert.True(briefing.activeSelf);
		Begin();
	}

	[Fact]
	public void ACameraWithoutThePreviewScrollStillSetsUpItsFollow()
	{
		Fresh.Start();
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<CameraFollow>();
		CameraMotionManager motion = cam.AddComponent<CameraMotionManager>();
		Assert.Empty(Engine.Exceptions);
		// The default offset was read: moving the camera back to it keeps it.
		motion.SetCameraPositionBelow(false);
		Engine.Run(1f);
		Assert.Equal(new Vector2(0f, 1.97f), cam.GetComponent<CameraFollow>().GetOffset());
	}

	/// <summary>Scrolling leftward, the right wall steps toward the player, no further than the camera's right edge.</summary>
	[Fact]
	public void AnEndlessScrollToTheLeftStepsTheRightWallTowardThePlayer()
	{
		Fresh.Start();
		Fresh.Load("Stage_VR_2");
		// The preview camera (x 80, size 25) sees x 66 to 94; the player is at x 0.
		StageScrollManager.Instance.scrollMode = StageScrollManager.ScrollMode.EndlessVR;
		CommonData.Instance.endlessDirection = CommonData.ENDLESS_DIRECTION_TYPE.LEFT;
		Obj("StageRight").transform.position = new Vector3(90f, 0f, 0f);
		StageScrollManager.Instance.setScrollEnabled(true);
		Engine.Step();
		Assert.Equal(90f - 0.24f, StageScrollManager.Instance.GetFrameSizeRight(), 3);
		Obj("StageRight").transform.position = new Vector3(200f, 0f, 0f);
		Engine.Step();
		Assert.Equal(80f + 25f * 640f / 1136f, StageScrollManager.Instance.GetFrameSizeRight(), 3);
	}
}
