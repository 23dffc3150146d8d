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

	/// <summary>Loads the stage, taps the briefing and waits until the player is dispatched.</summary>
	static void Play(string scene)
	{
		Fresh.Load(scene);
		Tap("PreviewSkipButton");
		Engine.Run(3f);
		Assert.True(CameraMotionManager.Instance.IsScrollDone());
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

	[Fact]
	public void DiamondsRaiseTheScoreAndARequiredStageClearsAtItsCount()
	{
		Fresh.Start();
		Play("Stage_VR_2");
		for (int i = 1; i <= 4; i++) {
			Touch("diamond" + i);
		}
		Assert.Equal(4, Score.Scorepoint);
		Assert.False(ClearJudge.IsStageEnded());
		Touch("diamond5");
		Assert.True(ClearJudge.IsStageEnded());
		Assert.Equal(ClearJudge.FLAG.STAGE_CLEAR, ClearJudge.Clearflag);
	}

	[Fact]
	public void TheResultSavesClearedWithScoreAndRankAndPaysPointsAndDiamonds()
	{
		Fresh.Start();
		Play("Stage_VR_2");
		for (int i = 1; i <= 5; i++) {
			Touch("diamond" + i);
		}
		Engine.Run(10f);
		// CLEARED, score 5, rank S: more than 30 s were left
		Assert.Equal("4,5,4", PlayerPrefs.GetString("Stage_VR_2"));
		Assert.Equal("S", Obj("RankText").GetComponent<Text>().text);
		Assert.Equal(5, CommonData.Instance.GetCurrency());
		Assert.True(CommonData.Instance.GetPlayerLevel() > 1 || CommonData.Instance.GetCurrentGrowthPoint() > 0);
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

	[Fact]
	public void AnInformerStageGoalBeatsTheBossAndClearsWithItsTreasure()
	{
		Fresh.Start();
		Play("Stage_Informer_2");
		foreach (string d in new[] { "diamond1", "diamond2", "diamond3", "diamondEX" }) {
			Touch(d);
		}
		Assert.True(StageInstantiator.Instance.IsNormaCleared());
		Touch("EndlessGoal");
		Engine.Run(8f);
		Assert.Equal("Black Cat Statue", Obj("TreasureText").GetComponent<Text>().text);
		Assert.StartsWith("4,", PlayerPrefs.GetString("Stage_Informer_2"));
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
	}
}
