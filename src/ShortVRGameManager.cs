/*
 * Runs one short stage. Awake finds the scene's UI, player and transition objects, records the
 * stage in CommonData, and charges the challenge cost on challenge stages. Start fills in the
 * mission briefing and totals the diamonds present. Score changes go to OnScoreChange, which
 * triggers a clear for REQUIRED or COMPLETE conditions. Clear, game over and time up all pass
 * through one stageEnd latch and then run timed coroutines that end by sending "Stageclear" to the
 * Clearjudge object.
 */
#pragma warning disable 4014

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 短編視点転換ゲームを総括するマネージャークラス。
/// </summary>
public class ShortVRGameManager : MonoBehaviour {

	/// <summary>ステージID</summary>	
	[SerializeField]
	private int stageIndex;

	/// <summary>タイムアップ時のアニメーション</summary>
	[SerializeField]
	private GameObject timeupAnimation;

	/// <summary>クリア時のアニメーション</summary>
	[SerializeField]
	private GameObject completeAnimation;
	
	/// <summary>ゲームオーバー時のワイプアウト</summary>
	[SerializeField]
	private GameObject wipeOutObj;

	/// <summary>プレイヤーのゲームオブジェクト</summary>
	[SerializeField]
	private GameObject playerObj;

	/// <summary>ミッションブリーフィング</summary>
	[SerializeField]
	private GameObject missionBriefing;
	
	/// <summary>トランジションエフェクト</summary>
	private EMTransition transition1;	
	
	/// <summary>トランジションエフェクト</summary>
	private EMTransition transition2;
	
	/// <summary>トランジションエフェクト</summary>
	private EMTransition transition3;	
	
	/// <summary>トランジションエフェクト</summary>
	private EMTransition transition4;
	
		
	/// <summary>ステージクリアの条件</summary>
	public ClearCondition clearCondition;

	/// <summary>プレイヤー</summary>
	private PlayerCat player;

	private Text descStage;
	
	/// <summary>ミッションブリーフィング：説明</summary>
	private Text descTime;
	
	/// <summary>ミッションブリーフィング：説明</summary>
	private Text descClearCondition;
	
	/// <summary>
	/// Set by ReturnToHome and read when the home transition finishes.
	/// </summary>
	private string nextHomeScene;

	/// <summary>ステージにあるすべてのオブジェクト</summary>
	private GameObject[] stageObjects;

	/// <summary>ステージにあるダイヤのリスト</summary>
	private List<GameObject> diamondList;

	/// <summary>ステージにあるダイヤの合計ポイント</summary>
	private int totalDiamondPointOnScene;

	/// <summary>ゲームオーバー時のワイプアウト</summary>
	private WipeOut wipeOut;

	/// <summary>ステージ終了フラグ</summary>
	private bool stageEnd = false;
	
	/// <summary>
	/// Taken from Wire.Define in Start; the series are in order, so index i + 1 is the one unlocked
	/// after series i.
	/// </summary>
	private List<MissionSeries> missionSeriesList;
	
	/// <summary>
	/// Filled only on challenge stages.
	/// </summary>
	private Image treasureImage;
	
	/// <summary>
	/// Both objects are looked up only on challenge stages, in InitChallengeStage.
	/// </summary>
	private GameObject treasureKoumori;
	private GameObject challengeTreasure;
	/// <summary>
	/// Copied from the ClearCondition in Awake and exposed as an int by GetTreasureId.
	/// </summary>
	private HomeSceneData.TREASURE treasureId;
	
	private static ShortVRGameManager _instance = null;
	public static ShortVRGameManager Instance {
		get {
			return _instance;
		}
	}

