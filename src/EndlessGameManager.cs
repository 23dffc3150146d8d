/*
 * Runs one endless, ranking or boss stage from setup to its end. Awake picks the mission mode and
 * score handler, fills the mission briefing and hides the side animations; play then begins
 * through ReadyForStart and DispatchPlayer. Score changes go to whichever handler
 * InitializeMissionMode assigned. execStageClear, execTimeUp and execGameOver are the public ways
 * to end the stage, and the shared stageEnd flag lets only the first of them run. A timed
 * coroutine then plays effects and sends Stageclear to Canvas/Clearjudge, while ReturnToHome and
 * OnTransitionEndToHomeEffect form a separate two-step exit to a home scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Wire;

public class EndlessGameManager : MonoBehaviour
{
	/// <summary>
	/// Set true by InitializeMissionMode when the loaded scene is Stage_Informer_1; it is public,
	/// so it can also be set from the Inspector.
	/// </summary>
	public bool isRankingMode = false;		// ランキングモードまたは無限モード

	[SerializeField]
	private int stageIndex;					// ステージ番号

	[SerializeField]
	private GameObject playerObj;			// プレイヤーオブジェクト
	private PlayerCat player;

	[SerializeField]
	private bool bossMode = false;

	/// <summary>
	/// Read from a ClearCondition component on this same GameObject; it is null if there is none,
	/// and then getTotalDiamond returns -1.
	/// </summary>
	private ClearCondition clearCondition;	// クリア条件

	[SerializeField]
	private HomeSceneData.TREASURE treasureId;

	/// <summary>
	/// Set by ReadyForStart and reported by IsCompletedReadyForStart; nothing else here reads it.
	/// </summary>
	private bool isReady = false;

	// 開始位置演出
	private GameObject startPosEff = null;

	// 画面横に表示されるアニメーション
	[SerializeField]
	private GameObject timeupAnimation = null;
	[SerializeField]
	private GameObject completeAnimation = null;

	// シーンチェンジ演出
	[SerializeField]
	private WipeOut wipeOut = null;

	// ステージ情報UI
	[SerializeField]
	private GameObject missionBriefing;        // ミッションブリーフィング
	Text descStage;
	Text descTime;
	Text descClearCondition;
	Image treasureImage;                       // メインUIは、キャラクターの絵を表示

    // ボスを含んだステージクリア時のトランジション用
    [SerializeField]
    private EMTransition transition1;
    [SerializeField]
    private EMTransition transition2;
    /// <summary>
    /// Scene name saved by ReturnToHome and loaded when OnTransitionEndToHomeEffect is called.
    /// </summary>
    private string nextHomeScene;

    // ステージクリア処理実行中
    private bool stageEnd;

	/// <summary>
	/// Only the first EndlessGameManager to wake becomes the instance; later ones keep running, but
	/// Instance does not return them.
	/// </summary>
	private static EndlessGameManager _instance = null;
	public static EndlessGameManager Instance {
		get {
			return _instance;
		}
	}

	void Awake() {
		if (!_instance) {
			_instance = this;
		}

		wipeOut.SetUp();

		// Must run before the briefing block, which calls clearCondition.GetDescription; it also
		// installs Score.OnScoreChange.
		InitializeMissionMode();

		// 挑戦ミッション or インフォーマーミッション
		if (Application.loadedLevelName == "Stage_Challenge_5") {
			// Only the scene named Stage_Challenge_5 is treated as a challenge stage and charged
			// diamonds; every other scene registers stageIndex as an informer stage.
			CommonData.Instance.SetCurrentChallengeMissionStage(stageIndex);
			CommonData.Instance.ChallengeModeCostDiamond();
		} else {
			CommonData.Instance.SetCurrentInformerMissionStage(stageIndex);
		}

		player = playerObj.GetComponent<PlayerCat>();

		// ステージ情報
		if (missionBriefing != null)
		{
			// The briefing must have children named descriptionStage, descriptionTime and
			// descriptionClearCondition with Text components; only treasureImage may be absent.
			descStage = missionBriefing.transform.Find("descriptionStage").GetComponent<Text>();
			descTime = missionBriefing.transform.Find("descriptionTime").GetComponent<Text>();
			descClearCondition = missionBriefing.transform.Find("descriptionClearCondition").GetComponent<Text>();

			Transform wk = missionBriefing.transform.Find("treasureImage");
			if (wk != null) {
				treasureImage = wk.GetComponent<Image>();
				if (bossMode) {
					// treasureId is cast to an index for GetTreasureImagePath, and an index of 12
					// or more gives an empty path.
					treasureImage.sprite = CacheLoader.LoadSprite(GetTreasureImagePath((int)treasureId));
				} else {
					treasureImage.gameObject.SetActive(false);
				}
			}

			// 挑戦ミッションorインフォーマーミッション
			descStage.text = CommonData.Instance.getStageName();

			// 制限時間
			descTime.text = Wire.Util.Localize("stage:labelLimit") + "\n" + Limit.Instance.maxLimitTime;

			// クリア条件の表示。設定されていないときは表示しない。
			string condDesc = clearCondition.GetDescription();
			// A null or empty description leaves the field blank rather than showing the label on
			// its own.
			if (condDesc != null && condDesc != string.Empty) {
				condDesc = Wire.Util.Localize("stage:labelClearCondition") + "\n" + condDesc;
			}
			descClearCondition.text = condDesc;
		}

		// Both side animations start hidden; execTimeUp shows the time-up one, and the complete
		// one appears only during the endless clear.
		if (timeupAnimation != null) {
			timeupAnimation.SetActive(false);
		}

		if (completeAnimation != null) {
			completeAnimation.SetActive(false);
		}

	}

	void Start()
    {
        // The transitions stay hidden until playTransitionToHomeEffect turns them on.
        transition1.gameObject.SetActive(false);
        transition2.gameObject.SetActive(false);
    }

	/// <summary>
	/// Score.OnScoreChange is assigned, not added to, so the ranking check below replaces the
	/// handler chosen by bossMode. Example: in Stage_Informer_1 with bossMode false, the handler
	/// ends as OnScoreChangeForRanking and the mode stays ENDRESS.
	/// </summary>
	protected virtual void InitializeMissionMode()
	{
		if (bossMode) {
			CommonData.Instance.missionMode = CommonData.MISSION_MODE_TYPE.BOSS;
			clearCondition = GetComponent<ClearCondition>();
			Score.OnScoreChange = OnScoreChangeForBossCheck;
		} else {
			// 無限モード、ランキングモード
			CommonData.Instance.missionMode = CommonData.MISSION_MODE_TYPE.ENDRESS;
			clearCondition = GetComponent<ClearCondition>();
			Score.OnScoreChange = OnScoreChangeForEndless;
		}

		// ランキングモードのとき、ランキングモード用ScoreChangeに置き換える
		if (Application.loadedLevelName == "Stage_Informer_1") {
			Score.OnScoreChange = OnScoreChangeForRanking;
			isRankingMode = true;
		}
	}

	public void ReadyForStart()
	{
		// SendMessage reaches the camera object by method name, so a SetFollowEnabled method must
		// exist there; by default a missing receiver logs an error.
		Camera.main.gameObject.SendMessage("SetFollowEnabled", true);
		this.isReady = true;
	}

	public void DispatchPlayer()
	{
        player.GetComponent<PlayerCatEndless>().DispatchPlayer();
		// The coroutine is started by its name string, so renaming execScroll breaks this call;
		// scrolling starts one second after dispatch.
		StartCoroutine("execScroll", 1.0f);
	}

	// ランキングモードに設定したスコアチェンジ処理
	void OnScoreChangeForRanking(int coin)
	{
		// A score change clears the stage only when the condition type is INFINITY, IsNormaCleared
		// is false and the timer has run out.
		if (clearCondition.conditionType == ClearCondition.CONDITION_TYPE.INFINITY &&
			StageInstantiator.Instance.IsNormaCleared() == false &&
			Limit.Instance.isTimeUp == true) {
			execStageClear();
		}
	}

	// ボスチェック専用スコアチェンジ処理
	void OnScoreChangeForBossCheck(int coin)
	{
		// Reaching the required score dispatches the boss instead of clearing; the clear itself
		// comes through execStageClear from elsewhere, such as EndlessGoal.
		if (clearCondition.conditionType == ClearCondition.CONDITION_TYPE.REQUIRED &&
			StageInstantiator.Instance.IsNormaCleared() == false &&
			Score.Scorepoint >= clearCondition.requiredDiamond) {
			StageInstantiator.Instance.DispatchBoss();
		}
	}

	// 無限モードに設定したスコアチェンジ処理
	void OnScoreChangeForEndless(int coin)
	{
		// Example: with requiredDiamond 30, the change that brings Score.Scorepoint to 30 or more
		// clears the stage; any other condition type never clears here.
		if (clearCondition.conditionType == ClearCondition.CONDITION_TYPE.REQUIRED) {
			if (ClearJudge.IsStageEnded() == false &&
                Score.Scorepoint >= clearCondition.requiredDiamond) {
				execStageClear();
			} else if (ClearJudge.IsStageEnded() == false &&
			           isRankingMode == true &&
			           Limit.Instance.isTimeUp == true) {
				execStageClear();
			}
		}
	}

	/// <summary>
	/// Returns the required score, or -1 when no ClearCondition component was found.
	/// </summary>
	public int getTotalDiamond()
	{
		if (clearCondition != null) {
			return clearCondition.requiredDiamond;
		}
		return -1;
	}

	/// <summary>
	/// 外部からステージクリアを実行する
	/// </summary>
	public void execStageClear()
	{
		// 二重ステージクリア処理防止！
		if (stageEnd == true) {
			return;
		}
		// The flag is set before any effect starts. It is shared with execGameOver and execTimeUp,
		// so the first end path wins and later calls return at once.
		stageEnd = true;

		// タイマー停止、記録保存
		if (Limit.Instance != null) {
			// The score is saved and sent only when a Limit instance exists, and only after the
			// timer has stopped.
			Limit.Instance.limitTimeStop();
			Ranking.SaveAndSend( Score.Scorepoint );
		}
		Camera.main.gameObject.SendMessage("setScrollEnabled", false);

		// 「無限」モード or 「道中挑戦」モード分岐
		if (CommonData.Instance.missionMode == CommonData.MISSION_MODE_TYPE.ENDRESS) {
			// ENDRESS runs the endless clear sequence and any other mode, here BOSS, runs the
			// mission one; both coroutines are started by name.
			StartCoroutine("processEndlessStageClear");
		} else {
			StartCoroutine("processStageClear");
		}
	}

	/// <summary>
	/// エンドレスモード、ランキングモード用ステージクリア処理
	/// </summary>
	IEnumerator processEndlessStageClear()
	{
        // Timeline: effects start at 0 s, the player is marked cleared at 2 s, the wipe plays and
        // the complete banner hides at 3 s, and the result UI is called at 5 s.
        ClearJudge.StageClear();

        CameraMotionManager.Instance.MoveToClearPosition();
		player.SetNoReceivedDamageForCleared( true );
		player.ShowClearEffect();
		if (completeAnimation != null) {
			completeAnimation.SetActive(true);
		}
		yield return new WaitForSeconds(2.0f);
		player.SetStageCleared(true);
		yield return new WaitForSeconds(1.0f);
		wipeOut.Activate();
		if (completeAnimation != null) {
			completeAnimation.SetActive(false);
		}
		yield return new WaitForSeconds( 2.0f );
        // A GameObject at Canvas/Clearjudge must exist when the wait ends; otherwise clearUI is
        // null and SendMessage throws.
        GameObject clearUI = GameObject.Find("Canvas/Clearjudge");
        clearUI.SendMessage("Stageclear");
	}

	/// <summary>
	/// ミッションモード用ステージクリア処理
	/// </summary>
	IEnumerator processStageClear()
	{
        // Uses the same timing as the endless clear but has no completion banner or wipe; the two
        // waits after SetStageCleared add up to 3 s before the result UI.
        ClearJudge.StageClear();

        CameraMotionManager.Instance.MoveToClearPosition();
		player.SetNoReceivedDamageForCleared( true );
		player.ShowClearEffect();
		yield return new WaitForSeconds(2.0f);
		player.SetStageCleared(true);
		yield return new WaitForSeconds(1.0f);
		yield return new WaitForSeconds( 2.0f );

        // ステージクリアUI表示
        GameObject clearUI = GameObject.Find("Canvas/Clearjudge");
        clearUI.SendMessage("Stageclear");
	}

	/// <summary>
	/// 時間切れ、ゲームオーバー処理
	/// </summary>
	public void execTimeUp()
	{
		// Checked here as well so the time-up banner does not appear once a clear has begun;
		// execGameOver then sets stageEnd.
		if (stageEnd) {
			return;
		}

		if (timeupAnimation != null) {
			timeupAnimation.SetActive(true);
		}
		execGameOver();
	}

	/// <summary>
	/// キャラのHPが0になったときなどのゲームオーバー処理
	/// </summary>
	public void execGameOver()
	{
		if (stageEnd) {
			return;
		}
		stageEnd = true;

		// Unlike execStageClear, this path saves no score.
		if (Limit.Instance != null) {
			Limit.Instance.limitTimeStop();
		}
		Camera.main.gameObject.SendMessage("setScrollEnabled", false);
		StartCoroutine("processGameOver");
	}

	IEnumerator processGameOver()
	{
        ClearJudge.StageFailed();

		// WaitForSeconds counts scaled time, so at timeScale 0.5 each 1 s wait lasts about 2 real
		// seconds. That gives about 2 s of slow motion, then the wipe, then about 2 s more before
		// normal speed returns.
		Time.timeScale = 0.5f;
		yield return new WaitForSeconds(1.0f);
		wipeOut.Activate();
		yield return new WaitForSeconds(1.0f);
		Time.timeScale = 1.0f;

        // The failure path sends the same Stageclear message to Canvas/Clearjudge;
        // ClearJudge.StageFailed was called at the start.
        GameObject clearUI = GameObject.Find("Canvas/Clearjudge");
        clearUI.SendMessage("Stageclear");
	}

	IEnumerator execScroll(float delay)
	{
		yield return new WaitForSeconds(delay);
		Camera.main.gameObject.SendMessage("setScrollEnabled", true);
	}

	public bool IsCompletedReadyForStart()
	{
		return this.isReady;
	}

    /// <summary>
    /// First step of the exit: this stores the scene and plays both transitions, and
    /// OnTransitionEndToHomeEffect later loads the stored scene.
    /// </summary>
    public void ReturnToHome(string scene)
    {
        this.nextHomeScene = scene;
        playTransitionToHomeEffect();
    }

    private void playTransitionToHomeEffect()
    {
        transition1.gameObject.SetActive(true);
        transition2.gameObject.SetActive(true);

        transition1.Play();
        transition2.Play();
    }

    public void OnTransitionEndToHomeEffect()
    {
        // nextHomeScene stays null until ReturnToHome sets it.
        ApplicationManager.Instance.Load(nextHomeScene);
    }

	/**
	 * 秘宝の画像パス取得. Resources/ からのパスを返す。
	 */
	public string GetTreasureImagePath(int idx) {
		string[] path = new string[] {
			"fish", "cage-blackcat", "cage-whitecat", "piano", "tutankamen", "monalisa_game", "trumpet", "candlestand",
            "base", "crown", "chair_game", "pino_title"
		};
		// Example: idx 3 gives Textures/Home/treasure/piano, and 12 or more gives an empty string.
		if (idx >= path.Length) {
			return string.Empty;
		}
		return "Textures/Home/treasure/" + path [idx];
	}

	/**
	 * 秘宝のステージ名を取得.
	 */
	public string GetTreasureName(int idx) {
		// All twelve names are localized on every call, even though only one is returned.
		string[] name = new string[] {
			Wire.Util.Localize("stage:treasure00"),
			Wire.Util.Localize("stage:treasure01"),
			Wire.Util.Localize("stage:treasure02"),
			Wire.Util.Localize("stage:treasure03"),
			Wire.Util.Localize("stage:treasure04"),
			Wire.Util.Localize("stage:treasure05"),
			Wire.Util.Localize("stage:treasure06"),
			Wire.Util.Localize("stage:treasure07"),
			Wire.Util.Localize("stage:treasure08"),
			Wire.Util.Localize("stage:treasure09"),
			Wire.Util.Localize("stage:treasure10"),
			Wire.Util.Localize("stage:treasure11")
		};
		// An index of 12 or more returns an empty string.
		if (idx >= name.Length) {
			return string.Empty;
		}
		return name [idx];
	}

	public int GetTreasureId() {
		return (int)treasureId;
	}

	public bool IsBossMode() {
		return bossMode;
	}
}
