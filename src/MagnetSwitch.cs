/*
 * Tracks a stacking magnet power-up. Each GainMagnet raises the level by one up to 5, restarts the
 * countdown, widens the homing range from a table and shows the matching combo badge and
 * black-hole effect. In endless stage modes, reaching level 5 enters fever, which has its own
 * duration. Update drains the timer into a gauge and sends MagnetOn to the main camera every
 * frame. When time runs out or the stage ends it calls Reset, which returns to level 0 and the
 * default range.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagnetSwitch : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake; later instances do not replace it.
	/// </summary>
	private static MagnetSwitch _instance = null;
	public static MagnetSwitch Instance {
		get { return _instance; }
	}

	private const int MAGNET_MAX_LEVEL = 5;
	private bool magnetflag;
	private float homingspeed;
	private float defaulthominglength;
	private float currentTime;

	public GameObject gaugematome;
	public GameObject gauge;

	private GameObject maincamera;

	[SerializeField]
	private MagnetCombo combo2;

	[SerializeField]
	private MagnetCombo combo3;

	[SerializeField]
	private MagnetCombo combo4;

	[SerializeField]
	private MagnetFever feverAnim;

	private int magnetLevel = 0;
	private bool enableFeverState = false;
	private bool feverState = false;

	/// <summary>
	/// Start finds this object by name while it is still active, then hides it; afterwards only
	/// this reference reaches it.
	/// </summary>
	private GameObject magnetRange = null;
	private GameObject magnetHole1 = null;
	private GameObject magnetHole2 = null;
	private GameObject magnetHole3 = null;
	private GameObject magnetHole4 = null;
	private GameObject feverStar = null;
	/// <summary>
	/// Homing lengths for levels 1 to 5; level 0 uses defaulthominglength.
	/// </summary>
	private float[] magnetLengthTable = {
		11f, 16f, 21f, 26f, 31f
	};

	private Vector2 canvasSize;
	private RectTransform trans;

	// Use this for initialization
	void Awake()
	{
		if( !_instance ){
			_instance = this;
		}
	}	
	// Use this for initialization
	void Start () {
		magnetflag = false;
		currentTime = 0;
		homingspeed = 70f;
		defaulthominglength = 6f;
		maincamera = GameObject.FindGameObjectWithTag ("MainCamera");
		magnetRange = GameObject.Find ("MagnetRange");
		magnetRange.SetActive (false);
		setMagnetRangthMark (defaulthominglength);
		magnetHole1 = GameObject.Find ("Blackhole1");
		magnetHole2 = GameObject.Find ("Blackhole2");
		magnetHole3 = GameObject.Find ("Blackhole3");
		magnetHole4 = GameObject.Find ("Blackhole4");
		feverStar = GameObject.Find ("FeverStar");
		magnetHole1.SetActive (false);
		magnetHole2.SetActive (false);
		magnetHole3.SetActive (false);
		magnetHole4.SetActive (false);
		if (feverStar != null) {
			feverStar.SetActive (false);
		}
		enableFeverState = CommonData.Instance.IsEndlessStageMode ();
		gaugematome.SetActive (false);
		Vector2 size = GameObject.Find("Canvas").GetComponent<CanvasScaler>().referenceResolution;
		// The canvas height comes from the reference width and the screen aspect: a 640-wide
		// reference on a 1080x1920 screen gives 640x1137.8.
		canvasSize = new Vector2 (size.x, size.x * ((float)Screen.height) / ((float)Screen.width));
		trans = GetComponent<RectTransform> ();
	}

	// Update is called once per frame
	void Update () {

		if(magnetflag){
			currentTime-=Time.deltaTime;
			Image frontgauge = gauge.GetComponent<Image>();
			// Fill is remaining time over the full duration; in fever, getMagnetTime returns the
			// fever time, so the gauge scales to that.
			frontgauge.fillAmount = currentTime/getMagnetTime();
			maincamera.SendMessage("MagnetOn");
			if(currentTime<=0 || ClearJudge.IsStageEnded()){
				Reset();
			}
		}
	}

	/// <summary>
	/// Maps the player's screen ratio to canvas units. x is clamped to 0.03–0.5 of the width; y is
	/// 1 minus (ratio y + 0.2), capped at 0.97. Example: ratio (0.7, 0.4) gives 0.5 of the width
	/// and 0.4 of the height.
	/// </summary>
	private Vector2 getUIPosition () {
		return new Vector2(canvasSize.x
		                   * Mathf.Max(0.03f,Mathf.Min(
					CameraMotionManager.Instance.GetPlayerPositionScreenRatio().x,0.5f)), 
		                   canvasSize.y
		                   * (1f - Mathf.Min(CameraMotionManager.Instance.GetPlayerPositionScreenRatio().y + 0.2f,0.97f))
		                   );
	}

	public float GetHomingSpeed(){
		return homingspeed;
	}

	public float GetDefaultHomingLength ()
	{
		return defaulthominglength;
	}

	public float GetMagnetHomingLength()
	{
		if (magnetLevel <= 0) {
			return defaulthominglength;
		}
		return magnetLengthTable[magnetLevel-1];
	}

	public bool IsMagnetState()
	{
		return magnetflag;
	}

	public void GainMagnet()
	{
		// During fever, further pickups are ignored until Reset.
		if (feverState) {
			return;
		}
		magnetRange.SetActive (true);
		// Outside endless modes the level stays at 5 and keeps showing the level-4 badge and hole.
		magnetLevel = Mathf.Min (magnetLevel + 1 , MAGNET_MAX_LEVEL );
		// Fever hides the range marker, while the homing length stays at the level-5 value of 31.
		if (enableFeverState && magnetLevel >= MAGNET_MAX_LEVEL) {
			feverState = true;
			magnetRange.SetActive ( false );
		}
		changeComboAnimation ();
		gaugematome.SetActive (true);
		magnetflag=true;
		// Each pickup restarts the full duration rather than adding to what remains.
		currentTime = getMagnetTime();
		setMagnetRangthMark (GetMagnetHomingLength ());
	}

	private float getMagnetTime(){
		if(feverState){
			return CommonData.Instance.getFeverTime();
		}else{
			return CommonData.Instance.getMagnetTime();
		}
	}

	/// <summary>
	/// Returns to the level-0 state: gauge and marker hidden, camera sent MagnetOff, badges cleared
	/// and the marker scaled back to the default length.
	/// </summary>
	public void Reset(){
		gaugematome.SetActive(false);
		magnetRange.SetActive(false);
		magnetflag=false;
		currentTime = 0;
		magnetLevel = 0;
		feverState = false;
		maincamera.SendMessage("MagnetOff");
		resetComboAnimation ();
		setMagnetRangthMark (defaulthominglength);
	}

	private void changeComboAnimation() {	
		// Clears every badge and hole first, so only the current level's effect shows.
		resetComboAnimation ();
		if(magnetLevel == 1) {
			magnetHole1.SetActive(true);
		} else if (magnetLevel == 2) {
			combo2.Activate();
			magnetHole2.SetActive(true);
		} else if (magnetLevel == 3) {
			combo3.Activate();
			magnetHole3.SetActive(true);
		} else if (magnetLevel == 4) {
			combo4.Activate();
			magnetHole4.SetActive(true);
		} else if (magnetLevel == 5 && feverState) {
			feverAnim.Activate();
			if (feverStar != null) {
				feverStar.SetActive (true);
			}
		} else if (magnetLevel == 5 && ! feverState) {
			combo4.Activate();
			magnetHole4.SetActive(true);
		}
	}

	private void resetComboAnimation() {
		combo2.Inactivate();
		combo3.Inactivate();
		combo4.Inactivate();
		feverAnim.Inactivate ();
		magnetHole1.SetActive (false);
		magnetHole2.SetActive (false);
		magnetHole3.SetActive (false);
		magnetHole4.SetActive (false);
		if (feverStar != null) {
			feverStar.SetActive (false);
		}
	}

	private void setMagnetRangthMark(float length) {
		if (magnetRange == null) {
			return;
		}
		magnetRange.transform.localScale = new Vector3 (length, length, 1f);
	}

	public bool IsFeverState() {
		return feverState;
	}
}
