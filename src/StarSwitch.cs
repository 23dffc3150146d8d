using UnityEngine;

/// <summary>
/// Star (invincible) state: on for the star item's time from the growth data, or for the fever
/// time while the magnet fever lasts. Kept across scene loads (Pause.Retry switches it off
/// before reloading).
/// </summary>
public class StarSwitch : MonoBehaviour {

	private static StarSwitch _instance = null;
	public static StarSwitch Instance {
		get {
			if (_instance == null) {
				_instance = new GameObject("StarSwitch").AddComponent<StarSwitch>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	private float remainTime = 0f;

	void Update () {
		if (remainTime > 0f) {
			remainTime -= Time.deltaTime;
		}
	}

	public bool IsStarState () {
		return remainTime > 0f;
	}

	public void SetStarFlag (bool enabled) {
		if (!enabled) {
			remainTime = 0f;
			return;
		}
		remainTime = Mathf.Max(remainTime, CommonData.Instance.GetGrowthData().GetHatTime());
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_INVINCIBLE);
	}

	// The fever flight goes through everything: invincible for the fever time.
	public void DoFever () {
		remainTime = Mathf.Max(remainTime, CommonData.Instance.getFeverTime());
	}
}
