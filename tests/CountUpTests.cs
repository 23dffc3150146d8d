/*
 * Checks that CountUpAnimation writes a rising number into its Text over the given duration, stops
 * at the target value and calls the completion callback exactly once.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CountUpTests
{
	[Fact]
	public void CountsUpOverItsDurationThenCompletesOnce()
	{
		Fresh.Start();
		GameObject go = new GameObject("Score");
		Text text = go.AddComponent<Text>();
		CountUpAnimation anim = go.AddComponent<CountUpAnimation>();
		Kit.Set(anim, "text", text);
		int completed = 0;
		anim.ExecAnimationByDuration(0, 100, 2f, () => completed++);
		Engine.Run(1f);
		int half = int.Parse(text.text);
		Assert.InRange(half, 40, 55);
		Engine.Run(1.5f);
		Assert.Equal("100", text.text);
		Assert.Equal(1, completed);
	}
}