	/// <summary>
	/// 初期化を行います
	/// </summary>
	void Awake ()
	{
		// The first instance wins; later ones do not replace the static reference.
		if( !_instance ) {
			_instance = this;
		}

		// These lookups by name run at runtime and replace any values set in the inspector. A
		// missing object surfaces later as a NullReferenceException.
		timeupAnimation = GameObject.Find("Timeup_blur");
		completeAnimation = GameObject.Find("Complete");
		wipeOutObj = GameObject.Find ("Wipeout");
		playerObj = GameObject.FindGameObjectWithTag ("Player");
		clearCondition = base.gameObject.GetComponent<ClearCondition>();

		CommonData.Instance.missionMode = CommonData.MISSION_MODE_TYPE.SHORT_VR;
		// The challenge-cost call runs on every Awake of a challenge stage, meaning each time the
		// scene loads.
		if(clearCondition.conditionType == ClearCondition.CONDITION_TYPE.CHALLENGE)
		{
			CommonData.Instance.SetCurrentChallengeMissionStage(stageIndex);
			CommonData.Instance.ChallengeModeCostDiamond();
		}
		else
		{
			CommonData.Instance.SetCurrentVRMissionStage(stageIndex);
		}
		
		clearCondition = base.GetComponent<ClearCondition>();

		wipeOut = wipeOutObj.GetComponent<WipeOut> ();
		wipeOut.SetUp ();
		player = playerObj.GetComponent<PlayerCat> ();
		
		// The treasure comes from the same ClearCondition that decides the stage type.
		treasureId = base.gameObject.GetComponent<ClearCondition>().treasure;
		
		transition1 = GameObject.Find("Easy Masking Transition Clear 1").GetComponent<EMTransition>();
		transition2 = GameObject.Find("Easy Masking Transition Clear 2").GetComponent<EMTransition>();
		
		transition3 = GameObject.Find("Easy Masking Transition VR 1").GetComponent<EMTransition>();
		transition4 = GameObject.Find("Easy Masking Transition VR 2").GetComponent<EMTransition>();
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		// アニメーションUIを設定
		timeupAnimation.SetActive (false);
		// The transition objects start hidden; playTransitionEffect and playTransitionToHomeEffect
		// activate them in pairs.
		completeAnimation.SetActive (false);
		transition1.gameObject.SetActive(false);
		transition2.gameObject.SetActive(false);
		transition3.gameObject.SetActive(false);
		transition4.gameObject.SetActive(false);
		
		// ミッションブリーフィングを設定
		descStage = missionBriefing.transform.Find("descriptionStage").GetComponent<Text>();
		descTime = missionBriefing.transform.Find("descriptionTime").GetComponent<Text>();
		descClearCondition = missionBriefing.transform.Find("descriptionClearCondition").GetComponent<Text>();
		
		// チャレンジステージの場合は財宝を表示する
		if (clearCondition.conditionType == ClearCondition.CONDITION_TYPE.CHALLENGE) {
			// Only challenge stages do this lookup, so treasureImage stays null otherwise and
			// InitChallengeStage must run only here.
			treasureImage = GameObject.Find("treasureImage").gameObject.GetComponent<Image>();
			InitChallengeStage();
		}
		
		descStage.text = CommonData.Instance.getStageName();
		descTime.text = Wire.Util.Localize("stage:labelLimit") + "\n" + Limit.Instance.maxLimitTime;
		descClearCondition.text = Wire.Util.Localize("stage:labelClearCondition") + "\n" + clearCondition.GetDescription();
		
		// ステージ上のダイヤリストを設定
		diamondList = new List<GameObject> ();
		stageObjects = GameObject.FindGameObjectsWithTag ("StageObject");
		foreach (GameObject stageObject in stageObjects) {
			// A diamond is any StageObject whose name contains "diamond" (case-sensitive) and
			// which is active at Start; objects inactive at this moment are never counted.
			if (stageObject.name.Contains ("diamond") && stageObject.activeSelf) {
				diamondList.Add (stageObject);
			}
		}
		
		// ステージのダイヤ点数を設定
		totalDiamondPointOnScene = calcDiamondPointOnScene();
		
		// Kept as a reference for GetClearedMissionSeries, which marks series complete and unlocks
		// the next one.
		missionSeriesList = Wire.Define.missionSeriesList;
		
		// スコア変更ハンドラ
		Score.OnScoreChange = OnScoreChange;
	}

	/// <summary>
	/// チャレンジステージの初期化を行います
	/// </summary>
	private void InitChallengeStage ()
	{
		treasureImage.enabled = true;
		treasureImage.sprite = CacheLoader.LoadSprite (GetTreasureImagePath ((int)clearCondition.treasure));
		
		// 財宝を設定
		treasureKoumori = GameObject.Find("ChallengeBat");
		challengeTreasure = treasureKoumori.FindDeep("Treasure", true);
		challengeTreasure.GetComponent<SpriteRenderer>().sprite = CacheLoader.LoadSprite(GetTreasureImagePath((int)clearCondition.treasure));
	}
	
	/// <summary>
	/// シーン開始準備
	/// </summary>
	public void ReadyForStart ()
	{
		missionBriefing.SetActive(true);
	}

