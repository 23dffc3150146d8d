/*
 * Offers a rewarded video through a play button and grants diamonds for watching it. On Start,
 * DecideCanPlay checks whether AdColony or Unity Ads has a video ready, then rolls a random chance
 * to show either the play button or the web/Twitter button. PlayAd tries AdColony first, falls
 * back to Unity Ads, and hides the button when neither can play. Each successful play first turns
 * the sound manager off. Nothing in this class calls AudioOn or GetDiamond.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AdvertisingTV : MonoBehaviour
{
	/// <summary>
	/// テレビ面積割合
	/// Adcolonyの有効設定変更時に変更してください
	/// </summary>
	public int kakurituBunsi;
	/// <summary>
	/// Together with kakurituBunsi this sets the chance of showing the play button, kakurituBunsi
	/// out of kakurituBunbo; for example 1 and 4 give 25 percent.
	/// </summary>
	public int kakurituBunbo;

	/// <summary>
	/// 報酬ダイヤ量
	/// </summary>
	public int rewardDiamondBaseValue;

	private bool isTVActive = false;

	[SerializeField]
	private Button playButton;

	[SerializeField]
	private GameObject webTwitterButton;

	[SerializeField]
	private Animator rewardAnimator;

	[SerializeField]
	private Text rewardAmountText;

	private static AdvertisingTV _instance;

	public static AdvertisingTV Instance
	{
		get
		{
			if (_instance == null)
			{
				// Reuses a component already in the scene, and only if none exists creates a new
				// GameObject carrying one, whose serialized references stay unassigned.
				_instance = FindObjectOfType(typeof(AdvertisingTV)) as AdvertisingTV;
				if (_instance == null)
				{
					_instance = new GameObject("AdvertisingTV").AddComponent<AdvertisingTV>();
				}
			}
			return _instance;
		}
	}

	private string zoneId = Util.ADCAppID;

/***************************/

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		DecideCanPlay();
	}

	private void DecideCanPlay ()
	{
		// AdColony にも UnityAds にも動画が無いかつ HOMEにいない場合は無条件で再生させない
		if (!ADCAdManager.IsVideoAvailableByZoneKey(ADCAdManager.Instance.zoneIdKey))
		{
			// The button is hidden early only when neither network has a video and the scene is
			// not "Home"; in "Home" the random roll still runs with no video ready.
			if (!Advertisement.IsReady("rewardedVideoZone"))
			{
				if (Application.loadedLevelName != "Home")
				{
					this.HidePlayButton();
					return;
				}
			}
		}


		// TV起動率計算
		int roll = UnityEngine.Random.Range(0, kakurituBunbo);

		// TV起動率当選
		if (roll <= kakurituBunsi - 1)
		{
			this.ShowPlayButton();

		}
		// TV起動率外れ
		else
		{
			// PlayButton 消す
			this.playButton.gameObject.SetActive(false);
			// On a miss the web/Twitter button takes the play button's place.
			this.HidePlayButton(isActiveWebTwitterButton:true);
		}
	}




	/// <summary>
	/// 広告再生
	/// </summary>
	public void PlayAd()
	{
		bool isPlayed = this.PlayAdColony(); // adcolony の zoneId で再生。再生できなければ違う判定へ
		
		if ( isPlayed ) {
			return;
		}
		
		// Reached only when AdColony had no video for the zone key.
		isPlayed = this.PlayUnityAds(); // adcolony の zoneId で再生できない
		if ( isPlayed ) {
			return;
		}
		
		// Neither network could play, so the button is removed instead of being left in a dead
		// state.
		this.HidePlayButton();
	}

	public void PlayUnityAdsTest()
	{
		// Ignores the result, so unlike PlayAd this never hides the button.
		this.PlayUnityAds();
	}

	public void PlayAdcolonyTest()
	{
		this.PlayAdColony();
	}

	/// <summary>
	/// adcolonyの広告再生
	/// </summary>
	private bool PlayAdColony()
	{
		// Sound is cut only after availability is confirmed, so a failed attempt leaves audio
		// running.
		if ( ADCAdManager.IsVideoAvailableByZoneKey( ADCAdManager.Instance.zoneIdKey ) )
		{
			// Sound is turned off only when a video plays.
			this.AudioOff ();
			//動画広告を再生
			ADCAdManager.ShowVideoAdByZoneKey( ADCAdManager.Instance.zoneIdKey, false, false );
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// UnityAds広告再生
	/// </summary>
	private bool PlayUnityAds()
	{
		if ( Advertisement.IsReady( "rewardedVideoZone" ) )
		{
			this.AudioOff ();
			UnityAdsManager.Instance.ShowRewardedAd();
			
			return true;
		}
		
		return false;	
	}

	/// <summary>
	/// 高活性化判定TV起動再生ボタンの表示処理
	/// </summary>
	private void ShowPlayButton()
	{
		this.playButton.gameObject.SetActive(true);
		this.webTwitterButton.SetActive(false);
	}

	/// <summary>
	/// 高活性化判定TV起動再生ボタンの非表示処理
	/// </summary>
	private void HidePlayButton(bool isActiveWebTwitterButton = false)
	{
		this.playButton.gameObject.SetActive(false);
		this.webTwitterButton.SetActive(isActiveWebTwitterButton);
	}

	/// <summary>
	/// ダイヤ付与処理
	/// </summary>
	public void GetDiamond()
	{
		int stageClear = CommonData.Instance.GetClearStageCount();
		if(stageClear == 0)
		{
			// 最低報酬
			stageClear = 1;
		}
		// A player with 3 cleared stages and a base value of 5 gets 15 diamonds; with 0 cleared
		// the multiplier becomes 1, so the reward is 5.
		int rewardAmount = rewardDiamondBaseValue * stageClear;
		//ダイヤ増加演出
		this.rewardAnimator.gameObject.SetActive(true);
		this.rewardAmountText.text = rewardAmount.ToString();
		this.rewardAnimator.SetTrigger("GetDiamond");
		//PlayButtonを隠す
		this.HidePlayButton();
		//ダイヤ付与
		CommonData.Instance.AddCurrency(rewardAmount);
	}

	/// <summary>
	/// 広告動画用の音を再開させる処理
	/// </summary>
	public void AudioOn()
	{
		//サウンドマネージャーをアクティブにする
		SoundManager.Instance.gameObject.SetActive(true);
	}

	/// <summary>
	/// 広告動画Play時に音を消す処理
	/// </summary>
	public void AudioOff()
	{
		//サウンドマネージャーを非アクティブにする
		SoundManager.Instance.gameObject.SetActive(false);
	}
}
