/*
 * Pause menu actions. Pausing sets timeScale to 0 only while the player has life; resume, retry
 * and home restore it to 1. Retry and home first try an interstitial ad. If one is shown, a
 * coroutine mutes the sound, polls every second until the ad closes, reloads the stage or leaves
 * it, and restores the volume. Otherwise they act at once, and a pressed flag blocks repeat taps
 * while an ad is pending.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Pause : MonoBehaviour {
	private static Pause _instance = null;
	public static Pause Instance {
		get { return _instance; }
	}

	public GameObject score;
	public GameObject tutorial;
	public GameObject pausebutton;

	private Text challngeCostText;
	private GameObject maincamera;

	public bool pausing { get; private set; }

	void Start () {
		// timeScale is static and survives scene loads, so each scene starts unpaused.
		Time.timeScale = 1f;
		tutorial = GameObject.Find ("Tutorial");
		maincamera = GameObject.FindGameObjectWithTag ("MainCamera");
	}

	public void Pausedo(){
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_BUTTON);
		if (Life.Instance.GetLifePoint() > 0) {
			Time.timeScale = 0f;	
			pausing = true;	
		}
	}

	public void Restartdo(){
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_BUTTON);
		Time.timeScale = 1f;
		pausing = false;
	}

	public void Retrydo(){
		if (retryPressed) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_BUTTON);
		retryPressed = true;
		// Restored before the coroutine starts, because WaitForSeconds would never finish under a
		// timeScale of 0.
		Time.timeScale = 1f;
		if (AdMobManager.Instance.ShowInterstitialAd()) {
			StartCoroutine(InterstitialSleepWaitWithRetry(1f));
		} else {
			Retry ();
			// Cleared only on the immediate path; on the ad path the flag stays set, so further
			// taps stay blocked until the scene changes.
			retryPressed = false;
		}
	}

	private void Retry(){
		StarSwitch.Instance.SetStarFlag(false);
		CommonData.Instance.pushedRetryButton = true;
		FlurryManager.logEvent (Application.loadedLevelName);
		Application.LoadLevel (Application.loadedLevelName);
	}

	public void Stageselectdo(){
		if (homePressed) {
			return;
		}
		homePressed = true;
		Time.timeScale = 1f;	
		if (AdMobManager.Instance.ShowInterstitialAd()) {
			StartCoroutine(InterstitialSleepWaitWithSelect(1f));
		} else {
			StageSelect ();
			homePressed = false;
		}
	}

	private void StageSelect(){
		// Short VR and endless modes leave through their own managers; other modes load the scene
		// directly.
		string toScene = EventController.Instance.GetEventSceneName ();
		if (CommonData.Instance.missionMode == CommonData.MISSION_MODE_TYPE.SHORT_VR) {
			ShortVRGameManager.Instance.ReturnToHome (toScene);
		} else if (CommonData.Instance.IsEndlessStageMode ()) {
			EndlessGameManager.Instance.ReturnToHome (toScene);
		} else {
			ApplicationManager.Instance.Load (toScene);
		}
	}

	public void StageselectdoWithoutAd(){
		Stageselectdo ();
	}

	public void Nextstagedo(){
		string[] splitedName=Application.loadedLevelName.Split('_');
		// Expects scene names of the form Stage_N: "Stage_4" loads "Stage_5", and a name without a
		// number after '_' throws.
		int stageNum=int.Parse(splitedName[1]);
		stageNum+=1;
		FlurryManager.logEvent ("Stage_" + stageNum);
		Application.LoadLevel("Stage_" + stageNum);
	}

	private bool retryPressed = false;
	private bool homePressed = false;
	private IEnumerator InterstitialSleepWaitWithRetry(float t) {
		SoundManager.Instance.SetVolume (0f);
		// Polls once a second, so the reload can lag the ad's closing by up to a second.
		while (AdMobManager.Instance.isOpenedInterstitial) {
			yield return new WaitForSeconds(t);
		}
		Retry ();
		SoundManager.Instance.SetVolume (100f);
	}
	private IEnumerator InterstitialSleepWaitWithSelect(float t) {
		SoundManager.Instance.SetVolume (0f);
		while (AdMobManager.Instance.isOpenedInterstitial) {
			yield return new WaitForSeconds(t);
		}
		StageSelect ();
		SoundManager.Instance.SetVolume (100f);
	}
}