	/// <summary>
	/// シーンが開始したとき呼ばれる
	/// </summary>
	public void DispatchPlayer ()
	{
		Camera.main.gameObject.SendMessage ("SetFollowEnabled", true);

		player.DispatchPlayer ();
	}

	/// <summary>
	/// スコア変化ハンドラ
	/// </summary>
	private void OnScoreChange (int coin)
	{
		// REQUIRED clears at the required diamond count; COMPLETE clears once the score reaches every
		// diamond counted at start; other condition types never clear from score.
		if (clearCondition.conditionType == ClearCondition.CONDITION_TYPE.REQUIRED) {
			// Using >= means overshooting the target also clears. Repeated score changes
			// afterwards are absorbed by the stageEnd latch in execStageClear.
			if (Score.Scorepoint >= clearCondition.requiredDiamond) {
				execStageClear();
			}
		} else if (clearCondition.conditionType == ClearCondition.CONDITION_TYPE.COMPLETE && Score.Scorepoint >= totalDiamondPointOnScene) {
			execStageClear();
		}
	}
	
	/// <summary>
	/// ステージクリアを行います
	/// </summary>
	public void execStageClear ()
	{
		// This latch is shared with execGameOver and execTimeUp, so whichever ending comes first
		// wins and later calls do nothing.
		if (stageEnd) { return; }
		stageEnd = true;

		Limit.Instance.limitTimeStop ();
		// Started by name; the coroutine runs over several seconds.
		StartCoroutine ("processStageClear");
	}

	/// <summary>
	/// ステージクリア処理を行います
	/// </summary>
	private IEnumerator processStageClear ()
	{
		// Sequence: the complete animation for 2 s, then the player is marked cleared, 1 s later
		// the clear transition plays, and after 2 more seconds the result UI is told. The total is
		// about 5 scaled seconds.
		ClearJudge.StageClear();
		
		CameraMotionManager.Instance.MoveToClearPosition ();
		vanishEnemies ();
		player.SetNoReceivedDamageForCleared (true);
		
		player.ShowClearEffect ();
		completeAnimation.SetActive(true);
		yield return new WaitForSeconds (2);
		
		player.SetStageCleared (true);
		yield return new WaitForSeconds (1);
		
		playTransitionEffect();
		completeAnimation.SetActive(false);
		yield return new WaitForSeconds (2);

		// Both endings send the same "Stageclear" message; what differs is whether
		// ClearJudge.StageClear or ClearJudge.StageFailed ran at the start of the coroutine.
		GameObject clearUI = GameObject.Find ("Clearjudge");
		clearUI.SendMessage ("Stageclear");
	}
	
	/// <summary>
	/// ゲームオーバーを行います
	/// </summary>
	public void execGameOver ()
	{
		if (stageEnd) { return; }
		stageEnd = true;

		Limit.Instance.limitTimeStop ();
		StartCoroutine ("processGameOver");
	}

	public void execTimeUp ()
	{
		// Checked here as well so that the time-up animation is not shown once the stage has
		// already ended; execGameOver then sets the latch.
		if (stageEnd) { return; }
		
		this.timeupAnimation.SetActive (true);
		execGameOver ();
	}

	/// <summary>
	/// ゲームオーバー処理を行います
	/// </summary>
	private IEnumerator processGameOver ()
	{
		ClearJudge.StageFailed();
		
		// WaitForSeconds counts scaled time, so at 0.5 each 1-second wait lasts about 2 real
		// seconds, about 4 in total.
		Time.timeScale = 0.5f;
		yield return new WaitForSeconds (1.0f);

		wipeOut.Activate();
		yield return new WaitForSeconds (1.0f);

		// Normal speed is restored before the result UI is told, so the following screens run at
		// full rate.
		Time.timeScale = 1.0f;
		GameObject clearUI = GameObject.Find ("Clearjudge");
		clearUI.SendMessage ("Stageclear");
	}

	/// <summary>
	/// クリア条件が「ターゲット撃破」かどうか
	/// </summary>
	public bool IsClearConditionTypeTarget()
	{
		return clearCondition.conditionType == ClearCondition.CONDITION_TYPE.TARGET;
	}

	/// <summary>
	/// ステージの最大取得ダイヤポイント数を返す
	/// </summary>
	public int GetTotalDiamondPoint()
	{
		// On REQUIRED stages the reported maximum is the required count rather than the scene
		// total.
		if (clearCondition.conditionType == ClearCondition.CONDITION_TYPE.REQUIRED) {
			return clearCondition.requiredDiamond;
		}
			
		return totalDiamondPointOnScene;
	}

