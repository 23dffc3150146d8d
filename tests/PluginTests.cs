/*
 * Tests that drive the game's tweened components frame by frame with Engine.Run, then check
 * positions, scales, flags and Time.timeScale at chosen moments. Each test starts from
 * Fresh.Start, builds its objects in code and wires private fields through Kit.Set before time
 * advances. Assertions use ranges where a value is read mid-tween.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's own tweened parts (moves, pop-ups, balloons), over frames.</summary>
public class PluginTests
{
	[Fact]
	public void HorizontallMovePingPongsToItsXAndBack()
	{
		Fresh.Start();
		GameObject go = new GameObject("Lift");
		go.transform.localPosition = new Vector3(1f, 2f, 0f);
		HorizontallMove move = go.AddComponent<HorizontallMove>();
		move.x = 4f;
		move.time = 1f;
		Engine.Run(0.5f);
		// Halfway through the one-second move from x 1 toward x 4, x should be near the midpoint
		// 2.5.
		Assert.InRange(go.transform.localPosition.x, 2.4f, 2.6f);
		Engine.Run(0.5f);
		Assert.InRange(go.transform.localPosition.x, 3.95f, 4f);
		Engine.Run(1f);
		// A further full second brings x back to its start of 1, so the move turns around instead
		// of restarting.
		Assert.InRange(go.transform.localPosition.x, 1f, 1.05f);
		Engine.Run(0.5f);
		Assert.InRange(go.transform.localPosition.x, 2.4f, 2.6f);
		// The move tweens only x, so y stays at 2.
		Assert.Equal(2f, go.transform.localPosition.y);
	}

	[Fact]
	public void LvUpPopUpOpenScalesItsBoardIn()
	{
		Fresh.Start();
		CommonData.Instance.GetGrowthData().playerLevel = 3;
		GameObject popup = Kit.UI("LvUpPopUp");
		GameObject back = Kit.UI("Back", popup);
		GameObject[] boards = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			boards[i] = Kit.UI("Board" + i, back);
			Kit.Label("Level", boards[i]);
			Kit.Label("Description", boards[i]);
		}
		LvUpPopUp lvUp = popup.AddComponent<LvUpPopUp>();
		Kit.Set(lvUp, "balloonText", Kit.Label("BalloonText", popup));
		Kit.Set(lvUp, "boardList", boards);
		// The popup starts inactive, so Open is tested from the closed state.
		popup.SetActive(false);

		lvUp.Open();
		// Open sets Back to half scale at once, and 0.6 s later it has grown to full size.
		Assert.Equal(0.5f, back.transform.localScale.x);
		Engine.Run(0.6f);
		Assert.Equal(new Vector3(1f, 1f, 1f), back.transform.localScale);
		Assert.True(lvUp.IsOpen());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void OnCompleteCallsItsTargetWithItsParameterOnceArrived()
	{
		Fresh.Start();
		GameObject balloon = new GameObject("Balloon");
		StackEvent stack = new GameObject("StackEvent").AddComponent<StackEvent>();
		stack.enabled = false;
		Kit.Set(stack, "balloonObj", balloon);
		Time.timeScale = 0.5f;

		stack.BalloonGetout(); // oncomplete setTimeScale, oncompleteparams 1f, oncompletetarget its object
		Engine.Run(0.3f);
		Assert.True(balloon.transform.localPosition.x > -700f);
		Assert.False(stack.anyFlag);
		// Midway the completion has not fired yet: the flag is still false and the time scale is
		// still 0.5.
		Assert.Equal(0.5f, Time.timeScale);
		Engine.Run(0.3f);
		Assert.Equal(-801f, balloon.transform.localPosition.x, 3);
		Assert.True(stack.anyFlag);
		Assert.Equal(1f, Time.timeScale);
		Time.timeScale = 0.5f;
		// Setting 0.5 again and running on shows the callback fires only once.
		Engine.Run(0.5f);
		Assert.Equal(0.5f, Time.timeScale);
	}

	[Fact]
	public void StackEventBalloonComesInWhileTimeStandsStill()
	{
		Fresh.Start();
		GameObject balloon = new GameObject("Balloon");
		GameObject informer = new GameObject("Informer", typeof(Image));
		Kit.Set(informer.AddComponent<Infomer>(), "infomerSign", new Sprite[] { new Sprite() });
		StackEvent stack = new GameObject("StackEvent").AddComponent<StackEvent>();
		Kit.Set(stack, "explanation", new GameObject("Explanation", typeof(Text)));
		Kit.Set(stack, "balloonObj", balloon);
		Kit.Set(stack, "informerObj", informer);
		Kit.Set(stack, "stacks", new StackEvent.Stack[] { new StackEvent.Stack { description = "stage:labelLimit" } });
		// With a time scale of 0, the balloon and informer must still reach their x while game
		// time stands still.
		Time.timeScale = 0f;

		Engine.Run(0.6f);
		Assert.Equal(278f, balloon.transform.localPosition.x, 3);
		Assert.Equal(276f, informer.transform.localPosition.x, 3);
		Assert.True(stack.anyFlag);
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(Engine.Exceptions);
	}
}
