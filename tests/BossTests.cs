using UnityEngine;
using Xunit;

/// <summary>The guarded bosses of the scrolling stages, played through the host's commands.</summary>
public class BossTests
{
	static void Do(params string[] lines)
	{
		foreach (string line in lines) {
			Program.Command(line.Split(' '));
		}
	}

	/// <summary>Loads the stage, starts it and collects the norm of eight: the boss comes.</summary>
	static void ToBoss(string scene)
	{
		Fresh.Start();
		Fresh.Load(scene);
		Do("tap PreviewSkipButton", "wait 3", "touch diamond1", "touch diamond2", "touch diamond3", "touch diamondEX");
		Assert.True(StageInstantiator.Instance.IsNormaCleared());
	}

	[Fact]
	public void TheGrassDomeGuardsTheGoalUntilTheThirdStarHitAndItsFirstHitOpensTheTalk()
	{
		ToBoss("Stage_Informer_6");
		GameObject talk = StageInstantiator.Instance.stackEvent;
		// Without the star the dome takes no hit.
		Do("touch Grass", "touch EndlessGoal");
		Assert.False(talk.activeSelf);
		Do("touch star", "touch Grass", "wait 3");
		Assert.True(talk.activeSelf);
		Assert.False(StarSwitch.Instance.IsStarState());
		Assert.Equal(0f, Time.timeScale);
		Do("tap", "wait 2", "tap", "wait 1", "touch EndlessGoal");
		Assert.Equal(1f, Time.timeScale);
		Do("wait 12", "touch star", "touch Grass", "touch EndlessGoal");
		Assert.False(ClearJudge.IsStageEnded());
		Do("wait 15", "touch star", "touch Grass", "touch EndlessGoal");
		Assert.Equal(ClearJudge.FLAG.STAGE_CLEAR, ClearJudge.Clearflag);
	}

	[Fact]
	public void TheRobotShieldBreaksAtTheSecondStarHitAndAHitRestartsItsPlasmaHidden()
	{
		ToBoss("Stage_Informer_7");
		Animator shield = GameObject.Find("RobotShield").GetComponent<Animator>();
		Do("touch RobotShield", "touch star", "touch RobotShield", "wait 1");
		Assert.Equal(new[] { "Damage" }, shield.triggers);
		Do("wait 12", "touch star", "touch RobotShield", "wait 1");
		Assert.Equal(new[] { "Damage", "Break" }, shield.triggers);
		// Hidden for the reset time and the hidden interval after the hit, then it hurts.
		int life = Life.Instance.GetLifePoint();
		Do("touch ShieldPlasma");
		Assert.Equal(life, Life.Instance.GetLifePoint());
		Do("wait 3.5", "touch ShieldPlasma");
		Assert.Equal(life - 1, Life.Instance.GetLifePoint());
	}
}
