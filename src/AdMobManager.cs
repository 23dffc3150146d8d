/*
 * Keeps one interstitial ad loaded and shows it only on some calls. Start resets the counter and
 * loads the first ad. Each close destroys the shown ad and loads a new one, so a ready ad is
 * normally waiting. ShowInterstitialAd checks loading before the counter, so only calls made while
 * an ad is loaded advance the count.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdMobManager : MonoBehaviour {

	private BannerView bannerView;
	private InterstitialAd interstitial;

    private int numerator = 1;
    [SerializeField]
    private int denominator = 1;

	public bool isOpenedInterstitial;

	private static AdMobManager _instance;

	/// <summary>
	/// Reuses a manager already in the scene, or creates a new GameObject holding one, then caches
	/// it.
	/// </summary>
	public static AdMobManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(AdMobManager)) as AdMobManager;
				
				if( _instance == null ) {
					_instance = new GameObject("AdMobManager").AddComponent<AdMobManager>();
				}
			}
			return _instance;
		}
	}
	
	void Start () {
        numerator = 1;
        InitializeInterstitialAd ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void InitializeInterstitialAd () {

		/* Admob Interstitial IDs (Android & iOS) */
		string UNIT_ID =  "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

		this.interstitial = new InterstitialAd(UNIT_ID);

		AdRequest request = new AdRequest.Builder().Build();

		this.interstitial.LoadAd(request);

		this.interstitial.AdClosed += new EventHandler<System.EventArgs>(HandleAdClosed);

		this.isOpenedInterstitial = false;
	}

	public void HandleAdClosed (object sender, System.EventArgs e)
	{
		interstitial.Destroy();
		InitializeInterstitialAd ();

		this.isOpenedInterstitial = false;
	}

	public bool ShowInterstitialAd () {
		
		if (this.interstitial.IsLoaded () == false) {
			return false;
		}

		if (IsDisplayInterstialCondition () == false) {
			return false;
		}

		this.interstitial.Show ();

		this.isOpenedInterstitial = true;

		return isOpenedInterstitial;
	}

	/// <summary>
	/// With denominator 3 and numerator starting at 1, successive calls leave 2, 0, 1, 2, 0, so
	/// this returns true on every third call. The denominator must be nonzero for the modulo to
	/// work.
	/// </summary>
	private bool IsDisplayInterstialCondition () {

        numerator += 1;
        if ((numerator % denominator) == 0) {
            numerator = 0;
        }

        return (numerator % denominator) == 0;
	}
}
