/*
 * Runs a stage countdown once the camera scroll reports done. Each frame it subtracts elapsed time
 * while the player has life, shows the whole seconds, turns the text red near the end, and fills a
 * gauge with the remaining fraction. Bonus time queued through addTime is paid out one second per
 * tick of at least 0.1 s. addTimeVR animates a lump sum, and recoveryTime adds one second per half
 * second. When the count reaches zero it flags time-up and either clears a ranking run or costs a
 * life; in endless and boss modes it also fades sky panels by the remaining time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Limit : MonoBehaviour {

	private static Limit instance = null;

	public float limitTime = 30;
	public float maxLimitTime = 30;

	/// <summary>
	/// Set once the countdown hits zero and never cleared here; in ranking mode it keeps
	/// execStageClear from running on every later frame.
	/// </summary>
	public bool isTimeUp { get; private set; }
	public GameObject panelObj1;
	public GameObject panelObj2;
	public GameObject panelObj3;
	public GameObject panelObj4;
	public float alpha1 = 1;
	public float alpha2 = 1;
	public float alpha3 = 1;
	/// <summary>
	/// True only in endless or boss mission mode, decided in Start; gates updateSkyAppearance.
	/// </summary>
	private bool enableUpdatingSky;
	public GameObject gauge;
	public float timer;
	private Text text;
	public float totalTime;
	private GameObject objAdd;
	private Text textAdd;
	/// <summary>
	/// While set, Update returns before counting down, so the timer freezes; addTimeVR holds it for
	/// the length of its animation.
	/// </summary>
	private bool stopFlag;
	public bool rankingmode;

	private float intervalTime;
	/// <summary>
	/// Bonus seconds not yet added to limitTime; limitTimeUpdate drains it in whole seconds, so any
	/// fraction below 1 stays queued.
	/// </summary>
	private float addTimeTotal;

	private bool initFlag;

	public void limitTimeStop()
	{
		stopFlag = true;
	}
	
	public void limitTimeResume()
	{
		stopFlag = false;
	}
	
	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
		objAdd = gameObject.transform.parent.gameObject.FindDeep ("LimitAdditional");
		textAdd = objAdd.GetComponent<Text> ();
		// Starts at the full time, overwriting whatever limitTime was set to in the editor.
		limitTime = maxLimitTime;
		panelObj1 = GameObject.Find ("SkyPanel1");
		panelObj2 = GameObject.Find ("SkyPanel2");
		panelObj3 = GameObject.Find ("SkyPanel3");
		panelObj4 = GameObject.Find ("moon");
		enableUpdatingSky = CommonData.Instance.missionMode == CommonData.MISSION_MODE_TYPE.ENDRESS ||
				CommonData.Instance.missionMode == CommonData.MISSION_MODE_TYPE.BOSS;
		text.text = Mathf.FloorToInt (limitTime).ToString ();
		rankingmode = false;
		if (CommonData.Instance.missionMode == CommonData.MISSION_MODE_TYPE.ENDRESS &&
				    EndlessGameManager.Instance.isRankingMode) {
						rankingmode = true;
		}
	}

	/// <summary>
	/// Costs one life; the Life object is told the loss came from the time-up only if the stage is
	/// not judged ended after that loss.
	/// </summary>
	void timeUpExec() {
		Life.Instance.DecrementLife(Life.PLAYER_DAMAGE_TYPE.DEFAULT);
		if (!ClearJudge.IsStageEnded()) {
			GameObject bar = GameObject.Find ("Life");
			bar.SendMessage ("DeadByTimeupOn");
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing counts down, and no time-up can happen, until the camera scroll is done.
		if (!isScroll()){
			if (!initFlag){
				initScroll();	
			}
			return;
		}
		if (stopFlag)
			return;

		limitTimeUpdate ();
		
		// The cast truncates, so 0.9 s left already counts as zero and triggers time-up.
		if((int)limitTime > 0){
			// (int)limitTime <= 10 means under 11 s remain, so the text is red whenever it shows
			// 10 or less.
			if((int)limitTime <= 10) text.color = Color.red;
			else text.color = Color.white;
			// With no life left the timer freezes rather than running out.
			if (Life.Instance.GetLifePoint() > 0) {
				if (isBoostRetry()){
					(((PlayerCat)GameObject.Find ("Player").GetComponent ("PlayerCat"))).doBoostRetry();
				}
				limitTime -= Time.deltaTime;
				text.text = "" + (int)limitTime;
				totalTime += Time.deltaTime;
			}
		}else{
			// Ranking runs end as a stage clear instead of costing a life.
			if (rankingmode && !isTimeUp) {
				EndlessGameManager.Instance.execStageClear ();
			}
			isTimeUp = true;
			// Once time is up this branch runs every frame, so timeUpExec repeats on each frame
			// while the life count stays above zero.
			if (Life.Instance.GetLifePoint() > 0 && !rankingmode){
				timeUpExec();
			}
			limitTime = 0;
			text.text = "0";
		}
		
		if (enableUpdatingSky)
			updateSkyAppearance ();

		// Example: 12 s left of 30 gives a fill of 0.4.
		timer = limitTime / maxLimitTime;
		if (gauge != null) {
			Image frontgauge = gauge.GetComponent<Image> ();
			frontgauge.fillAmount = timer;
		}

	}


	/// <summary>
	/// Fades in three bands of maxLimitTime. Above half, all layers are opaque. Between 10% and
	/// half, panel 1 and the moon fade out. At or below 10%, panel 2 fades to zero. Panel 3 stays
	/// opaque throughout.
	/// </summary>
	void updateSkyAppearance()
	{
		float d1time = maxLimitTime * 0.5f;
		float d2time = maxLimitTime * 0.1f;
		if (d1time < limitTime) {
			alpha1 = 1;
			alpha2 = 1;
			alpha3 = 1;
		} else if (d2time < limitTime && limitTime <= d1time) {
			float altivetime = limitTime - d2time;
			// With max 30: d1 is 15, d2 is 3 and alltime is 12, so alpha1 is 1 at 15 s, 0.5 at 9 s
			// and near 0 just above 3 s.
			float alltime = (maxLimitTime - d2time) - d1time;
			alpha1 = altivetime / alltime;
			alpha2 = 1;
			alpha3 = 1;
		} else if (0 < limitTime && limitTime <= d2time) {
			float altivetime = limitTime;
			float alltime = d2time;
			alpha1 = 0;
			alpha2 = altivetime / alltime;
			alpha3 = 1;
		} else if (limitTime <= 0) {
			alpha1 = 0;
			alpha2 = 0;
			alpha3 = 1;
		}
		CanvasGroup cg1 = (CanvasGroup)panelObj1.GetComponent ("CanvasGroup");
		cg1.alpha = alpha1;
		CanvasGroup cg2 = (CanvasGroup)panelObj2.GetComponent ("CanvasGroup");
		cg2.alpha = alpha2;
		CanvasGroup cg3 = (CanvasGroup)panelObj3.GetComponent ("CanvasGroup");
		cg3.alpha = alpha3;
		CanvasGroup cg4 = (CanvasGroup)panelObj4.GetComponent ("CanvasGroup");
		// The moon follows panel 1's alpha.
		cg4.alpha = alpha1;
	}

	void limitTimeUpdate()
	{
		intervalTime += Time.deltaTime;
		// The interval resets to 0 rather than carrying over, so at most one second is added per
		// interval: addTime(3) gives +1 s in each of the next three intervals.
		if (intervalTime >= 0.1f) {
			intervalTime = 0;
			if (addTimeTotal>=1.0f)
			{
				limitTime+=1.0f;
				addTimeTotal-=1.0f;
			}
		}
	}

	public void addTime(float addTime) {
		// Bonus time is ignored once life is gone.
		if (Life.Instance.GetLifePoint() > 0) {
			addTimeTotal += addTime;
		}
	}

	public void addTimeVR(float addTime) {
		StartCoroutine ("limitTimeAdditionalVR", addTime);
	}

	/// <summary>
	/// Freezes the countdown and tweens the shown total up and the "+n" label down over 0.5 s
	/// through the two onUpdate callbacks. The tweens only change text; limitTime itself rises
	/// after 1 s, when the countdown resumes.
	/// </summary>
	IEnumerator limitTimeAdditionalVR(float addTime) {
		textAdd.enabled = true;
		limitTimeStop ();
		// Stops running tweens on both objects so a repeated call doesn't leave two animations
		// writing the same texts.
		iTween.Stop (gameObject);
		iTween.Stop (objAdd);
		iTween.ValueTo (gameObject, iTween.Hash (
			"from", limitTime, "to", limitTime + addTime, "time", 0.5f, "onUpdate", "UpdateScoreDisplay"));
		iTween.ValueTo (gameObject, iTween.Hash (
			"from", addTime, "to", 0, "time", 0.5f, "onUpdate", "UpdateScoreDisplayDecriment"));

		yield return new WaitForSeconds (1.0f);
		limitTime = limitTime + addTime;
		textAdd.enabled = false;
		limitTimeResume ();
	}	

	void UpdateScoreDisplay(float newScore) {
		text.text = ((int)newScore).ToString();
	}

	void UpdateScoreDisplayDecriment(float newScore){
		textAdd.text = "+" + ((int)newScore).ToString();
	}

	void initScroll(){
		if(!CameraMotionManager.Instance.IsScrollDone()){
			initFlag = true;					
		}
	}

	bool isScroll(){
		return CameraMotionManager.Instance.IsScrollDone();
	}

	bool isBoostRetry(){
		return CommonData.Instance.pushedBoostRetryButton;
	}

	public void recoveryTime(int amount) {
		StartCoroutine ("recovery",amount);
	}

	/// <summary>
	/// Adds one second at once, then one more every 0.5 s until the gain since the start reaches
	/// amount. Update keeps decrementing limitTime meanwhile, so the measured gain grows by less
	/// than one per step and extra steps can run; an amount of 0 or less still adds one second.
	/// </summary>
	IEnumerator recovery(int amount) {
		float currentTime = limitTime;
		while (true) {
			limitTime++;
			yield return new WaitForSeconds(0.5f);
			if (limitTime - currentTime >= amount){
				yield break;
			}
		}
	}

	public int GetRemainTime() {
		return Mathf.FloorToInt (limitTime);
	}

	/// <summary>
	/// Finds the first Limit in the scene on first access and caches it.
	/// </summary>
	public static Limit Instance {
		get {
			if( null == instance ) {
				instance = (Limit) FindObjectOfType(typeof(Limit));
			}	
			return instance;
		}
	}
	
	/// <summary>
	/// Unlike Instance this does not search, so it is false until Instance has found an object at
	/// least once.
	/// </summary>
	public static bool IsEnableLimit()
	{
		return instance != null;
	}
}
