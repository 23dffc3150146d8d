/*
 * Plays a sequence of guide messages: a character image and a speech balloon slide in, each
 * release reported by InputManager advances one entry, and the last release slides both out.
 * Update walks the stacks array with T_Count, while iTween moves that ignore timescale and a
 * real-time wait keep working during the pause. When the balloon arrives, timeScale goes to 0 and
 * anyFlag to true; when it leaves, timeScale goes back to 1. Enabling the component starts the
 * display and disabling it stops the display.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Wire;
using System.Collections.Generic;

public class StackEvent : MonoBehaviour {

	private float Timer;
	/// <summary>
	/// Index of the next entry to show; once it passes the last entry, Update turns IsDisplay off.
	/// </summary>
	private int T_Count = 0;
	[SerializeField]
	private GameObject explanation;
	private Text explanationtext;
	[SerializeField]
	private GameObject balloonObj;
	[SerializeField]
	private GameObject informerObj;
	public bool IsDisplay;
	private bool blockClickEvent = false;

	private float movingTime = 0.5f; // 移動にかかる時間（秒数）
	private float distanceInfomerPos1 = 900; // キャラ画像外側の位置
	private float distanceInfomerPos2 = 276f;// キャラ画像内側の位置
	private float distanceBalloonPos1 = -801; // 吹き出し外側の位置
	private float distanceBalloonPos2 = 278f;// 吹き出し内側の位置
	private Infomer infomerSurface;

    /// <summary>
    /// Stays false until the first balloon move finishes through setTimeScale, and every entry
    /// after the first waits for it.
    /// </summary>
    public bool anyFlag = false;

	//表示するスタックの構造体
	[System.Serializable]
	public class Stack
	{
		public bool flag;//表示タイミングを決めるフラグ
		public string description = string.Empty;//説明
		public bool shake;//触れると震え続ける模様
		/// <summary>
		/// Passed to the Infomer's changeFaceSign when the entry is shown.
		/// </summary>
		public int face;
	}
	[SerializeField]
	private Stack[] stacks;

	void OnDisable()
	{
		IsDisplay = false;
	}

    void OnEnable()
    {
        IsDisplay = true;
    }


	void Start () {
		explanationtext = explanation.GetComponent<Text>();
		infomerSurface = informerObj.GetComponent<Infomer>();
		// Marks the first entry as ready, so the popup opens on the first displayed frame without
		// any input.
		stacks[0].flag = true;
	}

	private IEnumerator WaitForRealInterval(float interval)
	{
		blockClickEvent = true;
		float start = Time.realtimeSinceStartup;

		// Uses realtimeSinceStartup because timeScale is 0 while the balloon is shown, which would
		// stall a scaled wait.
		while (Time.realtimeSinceStartup < start + interval) {
			yield return null;
		}
		blockClickEvent = false;
	}

	// Update is called once per frame
	void Update () {

		if (!IsDisplay) {
			return;
		}

		// A release only arms the current entry; the branches below decide whether it is shown
		// yet.
		if ((InputManager.Released ()) && (T_Count < stacks.Length) && (stacks[T_Count] != null) && (stacks [T_Count].flag == false)) {
			stacks [T_Count].flag = true;
		}

		// Example with three entries: entry 0 opens the popup and blocks input for 2 s, a release
		// then shows entry 1 with a 1 s block, the next release reaches the last-entry branch, and
		// T_Count 3 then turns display off.
		if(stacks.Length - 1 < T_Count) {
			IsDisplay = false;
		} else if(stacks[T_Count].flag == true && T_Count == 0) {
			explanationtext.text = Wire.Util.Localize(stacks[T_Count].description);
			stagePopupAppear(stacks[T_Count].face);
            //吹き出しがでかける時間分画面タッチを禁止
            StartCoroutine(WaitForRealInterval(2f));
			stacks[T_Count].flag = false;
			T_Count = T_Count + 1;
		} else if(stacks.Length - 1 == T_Count && stacks[T_Count].flag == true && anyFlag == true && blockClickEvent == false) {
			// The last entry's text is never shown; its release closes the popup and resumes time.
			Time.timeScale = 1f;
			stagePopupGetout();
			stacks[T_Count].flag = false;
			T_Count = T_Count + 1;
		} else if(stacks[T_Count].flag == true && anyFlag == true && blockClickEvent == false) {
			explanationtext.text = Wire.Util.Localize(stacks[T_Count].description);
			infomerSurface.changeFaceSign(stacks[T_Count].face);
			if (stacks[T_Count].shake) {
				BalloonShakePosition();
			}
            //画面タッチを一秒禁止
            StartCoroutine(WaitForRealInterval(1f));
			stacks[T_Count].flag = false;
			T_Count = T_Count + 1;
		}
	}

	// 案内人の顔を出す（場所のみ移動させる）
	private void	InfomerAppear(int surface = 0) {
		infomerSurface.changeFaceSign(surface);
		Hashtable hash = new Hashtable();
		hash.Add("x", distanceInfomerPos2);
		hash.Add("time", movingTime);
		hash.Add("easetype", iTween.EaseType.easeInBack);
		hash.Add("islocal", true);
		hash.Add("ignoretimescale", true);
		iTween.MoveTo(informerObj, hash);
	}

	// 吹き出しを出す（場所のみ移動させる）
	private void	BalloonAppear() {
		Hashtable hash = new Hashtable();
		hash.Add("x", distanceBalloonPos2);
		hash.Add("time", movingTime);
		hash.Add("easeType", iTween.EaseType.easeInBack);
		hash.Add("islocal", true);
		// On arrival, setTimeScale(0) pauses the game and sets anyFlag; the move itself ignores
		// timescale, so it still finishes.
		hash.Add("oncomplete", "setTimeScale");
		hash.Add("oncompleteparams", 0f);
		hash.Add("oncompletetarget", this.gameObject);
		hash.Add("ignoretimescale", true);
		iTween.MoveTo(balloonObj, hash);
	}

	public void stagePopupAppear(int face = 0) {
		InfomerAppear(face);
		BalloonAppear();
	}

	//　案内人の顔を戻す（場所のみ移動させる）
	public void InfomerGetout() {
		Hashtable hash = new Hashtable();
		hash.Add("x", distanceInfomerPos1);
		hash.Add("time", movingTime);
		hash.Add("easetype", iTween.EaseType.easeInBack);
		hash.Add("islocal", true);
		hash.Add("ignoretimescale", true);
		iTween.MoveTo(informerObj, hash);
	}

	// 吹き出しを戻す（場所のみ移動させる）
	public void BalloonGetout() {
		Hashtable hash = new Hashtable();
		hash.Add("x", distanceBalloonPos1);
		hash.Add("time", movingTime);
		hash.Add("easeType", iTween.EaseType.easeInBack);
		hash.Add("islocal", true);
		hash.Add("oncomplete", "setTimeScale");
		// Passing 1 here brings normal speed back once the balloon is out.
		hash.Add("oncompleteparams", 1f);
		hash.Add("oncompletetarget", this.gameObject);
		hash.Add("ignoretimescale", true);
		iTween.MoveTo(balloonObj, hash);
	}

	// 吹き出しを震わせる
	public void BalloonShakePosition() {
		Hashtable hash = new Hashtable();
		// Shakes the balloon by an amount of -1 on x and y over movingTime, 0.5 s.
		hash.Add("x", -1f);
		hash.Add("y", -1f);
		hash.Add("time", movingTime);
		iTween.ShakePosition(balloonObj, hash);
	}

	public void stagePopupGetout() {
		InfomerGetout();
		BalloonGetout();
	}

	/// <summary>
	/// Called by name through iTween's oncomplete, so renaming this method breaks both balloon
	/// moves.
	/// </summary>
	private void setTimeScale(float t) {
		Time.timeScale = t;
        anyFlag = true;
	}
}
