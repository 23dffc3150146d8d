/*
 * Initializes Unity Ads once and shows a rewarded video from a single zone. ShowRewardedAd passes
 * HandleShowResult as the callback. Only a finished view grants the diamond reward through
 * AdvertisingTV and turns audio back on.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour {
    private static UnityAdsManager _instance;
    [SerializeField]
    private bool isTestMode;
    [SerializeField]
    private bool isPause = true;

    public string gameID;

    /// <summary>
    /// Reuses a scene instance or creates a new GameObject holding one, then caches it.
    /// </summary>
    public static UnityAdsManager Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(UnityAdsManager)) as UnityAdsManager;

                if (_instance == null) {
                    _instance = new GameObject("UnityAdsManager").AddComponent<UnityAdsManager>();
                }
            }
            return _instance;
        }
    }

    private void Awake() {
        // Skips initialization on unsupported platforms and when already initialized. The game ID
        // comes from Util, not from the gameID field.
        if (Advertisement.isSupported && !Advertisement.isInitialized) {
            Advertisement.Initialize(Util.unityAdsGameId, isTestMode);
        }
    }

    public void ShowRewardedAd() {
        if (Advertisement.isReady("rewardedVideoZone")) {
            var options = new ShowOptions {
                resultCallback = HandleShowResult,
                pause = isPause,
            };

            Advertisement.Show("rewardedVideoZone", options);
        }
    }

    private void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                AdvertisingTV.Instance.GetDiamond();
                AdvertisingTV.Instance.AudioOn();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
