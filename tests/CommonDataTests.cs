/*
 * Tests for the CommonData save singleton and the CSV-loaded tables. Each test begins with
 * Fresh.Start, either directly or through New, and then changes data through CommonData. Reload
 * then drops the singleton so that CommonData.Instance has to rebuild itself from PlayerPrefs,
 * which shows a value was saved and not only held in memory. For the CSV tests, Csv registers a
 * TextAsset under an invented Resources path, and MissionStageData.LoadCsv or StaffRoll.LoadCsv
 * reads it from there. S and R are short aliases for the mission state and clear rank enums.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using S = MissionStageData.MISSION_STATE;
using R = MissionStageData.CLEAR_RANK;

public class CommonDataTests {
	// Drops the singleton, so the next Instance reads the saved PlayerPrefs again.
	static CommonData Reload()
	{
		Fresh.DropCommonData();
		return CommonData.Instance;
	}

	// A text asset at path, as Resources.Load gives it.
	static void Csv(string path, string text)
	{
		TextAsset asset = new TextAsset();
		// The asset's text is written through reflection, because the test sets the property
		// without calling a setter.
		typeof(TextAsset).GetProperty("text").SetValue(asset, text);
		Resources.Register(path, asset);
	}

	static CommonData New()
	{
		Fresh.Start();
		return CommonData.Instance;
	}

	[Fact]
	public void RevealAndBuyInformerSurvivesReload()
	{
		CommonData cd = New();
		cd.AddCurrency(30000);
		cd.RevealInformerMission(1);
		Assert.Equal(S.LOCKED, cd.GetInformerMissionStageData(1).missionState);
		cd.UnlockInformerMission(1);
		cd.UnlockInformerMission(1);	// already open: not charged again
		// The second unlock of an already open stage costs nothing, so exactly one unlockCost is
		// taken from the 30000.
		Assert.Equal(30000 - cd.GetInformerMissionStageData(1).unlockCost, cd.currency);

		cd = Reload();
		Assert.Equal(S.UNLOCKED, cd.GetInformerMissionStageData(1).missionState);
		// The value 10000 after the reload means informer stage 1 costs 20000, and the reduced
		// balance was saved.
		Assert.Equal(10000, cd.GetCurrency());

		// Challenge stages open for free and charge per play; currency stays within 0..MAX.
		cd.UnlockAllChallengeMission();
		Assert.True(cd.IsRevealedChallengeMission());
		cd.SetCurrentChallengeMissionStage(1);
		cd.ChallengeModeCostDiamond();
		// One play of challenge stage 1 cost 2000, taking the balance from 10000 to 8000.
		Assert.Equal(8000, cd.currency);
		cd.AddCurrency(-20000);
		// The sum would be 8000 - 20000 = -12000, which is clamped to 0.
		Assert.Equal(0, cd.currency);
		cd.AddCurrency(Wire.Define.MAX_CURRENCY + 5);
		// Starting from 0, adding MAX_CURRENCY + 5 is clamped to MAX_CURRENCY, and the clamped
		// value is what gets saved.
		Assert.Equal(Wire.Define.MAX_CURRENCY, Reload().currency);
	}

	[Fact]
	public void StageStatusIsSavedAsStateScoreRank()
	{
		CommonData cd = New();
		cd.SetCurrentInformerMissionStage(0);
		cd.saveStageStatus(S.CLEARED, 120, MissionStageData.CLEAR_RANK.S);
		// Stage index 0 is saved under Stage_Informer_1 as state, score and rank: CLEARED is
		// written as 4, the score as 120 and rank S as 4.
		Assert.Equal("4,120,4", PlayerPrefs.GetString("Stage_Informer_1"));

		cd = Reload();
		Assert.True(cd.IsSpecifiedMissionCleared("Stage_Informer_1"));
		Assert.Equal(1, cd.GetClearStageCount());
		Assert.Equal(MissionStageData.CLEAR_RANK.S, cd.GetInformerMissionStageData(0).clearRank);

		// A line without the 18 columns is refused.
		Csv("Test/Bad", "0,mission:vrName,1,Stage_VR_2");
		// LoadCsv refuses the four-column line by throwing a plain System.Exception, whose message
		// names the bad column count.
		Assert.Contains("invalid column num", Assert.Throws<System.Exception>(() => MissionStageData.LoadCsv("Test/Bad")).Message);
	}

	[Fact]
	public void GrowthLevelsUpWithCarryOverAndIsSaved()
	{
		CommonData cd = New();
		// 50 points are below the 100 needed for level 2, so there is no level-up and the call
		// returns false.
		Assert.False(cd.AddGrowthPoint(50));
		Assert.True(cd.AddGrowthPoint(400));	// 450: level 2 costs 100, level 3 costs 200
		Assert.Equal(3, cd.GetPlayerLevel());
		// The carry-over is 450 - 100 - 200 = 150.
		Assert.Equal(150, cd.GetCurrentGrowthPoint());
		Assert.Equal(2, cd.GetGrowthData().lifeLevel);	// table row 2
		Assert.Equal(2, cd.GetGrowthData().actionLevel);

		cd = Reload();
		Assert.Equal(3, cd.GetPlayerLevel());
		Assert.Equal(150, cd.GetCurrentGrowthPoint());
		// At this level the fever time is twice the magnet time.
		Assert.Equal(cd.getMagnetTime() * 2, cd.getFeverTime());
	}

	[Fact]
	public void MissionSeriesUnlockTheirVRStages()
	{
		CommonData cd = New();
		Assert.Equal(5, Wire.Define.missionSeriesList.Count);
		// Series 1 unlocks VR stages 6 through 10, leaves stage 11 unrevealed and charges no
		// diamonds.
		Wire.Define.missionSeriesList[1].UnlockMissions();
		Assert.Equal(S.UNLOCKED, cd.GetVRMissionStageData(6).missionState);
		Assert.Equal(S.UNLOCKED, cd.GetVRMissionStageData(10).missionState);
		Assert.Equal(S.UNREVEALED, cd.GetVRMissionStageData(11).missionState);
		Assert.Equal(0, cd.currency);
	}

	[Fact]
	public void EventControllerPicksTheNextEvent()
	{
		CommonData cd = New();
		EventController ec = new GameObject("EventController").AddComponent<EventController>();
		// When no event is completed, the first event is picked.
		Assert.Equal("Event_00", ec.GetEventSceneName());

		ec.SetEventCompletedByEventId(0);
		cd.missionMode = CommonData.MISSION_MODE_TYPE.SHORT_VR;
		// Once event 0 is done and the mode is SHORT_VR, Event_01 is next.
		Assert.Equal("Event_01", ec.GetEventSceneName());

		// Several hold: the lowest id wins, and id 10 plays Event_20.
		cd.missionMode = CommonData.MISSION_MODE_TYPE.ENDRESS;
		// Holding exactly informer stage 0's unlock cost is enough for Event_04 to be picked.
		cd.AddCurrency(cd.GetInformerMissionStageData(0).unlockCost);
		Assert.Equal("Event_04", ec.GetEventSceneName());
		cd.SetCurrentInformerMissionStage(0);
		cd.saveStageStatus(S.CLEARED, 0, MissionStageData.CLEAR_RANK.C);
		ec.SetEventCompletedByEventId(4);
		Assert.Equal("Event_20", ec.GetEventSceneName());
		// SetEventCompleted without an id marks the event picked last, id 10, as completed.
		ec.SetEventCompleted();
		Assert.True(ec.IsEventCompleted(10));
	}

	[Fact]
	public void TreasureStockIsSavedPerTreasure()
	{
		Fresh.Start();
		HomeSceneData home = Engine.CreatePrefab("HomeSceneData").AddComponent<HomeSceneData>();
		Assert.Equal(12, home.treasureStockGet().Length);
		home.treasureStockSet(HomeSceneData.TREASURE.CROWN);
		// The save holds one comma-separated 0 or 1 entry for each of the 12 treasures.
		Assert.Equal("1,0,0,0,0,0,0,0,0,1,0,0", PlayerPrefs.GetString(HomeSceneData.TREASURE_KEY));
		Assert.False(home.IsCompleteAllTreasure());
		home.AllTreasureStocked();
		Assert.True(home.IsCompleteAllTreasure());
		// AllTreasureStocked leaves PINO at 0, yet IsCompleteAllTreasure still holds.
		Assert.Equal("0", home.treasureStockGet()[(int)HomeSceneData.TREASURE.PINO]);
	}

	[Fact]
	public void EachRankReadsItsOwnColumn()
	{
		Fresh.Start();
		// The last nine columns are remain times for S, A, B and C plus a fifth value, then points
		// for S to C. Rank A, for example, reads 30 and 300.
		Csv("Test/Ranks", "0,mission:vrName,1,Stage_VR_2,2,0,-,0,,40,30,20,10,5,400,300,200,100");
		MissionStageData d = MissionStageData.LoadCsv("Test/Ranks")[0];
		R[] ranks = { R.NONE, R.C, R.B, R.A, R.S };
		// Rank NONE gives -1 for both the remain time and the points.
		Assert.Equal(new[] { -1, 10, 20, 30, 40 }, ranks.Select(d.GetNormaRemainTime));
		Assert.Equal(new[] { -1, 100, 200, 300, 400 }, ranks.Select(d.GetRankPoint));
	}

	[Fact]
	public void StaffRollReadsCategoryIndexAndNameAndRefusesAnotherColumnCount()
	{
		Fresh.Start();
		// Both CRLF and LF end a line, and the trailing newline adds no record; each line is
		// category:index,name.
		Csv("Test/Staff", "art:0,Ann\r\nart:1,Bob\n");
		System.Collections.Generic.List<StaffRoll> staff = StaffRoll.LoadCsv("Test/Staff");
		Assert.Equal(2, staff.Count);
		Assert.Equal(new object[] { "art", 1, "Bob" }, new object[] { staff[1].staffCategory, staff[1].index, staff[1].staffName });
		Csv("Test/BadStaff", "art:0,Ann\nart:1,Bob,Carl");
		// The three-column line is the second one, and it is reported as lineNum=1 because lines
		// are counted from 0.
		Assert.Contains("lineNum=1", Assert.Throws<System.Exception>(() => StaffRoll.LoadCsv("Test/BadStaff")).Message);
	}
}
