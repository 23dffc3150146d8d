using System;

/// <summary>
/// Diamond score of the stage being played; ClearJudge sets it back to 0 when a stage starts.
/// </summary>
public static class Score {

	public static int Scorepoint = 0;

	// A single handler: each stage's game manager assigns its own.
	public static Action<int> OnScoreChange;

	public static void incrementScore (int point) {
		Scorepoint += point;
		if (OnScoreChange != null) {
			OnScoreChange(point);
		}
	}
}
