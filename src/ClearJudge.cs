using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// How the stage ended (static) and the result screen on the stage object "Clearjudge". The game
/// managers send it "Stageclear" after a clear and after a game over alike; Clearflag tells them
/// apart. Awake starts a stage afresh: not ended, no failure, score 0.
/// </summary>
public class ClearJudge : MonoBehaviour {

	public enum FLAG {
		STAGE_CLEAR,	// no failure: stays so while the stage runs, and after a clear
		STAGE_FAILED,
	}

	public static FLAG Clearflag = FLAG.STAGE_CLEAR;
	private static bool stageEnded = false;

	private bool levelUp;

	public static void StageClear () {
		Clearflag = FLAG.STAGE_CLEAR;
		stageEnded = true;
	}

	public static void StageFailed () {
		Clearflag = FLAG.STAGE_FAILED;
		stageEnded = true;
	}

	public static bool IsStageEnded () {
		return stageEnded;
	}

	void Awake () {
		Clearflag = FLAG.STAGE_CLEAR;
		stageEnded = false;
		Score.Scorepoint = 0;
	}

	public void Stageclear () {
		if (Clearflag == FLAG.STAGE_FAILED) {
			transform.Find("FailedPanel").gameObject.SetActive(true);
			SoundManager.Instance.PlaySE(SoundManager.Instance.SE_FAIL);
			return;
		}
		CommonData data = CommonData.Instance;
		MissionStageData stage = data.GetCurrentPlayingStage();
		bool endless = data.IsEndlessStageMode();
		bool ranking = endless && EndlessGameManager.Instance.isRankingMode;
		int score = Score.Scorepoint;

		// Rank: the best one whose norm is met, C at least. The ranking stage (its time always runs
		// out) ranks by score, the others by the time left.
		MissionStageData.CLEAR_RANK rank = MissionStageData.CLEAR_RANK.C;
		for (int i = (int)MissionStageData.CLEAR_RANK.S; i > (int)MissionStageData.CLEAR_RANK.C; i--) {
			MissionStageData.CLEAR_RANK r = (MissionStageData.CLEAR_RANK)i;
			if (ranking ? score >= Wire.Define.rankingStageRankCriteria[i - 1]
			            : Limit.Instance.GetRemainTime() >= stage.GetNormaRemainTime(r)) {
				rank = r;
				break;
			}
		}

		int point = stage.GetRankPoint(rank);
		if (stage.missionState != MissionStageData.MISSION_STATE.CLEARED) {
			point += stage.firstClearPoint;
		}
		int best = Mathf.Max(score, stage.hiScore);
		data.saveStageStatus(MissionStageData.MISSION_STATE.CLEARED, best, rank > stage.clearRank ? rank : stage.clearRank);
		levelUp = data.AddGrowthPoint(point);
		data.AddCurrency(score);

		Transform panel = transform.Find("ClearPanel");
		panel.gameObject.SetActive(true);
		int treasureId = -1;
		int total;
		if (endless) {
			EndlessGameManager manager = EndlessGameManager.Instance;
			total = manager.getTotalDiamond();
			if (manager.IsBossMode()) {
				treasureId = manager.GetTreasureId();
			}
		} else {
			ShortVRGameManager manager = ShortVRGameManager.Instance;
			total = manager.GetTotalDiamondPoint();
			if (manager.clearCondition.conditionType == ClearCondition.CONDITION_TYPE.CHALLENGE) {
				treasureId = manager.GetTreasureId();
			}
			// Completes a series whose missions are all cleared now, and pays its reward.
			MissionSeries series = manager.GetClearedMissionSeries();
			if (series != null) {
				data.AddCurrency(series.rewardDiamond);
				showText(panel, "SeriesText", series.seriesName + " +" + series.rewardDiamond);
			}
		}
		// The treasure won goes into the stock that Home shows.
		if (treasureId >= 0) {
			HomeSceneData.Instance.treasureStockSet((HomeSceneData.TREASURE)treasureId);
			showText(panel, "TreasureText", endless ? EndlessGameManager.Instance.GetTreasureName(treasureId) : ShortVRGameManager.Instance.GetTreasureName(treasureId));
		}
		showText(panel, "TotalText", total.ToString());
		showText(panel, "BestText", best.ToString());
		GameObject rankingButton = StageRankingButton.Create(panel);
		if (rankingButton != null) {
			rankingButton.SetActive(true);
		}
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_CLEAR);

		// Score counts up, then the rank shows, then the growth points count up, then the level-up.
		Text rankText = panel.Find("RankText").GetComponent<Text>();
		CountUpAnimation pointCount = panel.Find("PointText").GetComponent<CountUpAnimation>();
		panel.Find("ScoreText").GetComponent<CountUpAnimation>().ExecAnimationByDuration(0, score, 1f, () => {
			rankText.text = rank.ToString();
			SoundManager.Instance.PlaySE(SoundManager.Instance.SE_RANK);
			pointCount.ExecAnimationByDuration(0, point, 1f, OnPointCounted);
		});
	}

	private void OnPointCounted () {
		if (levelUp) {
			transform.Find("LvUpPopUp").GetComponent<LvUpPopUp>().Open();
			SoundManager.Instance.PlaySE(SoundManager.Instance.SE_LEVEL_UP);
		}
	}

	private static void showText (Transform panel, string name, string text) {
		Text t = panel.Find(name).GetComponent<Text>();
		t.text = text;
		t.gameObject.SetActive(true);
	}

	// Failure screen: retry with the star on from the start (the flag is read in the new scene).
	public void BoostRetry () {
		CommonData.Instance.pushedBoostRetryButton = true;
		GameObject.Find("Pause").GetComponent<Pause>().Retrydo();
	}
}