	/// <summary>
	/// ステージ上のゲットできるダイヤの合計ポイントを計算します
	/// </summary>
	private int calcDiamondPointOnScene ()
	{
		int sum = 0;
		foreach (GameObject diamondObj in diamondList) {
			// An object with a diamond component is counted once, and continue skips the diamondEX
			// check. Objects with neither component add nothing.
			diamond d = diamondObj.GetComponent<diamond>();
			if (d != null) {
				sum += d.GetPlusPoint();
				continue;
			}
			
			diamondEX dex = diamondObj.GetComponent<diamondEX>();
			if (dex != null) {
				sum += dex.GetPlusPoint();
			}
		}
		return sum;
	}

	/// <summary>
	/// トランジションシェーダを再生する
	/// </summary>
	private void playTransitionEffect ()
	{
		// Plays the clear pair; the home transition uses a separate pair of objects.
		transition1.gameObject.SetActive(true);
		transition2.gameObject.SetActive(true);
		transition1.Play();
		transition2.Play();
	}

	/// <summary>
	/// トランジションシェーダを再生する
	/// </summary>
	private void playTransitionToHomeEffect ()
	{
		transition3.gameObject.SetActive(true);
		transition4.gameObject.SetActive(true);
		transition3.Play();		
		transition4.Play();
	}
	
	/// <summary>
	/// ホーム画面へのトランジションが終わった
	/// </summary>
	public void OnTransitionEndToHomeEffect ()
	{
		// Loads the scene name stored by the last ReturnToHome call.
		ApplicationManager.Instance.Load (nextHomeScene);
	}

	/// <summary>
	/// ゲームクリア時に敵を消す
	/// </summary>
	private void vanishEnemies ()
	{
		// Uses the snapshot taken in Start; only objects that are still active and have an
		// EnemyBase vanish.
		foreach (GameObject obj in stageObjects) {
			EnemyBase enemy = obj.GetComponent<EnemyBase>();
			if (obj.activeSelf && enemy != null) {
				enemy.Vanish();
			}
		}
	}
	
	/// <summary>
	/// Only stores the target and starts the VR transition; the scene load happens later, in
	/// OnTransitionEndToHomeEffect.
	/// </summary>
	public void ReturnToHome (string scene)
	{
		nextHomeScene = scene;
		playTransitionToHomeEffect();
	}
	
	/// <summary>
	/// クリアしたシリーズミッションを返します
	/// </summary>
	public MissionSeries GetClearedMissionSeries ()
	{
		// Scans in order and handles at most one series per call: the first series that is not yet
		// completed and has all its missions cleared. That series is marked complete, the next one
		// is unlocked, and the series is returned; if none qualifies, the result is null.
		for (int i = 0; i < missionSeriesList.Count; i++) {
			MissionSeries series = missionSeriesList[i];
			// クリア済みならスルー
			if (series.IsCompleted()) { continue; }
			
			// 完了条件を満たしていなければスルー
			if (series.IsClearAllMission() == false) { continue; }
			
			// 完了にする
			series.CompleteSeries();
			
			// 次のシリーズのミッションをアンロック
			if (i + 1 < missionSeriesList.Count) {
				missionSeriesList[i + 1].UnlockMissions();
			}
			
			return series;
		}
		return null;
	}
	
	/// <summary>
	/// 財宝の画像のパスを取得する
	/// </summary>
	public string GetTreasureImagePath (int idx)
	{
		// The index is the treasure id; for example, idx 3 gives "Textures/Home/treasure/piano".
		string[] list = {
			"fish",
			"cage-blackcat",
			"white-cat",
			"piano",
			"tutankamen",
			"monalisa_game",
			"trumpet",
			"candlestand",
			"base",
			"crown",
			"chair_game",
		};
		
		// Ids of 11 or more yield an empty string instead of a path.
		if (idx >= list.Length) { return string.Empty; }
		
		return "Textures/Home/treasure/" + list[idx];
	}

	/// <summary>
	/// 財宝IDを取得します
	/// </summary>
	public int GetTreasureId ()
	{
		return (int)treasureId;
	}
	
	/// <summary>
	/// 財宝の名前を取得する
	/// </summary>
	public string GetTreasureName (int idx)
	{
		// All eleven names are localized on every call, using the same indexing as
		// GetTreasureImagePath.
		string[] list = {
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
		};
		
		if (idx >= list.Length) { return string.Empty; }
		
		return list[idx];
	}
}
