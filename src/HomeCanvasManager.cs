/*
 * Runs the home and stage-select canvas. Awake caches scene objects through GameObject.Find, shows
 * the treasures listed in the saved stock and picks the home BGM from which instruments are
 * visible. Each menu button sets the buttonPressed and screenMoved pair as a lock, then a
 * coroutine slides BackPanel, waits movingTime, switches the scroll content and may start a
 * first-visit tutorial. iTween oncomplete callbacks clear the two flags by method name, and the
 * return button reverses the whole layout. Stage loads run asynchronously, and Update holds
 * activation until loading has gone far enough, LoadingWait has passed and the player taps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
/// <summary>
/// Scene-level singleton: the first instance to run Awake becomes Instance, and later instances
/// keep running but are never exposed through it.
/// </summary>
public class HomeCanvasManager : MonoBehaviour {
		
	/// <summary>
	/// Random.Range with int arguments excludes its upper bound, so the +1 in
	/// ReturnMissionButtonClickedContinue gives black cat animation indexes 0 to 2.
	/// </summary>
	private const int BlackCatIndexRange = 2;
	/// <summary>
	/// With the same +1, the white cat gets animation index 0 or 1.
	/// </summary>
	private const int WhiteCatIndexRange = 1;
	/// <summary>
	/// Seconds Update waits after transitionStartAndGotoScene before it offers tap-to-start, even
	/// when loading finishes sooner.
	/// </summary>
	private const float LoadingWait = 3f;
	

	public enum SELECTED_MENU{
		DEFAULT,  
		INFO,
		VR,
		CONFIG,
		CHALLENGE,
	}
	/// <summary>
	/// Set by the Info, VR and Challenge coroutines and reset to DEFAULT only in Initialize.
	/// buyMission, checkMissionFirst and fadeOutFadeIn read it to decide which list and which save
	/// flag they touch.
	/// </summary>
	public SELECTED_MENU menu;
	
	private GameObject shopButton;
	private Vector2 hideoutButtonOriginalPos;
	private Vector2 shopButtonOriginalPos;
	private Curtain fadeCurtain;

	private GameObject shopDialog;

	private GameObject Monyariza;
	private GameObject FishFigure;
	private GameObject TutanNyamen;
	private GameObject GrandPiano;
	private GameObject Crown;
	private GameObject Contrabass;
	private GameObject Trumpet;
	private GameObject Chair;
	private GameObject CandleStand;

	private GameObject BlackCatPosition;
	private GameObject WhiteCatPosition;
	
	/// <summary>
	/// Maps each TREASURE enum value, cast to int, to the scene object shown when that treasure is
	/// owned.
	/// </summary>
	private Dictionary<int, GameObject> treasureDic;

	private HomeCat blackCatController;
	private HomeCat whiteCatController;
	
	/// <summary>
	/// Duration of every slide tween. The coroutines also wait this long before switching content,
	/// so the swap happens once the back panel has moved.
	/// </summary>
	private float movingTime = 0.5f;
	
	/// <summary>
	/// Local x targets for MoveTo, which are absolute positions. Appear methods use Pos2 (350) and
	/// Getout methods use Pos1 (472). PuzzqueButtonGetout doubles Pos3 to -700.
	/// </summary>
	private float distanceButtonPos1 = 472f;
	private float distanceButtonPos2 = 350f;
	private float distanceButtonPos3 = -350f;
	private float distanceConfigButton = -320f;

	/// <summary>
	/// Infomer slides to Pos2 (276) to show and to Pos1 (900) to hide. The tutorial Infomer uses
	/// the same pair.
	/// </summary>
	private float distanceInfomerPos1 = 900f;
	private float distanceInfomerPos2 = 276f;
	
	/// <summary>
	/// Balloon and tutorial balloon show at Pos2 (278) and hide at Pos1 (-801).
	/// </summary>
	private float distanceBalloonPos1 = -801f;
	private float distanceBalloonPos2 = 278f;

	private float distanceBalloonVRPos1 = -801f;
	private float distanceBalloonVRPos2 = -35f;
	
	private float distanceSmartphonePos1 = 900f;
	private float distanceSmartphonePos2 = -320f;
	
	/// <summary>
	/// ConfirmDialog and shopDialog share this pair: 0 shows and -801 hides.
	/// </summary>
	private float distanceConfirmDialogPos1 = -801f;
	private float distanceConfirmDialogPos2 = 0f;

	/// <summary>
	/// Local y for ScrollView. Pos1 (-40) is used when a mission list opens, and Pos2 (-781) when
	/// the home layout is restored.
	/// </summary>
	private float distanceScrollViewPos1 = -40f;
	private float distanceScrollViewPos2 = -781f;
	
	/// <summary>
	/// Local x for Currency. Pos2 (-313) is used for Info and Challenge lists, and Pos1 (-589) on
	/// the home layout.
	/// </summary>
	private float distanceCostViewPos1 = -589f;
	private float distanceCostViewPos2 = -313f;
	
	/// <summary>
	/// Becomes true when setTimeScale runs at the end of stagePopupAppear. Nothing in this class
	/// resets it.
	/// </summary>
	public bool anyFlag = false; 
	
	
	/// <summary>
	/// Together with screenMoved this is the UI lock checked by every menu handler. Getout tweens
	/// clear buttonPressed on completion, and the panel slide clears screenMoved.
	/// </summary>
	private bool buttonPressed = false; 
	private bool screenMoved = false;
	
	private GameObject curtain;

	/// <summary>
	/// Static, so it keeps its value across scene loads. While true, Initialize hides
	/// VRMissionButton. ReturnMissionButtonClickedContinue clears it.
	/// </summary>
	public static bool ShowOnlyMissionOnce = false;

	[SerializeField]
	private Sprite infoBackDoor;
	[SerializeField]
	private Sprite challengeBackDoor;
	[SerializeField]
	private string[] loadingBackGroundImagesName;

	private GameObject confirmDescription;

	//static access points
	private static HomeCanvasManager _instance = null;
	/// <summary>
	/// Returns null until some instance has run Awake.
	/// </summary>
	public static HomeCanvasManager Instance{
		get{
			return _instance;
		}
	}
	
	//GameObject
	public GameObject EasyMaskingTransitionVR1 {get;private set;}
	public GameObject EasyMaskingTransitionVR2 {get;private set;}
	
	//Loading
	public Image nextLoadingImage {get;private set;}
	public TransitionDemo2 transition {get;private set;}

	public GameObject contentVR {get; private set;}
	public GameObject contentInfo {get; private set;}
	public GameObject contentChallenge {get; private set;}
	
	public GameObject Infomer {get;private set;}
	public Infomer InfomerSurface {get;private set;}
	public Infomer InfomerSurfaceTutorial {get;private set;}
	
	public GameObject ArrowUp{get; private set;}
	public GameObject ArrowDown{get; private set;}
	
	public Button ArrowUpButton {get;private set;}
	public Button ArrowDownButton {get;private set;}
	
	public Animator ArrowUpAnimator {get;private set;}
	public Animator ArrowDownAnimator {get;private set;}
	
	public ScrollRect scrollRect {get;private set;}
	
	public RectTransform vrTransform {get;private set;}
	public RectTransform infoTransform {get;private set;}
	public RectTransform challengeTransform {get;private set;}
	
	public GameObject VRMissionButton {get;private set;}
	public GameObject PuzzqueButton {get;private set;}
	public GameObject InfoMissionButton {get;private set;}
	public GameObject ReturnButton {get;private set;}
	public GameObject ChallengeButton {get;private set;}
	public GameObject ConfigButton {get;private set;}
	
	public GameObject AdmobButton {get;private set;}
	public GameObject SocialButton {get;private set;}
	public GameObject SocialLoginPanel {get;private set;}
	public GameObject SocialButtonPanel {get;private set;}
	public GameObject SmartPhoneButton {get;private set;}
	
	public GameObject NowLoading {get; private set;}
	
	public CanvasScaler StageSelectCanvasScaler {get;private set;}
	public RectTransform StageSelectCanvasTransform {get;private set;}
	// for scaling ui elements
	public float startY {get;private set;}
	public float endY {get;private set;}
	public float buttonEnableRangeByScreenStartY {get;private set;}
	public float buttonEnableRangeByScreenEndY {get;private set;}
	
	public GameObject BalloonPosition {get;private set;}
	public GameObject BalloonPositionChild {get;private set;}
	public Balloon BalloonClass {get;private set;}
	
	public GameObject ScrollView {get;private set;}
	public ScrollView view {get;private set;}
	
	public Image FadeImage {get;private set;}
	public GameObject tutorialObj {get;private set;}
	public GameObject TouchBackGround {get;private set;}
	// for use technical description purpose outside the class
	public Text InfomerDescription {get;private set;}
	public GameObject Currency {get;private set;}
	public Text CurrencyText {get;private set;}
	public GameObject BackPanel {get; private set;}
	
	public GameObject BackDoor {get; private set;}
	public GameObject VR_Select_Effect_All {get; private set;}

	public GameObject ConfirmDialog {get; private set;}
	
	/// <summary>
	/// Set true only by the oncomplete of BalloonAppear and InfomerAppear. Nothing here sets either
	/// back to false.
	/// </summary>
	public bool IsDisplayBalloon {get; private set;}
	public bool IsDisplayInfomer {get; private set;}
	
	/// <summary>
	/// True while a menu transition is still running, meaning either lock flag is set.
	/// </summary>
	public bool IsUIAnimation {
		get {
			return buttonPressed || screenMoved;
		}
	}
	
	/// <summary>
	/// True from selectedMissionButtonTrans until ReturnButtonGetout runs, which UIMenuInitialize
	/// also calls.
	/// </summary>
	public bool IsStageSelect {get;private set;}

	/// <summary>
	/// Filled only in the Home scene, one sprite per name in loadingBackGroundImagesName and in the
	/// same order.
	/// </summary>
	public Sprite[] allSprites {get; private set;}
	
	//unity main logics
	void Awake(){
		if(!_instance){
			_instance = this;
		}
		Time.timeScale = 1;
		Initialize();
	}
	
	/// <summary>
	/// In Home, the player cat relaxes once every treasure is complete and walks around otherwise.
	/// UIMenuInitialize then slides the home buttons into place.
	/// </summary>
	void Start(){	
		if(isHomeScene()){
			if(HomeSceneData.Instance.IsCompleteAllTreasure()){
				PlayerCatHome.Instance.relax();
			}else{
				PlayerCatHome.Instance.walkAround();
			}
			UIMenuInitialize();
		}
	}
	
	/// <summary>
	/// GameObject.Find only returns active objects. That is why Curtain, FadeImage, TouchBackGround
	/// and the social panels are found first and deactivated right after, and why later Find calls
	/// would miss them. Home-only lookups come first; everything after them is expected in every
	/// scene that uses this canvas.
	/// </summary>
	private void Initialize(){
		if(isHomeScene()){
			ScrollView = GameObject.Find("ScrollView");
			view = ScrollView.GetComponent<ScrollView>();	
			contentVR = gameObject.FindDeep("ContentVR");
			contentInfo = gameObject.FindDeep("ContentInfo");
			contentChallenge = gameObject.FindDeep("ContentChallenge");
			
			ArrowUp = GameObject.Find("ArrowUp");
			ArrowDown = GameObject.Find("ArrowDown");
			// The arrow buttons and animators come from the scene objects found above.
			ArrowUpButton = ArrowUp.GetComponent<Button>();
			ArrowDownButton = ArrowDown.GetComponent<Button>();
			ArrowUpAnimator = ArrowUp.GetComponent<Animator>();
			ArrowDownAnimator = ArrowDown.GetComponent<Animator>();
			
			// ScrollRect is taken from this canvas object itself, not from ScrollView.
			scrollRect = gameObject.GetComponent <ScrollRect>();
			vrTransform = contentVR.GetComponent <RectTransform>();
			infoTransform = contentInfo.GetComponent <RectTransform>();
			challengeTransform = contentChallenge.GetComponent <RectTransform>();
			
			ConfirmDialog = GameObject.Find("ConfirmDialog");
			confirmDescription = GameObject.Find("ConfirmDescription");
			Text description = confirmDescription.GetComponent<Text>();
			// The confirm dialog text is localized once here and not changed afterwards.
			description.text = Wire.Util.Localize("purchase:confirm");

			shopDialog = GameObject.Find("ShopDialog");
			IsStageSelect = false;
		}
		
		curtain = GameObject.Find("Curtain");
		curtain.SetActive(false);
		
		// Same test as isHomeScene. Each listed name is loaded from Textures/Loading/BackGround/.
		if(Application.loadedLevelName == "Home")
		{
			allSprites = new Sprite[loadingBackGroundImagesName.Length];
			for(int i = 0; i < loadingBackGroundImagesName.Length ; i++)
			{
				allSprites[i] = CacheLoader.LoadSprite("Textures/Loading/BackGround/"+loadingBackGroundImagesName[i]);
				// Each loaded sprite is renamed to its list entry, so a sprite can be matched back
				// to that name.
				allSprites[i].name = loadingBackGroundImagesName[i];
			}
		}
		
		FadeImage = GameObject.Find("FadeImage").GetComponent<Image>();
		FadeImage.gameObject.SetActive(false);
		tutorialObj = GameObject.Find("BalloonPositionTutorial");
		TouchBackGround = GameObject.Find ("TouchBackGround");
		TouchBackGround.SetActive(false);
		
		if(isHomeScene())
		{	
    		fadeCurtain = GameObject.Find("FadeCurtain").GetComponent<Curtain>();
			// In Home the scene starts behind FadeCurtain and fades in.
			fadeCurtain.Fadein();
		}

		
		Infomer = GameObject.Find("Infomer");
		InfomerSurface = Infomer.GetComponent<Infomer>();
		InfomerSurfaceTutorial = GameObject.Find("InfomerTutorial").GetComponent<Infomer>();
		BalloonPosition = GameObject.Find("BalloonPosition");
		BalloonPositionChild = BalloonPosition.FindDeep("Balloon");
		BalloonClass = BalloonPosition.FindDeep("Balloon",true).GetComponent<Balloon>();
		InfomerDescription = GameObject.Find("InfomerDescription").GetComponent<Text>();
		StageSelectCanvasTransform = GameObject.Find("StageSelectCanvas").GetComponent<RectTransform>();
		StageSelectCanvasScaler = GameObject.Find("StageSelectCanvas").GetComponent<CanvasScaler>();
		// for scaling ui elements
		startY = StageSelectCanvasScaler.referenceResolution.y * 0.25f;
		endY= StageSelectCanvasScaler.referenceResolution.y * 0.4f;
		buttonEnableRangeByScreenStartY = Screen.height * 0.3f;
		buttonEnableRangeByScreenEndY = Screen.height * 0.5f;
	     
		VRMissionButton = GameObject.Find("VRMissionButton");
		PuzzqueButton = GameObject.Find("PuzzqueButton");
		InfoMissionButton = GameObject.Find("InfoMissionButton");
		ReturnButton = GameObject.Find("ReturnButton");
		ChallengeButton = GameObject.Find("ChallengeButton");
		ConfigButton = GameObject.Find("ConfigButton");
		SocialButton = GameObject.Find("SocialButton");
		SocialButtonPanel = GameObject.Find("SocialButtonPanel");
		SocialLoginPanel = GameObject.Find("SocialLoginPanel");
		AdmobButton = GameObject.Find("AdmobButton");

		SmartPhoneButton = GameObject.Find("SmartPhoneButton");
		
		shopButton = GameObject.Find("ShopButton");
		
		// These two panels may be missing, so they get null checks. The other objects found here
		// do not, and must exist.
		if(SocialButtonPanel != null) SocialButtonPanel.SetActive(false);
		if(SocialLoginPanel != null) SocialLoginPanel.SetActive(false);
		
		// A flag left true from an earlier scene keeps the VR button hidden on arrival.
		if(ShowOnlyMissionOnce){
			VRMissionButton.SetActive(false);
		}
		
		Currency = GameObject.Find("Currency");
		CurrencyText = Currency.FindDeep("CurrencyText",true).GetComponent<Text>();
		// Concatenating with string.Empty turns the integer currency into text.
		CurrencyText.text = string.Empty + CommonData.Instance.currency;
		
		BackDoor = gameObject.FindDeep("BackDoor",true);
		VR_Select_Effect_All = GameObject.Find("VR_Select_Effect_All");
		
		BackPanel = GameObject.Find("BackPanel");
		
		// Treasures are set up last, after every object lookup, and the menu state then starts at
		// DEFAULT.
		InitializeTreasure();

		menu = SELECTED_MENU.DEFAULT;
	}

	/// <summary>
	/// Hides the optional treasures, turns on the ones the saved stock marks as owned, and then
	/// picks the home BGM from which instruments ended up visible.
	/// </summary>
	void InitializeTreasure()
	{
		treasureDic = new Dictionary<int, GameObject>();
		Monyariza = GameObject.Find("Monyariza");
		FishFigure = GameObject.Find("FishFigure");
		TutanNyamen = GameObject.Find("TutanNyamen");
		GrandPiano = GameObject.Find("GrandPiano");
		Crown = GameObject.Find("Crown");
		Contrabass = GameObject.Find("Contrabass");
		Trumpet = GameObject.Find("Trumpet");
		Chair = GameObject.Find("Chair");
		CandleStand = GameObject.Find("CandleStand");			
		BlackCatPosition = GameObject.Find("BlackCatPosition");
		WhiteCatPosition = GameObject.Find("WhiteCatPosition");
		
		if(BlackCatPosition != null)
			blackCatController = BlackCatPosition.GetComponentInChildren<HomeCat>();
		if(WhiteCatPosition != null)
			whiteCatController = WhiteCatPosition.GetComponentInChildren<HomeCat>();
		
		// The keys are the TREASURE enum values. They must match the positions in the treasure
		// stock array, because entry i of that array turns on treasureDic[i].
		treasureDic[(int)HomeSceneData.TREASURE.FISH_FIGURE] = FishFigure;
		treasureDic[(int)HomeSceneData.TREASURE.CAT_PEPE] = BlackCatPosition;
		treasureDic[(int)HomeSceneData.TREASURE.CAT_POPO] = WhiteCatPosition;
		treasureDic[(int)HomeSceneData.TREASURE.GRAND_PIANO] = GrandPiano;
		treasureDic[(int)HomeSceneData.TREASURE.TSUTAN_NYAMEN] = TutanNyamen;
		treasureDic[(int)HomeSceneData.TREASURE.MONYARIZA] = Monyariza;
		treasureDic[(int)HomeSceneData.TREASURE.TRUNPET] = Trumpet;
		treasureDic[(int)HomeSceneData.TREASURE.CANDLE_STAND] = CandleStand;
		treasureDic[(int)HomeSceneData.TREASURE.CONTRABASS] = Contrabass;
		treasureDic[(int)HomeSceneData.TREASURE.CROWN] = Crown;
		treasureDic[(int)HomeSceneData.TREASURE.CHAIR] = Chair;
		
		//初期値として消しておく
		List<GameObject> goList = new List<GameObject>();
		goList.Add(TutanNyamen);
		goList.Add(Monyariza);
		goList.Add(GrandPiano);
		goList.Add(Crown);
		goList.Add(Contrabass);
		goList.Add(Trumpet);
		goList.Add(Chair);
		goList.Add(CandleStand);
		goList.Add(BlackCatPosition);
		goList.Add(WhiteCatPosition);
		
		foreach(GameObject go in goList){
			
			// Only objects that are active in the hierarchy are switched off. An inactive parent
			// leaves a child untouched here.
			if(go.activeInHierarchy){
				go.SetActive(false);
			}
		}

		// Without HomeSceneData the optional treasures stay hidden, and the sound and BGM steps
		// below are skipped.
		if(HomeSceneData.Instance == null)return;

		//お宝ストック情報から宝物表示
		String[] stock = HomeSceneData.Instance.treasureStockGet();
		// Entry i of the stock array matches dictionary key i. Only the exact string "1" turns a
		// treasure on. Example: a stock of {"0","1"} enables only key 1, and indexes with no key
		// are ignored.
		for(int i=0; i < stock.Length; i++)
		{
			if(stock[i] == "1" && treasureDic.ContainsKey(i))
			{
				treasureDic[i].SetActive(true);
			}
		}
		
		// Other sounds are stopped and the volume is set to full before the BGM choice, which
		// happens only in Home.
		SoundManager.Instance.StopAllSound();
		SoundManager.Instance.SetVolume(1.0f);
		
		if(!isHomeScene())return;
		
		// Checks run from the most instruments down. Contrabass and piano without the trumpet give
		// HOME2. Piano and trumpet without the contrabass fall through to HOME0, because every
		// richer track needs the contrabass.
		if(Contrabass.activeSelf && GrandPiano.activeSelf && Trumpet.activeSelf)
		{
			SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_HOME3);
		}else if(Contrabass.activeSelf && GrandPiano.activeSelf){
			SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_HOME2);
		}else if(Contrabass.activeSelf){
			SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_HOME1);
		}else{
			SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_HOME0);
		}
	}
	
	//menu methods
	public bool isHomeScene()
	{
		// Several methods use this to skip Home-only objects in other scenes that share this
		// canvas.
		return Application.loadedLevelName == "Home";
	}
	
	/// <summary>
	/// MoveBy is relative, so opening (+13) and returning (-13) cancel out. The oncomplete calls
	/// ScreenMoved(false), which releases the screenMoved half of the lock after movingTime.
	/// </summary>
	private void scollCameraHorizon(bool leftright){
		float horizonPos;
		if(leftright)
			horizonPos = -13;
		else
			horizonPos = 13;
		
		Hashtable ht = new Hashtable();
		ht.Add("x", horizonPos);
		ht.Add("time", movingTime);
		ht.Add("easetype", iTween.EaseType.easeInBack);
		ht.Add("islocal", true);
		ht.Add("oncomplete", "ScreenMoved");
		ht.Add("oncompleteparams", false);
		ht.Add("oncompletetarget", gameObject);
		
		iTween.MoveBy(BackPanel, ht);
		
	}
	
	/// <summary>
	/// The visit counts only when the PlayerPrefs key holds exactly 1. Without the key, the
	/// tutorial shows.
	/// </summary>
	private bool isAleadyInfoVisit(){	
		if(PlayerPrefs.HasKey("HomeInfoFirstVisit")
		   && PlayerPrefs.GetInt("HomeInfoFirstVisit") == 1)
		{
			return true;
		}
		
		return false;
	}
	
	//取説チュートリアルを終えたら初回フラグをたてるメソッド
	private void setAleadyInfoVisit(){
		PlayerPrefs.SetInt("HomeInfoFirstVisit",1);
	}
	
	private bool isAleadyVRVisit(){
		if(PlayerPrefs.HasKey("HomeVRFirstVisit")
		   && PlayerPrefs.GetInt("HomeVRFirstVisit") == 1)
		{
			return true;
		}
		
		return false;
	}
	
	//ミッションチュートリアルを終えたら初回フラグをたてるメソッド
	private void setAleadyVRVisit(){
		PlayerPrefs.SetInt("HomeVRFirstVisit",1);
	}
	
	//event methods
	//public for UI access
	public void InfoMissionButtonClicked(){
		//guard
		if(buttonPressed || screenMoved)
			return;
		
		buttonPressed = true;
		screenMoved = true;

		if (isHomeScene()) {
			FlurryManager.logEvent(FlurryLog.HOME.Home_Information_Tap.ToString());		
			SocialButton.SetActive(false);
			StartCoroutine("InfoMissionButtonClickedContinue");
		}
	}
	
	/// <summary>
	/// The Info back-door sprite is set before the panel slides. The content switch and tutorial
	/// check wait for the slide to finish.
	/// </summary>
	private IEnumerator InfoMissionButtonClickedContinue(){

		BackDoor.GetComponent<Image>().sprite = infoBackDoor;
		menu = SELECTED_MENU.INFO;
		SoundManager.Instance.ButtonClickedSound();
		scollCameraHorizon(false);
		yield return new WaitForSeconds(movingTime);
		view.switchContentInfo();		
		checkMissionFirst(menu);
	}
	
	/// <summary>
	/// Same flow as the Info button, without the Home scene check.
	/// </summary>
	public void VRMissionButtonClicked(){
		//guard
		if(buttonPressed || screenMoved)
			return;
		
		buttonPressed = true;
		screenMoved = true;

		FlurryManager.logEvent(FlurryLog.HOME.Home_VR_Tap.ToString());

		SocialButton.SetActive(false);
		StartCoroutine("VRMissionButtonClickedContinue");
	}

	/// <summary>
	/// Logs the tap and opens an external page through Application.OpenURL. It takes no lock.
	/// </summary>
	public void PuzzqueButtonClicked(){
		FlurryManager.logEvent(FlurryLog.HOME.Home_PUZZQUE_Tap.ToString());
		Application.OpenURL("https://play.google.com/store/apps/details?id=net.obtebex.pazukue");
	}
	
	/// <summary>
	/// The VR list keeps whatever back-door sprite was set last, since selectedMissionButtonTrans
	/// hides BackDoor for VR.
	/// </summary>
	private IEnumerator VRMissionButtonClickedContinue(){
		menu = SELECTED_MENU.VR;
		SoundManager.Instance.ButtonClickedSound();
		scollCameraHorizon(false);
		yield return new WaitForSeconds(movingTime);
		view.switchContentVR();		
		checkMissionFirst(menu);
	}
	
	/// <summary>
	/// Swaps the back-door sprite right away, unlike Info, which swaps it inside its coroutine.
	/// </summary>
	public void ChallengeButtonClicked(){
		//guard
		if(buttonPressed || screenMoved)
			return;
		
		buttonPressed = true;
		screenMoved = true;

		FlurryManager.logEvent(FlurryLog.HOME.Home_Challenge_Tap.ToString());

		SocialButton.SetActive(false);
		BackDoor.GetComponent<Image>().sprite = challengeBackDoor;
		StartCoroutine("ChallengeMissionClickedContinue");
	}
	
	private IEnumerator ChallengeMissionClickedContinue(){
		menu = SELECTED_MENU.CHALLENGE;
		SoundManager.Instance.ButtonClickedSound();
		scollCameraHorizon(false);
		yield return new WaitForSeconds(movingTime);
		view.switchContentChallenge();
		checkMissionFirst(menu);
	}
	
	/// <summary>
	/// Fades out and loads the PlayerPrefsCheat scene after the curtain's fade time.
	/// </summary>
	public void ConfigButtonClicked(){
		StartCoroutine(LoadConfigDelayed(fadeCurtain.FadeTime));
	}
	
	/// <summary>
	/// The social button is hidden first. A player who is not authenticated sees the login panel. A
	/// signed-in player toggles the button panel, which shows the log-out button and sizes the
	/// panel to 600 by 250.
	/// </summary>
	public void SocialButtonClicked(){

		SocialButton.SetActive(false);
		if(!Social.localUser.authenticated){
			SocialLoginPanel.SetActive(true);
			SocialLoginPanel.transform.FindChild("Panel/TitleText").GetComponent<Text>().text = "Google Play Services Login";
		}else{
			SocialButtonPanel.SetActive(!SocialButtonPanel.activeSelf);
			
			GameObject logOutButton = SocialButtonPanel.transform.FindChild("Panel/LogOut").gameObject;
			RectTransform logOutPanel = SocialButtonPanel.transform.FindChild("Panel").GetComponent<RectTransform>();
			logOutButton.SetActive(true);
			logOutPanel.sizeDelta = new Vector2(600.0f,250.0f);
		}
	}
	
	/// <summary>
	/// Hands off to AdMobManager with no lock or state change here.
	/// </summary>
	public void AdmobButtonClicked(){
		AdMobManager.Instance.ShowInterstitialAd();
	}

	/// <summary>
	/// Fades out and then loads a fixed stage scene.
	/// </summary>
	public void SmartPhoneButtonClicked(){
		StartCoroutine(LoadSpecialStageDelayed(fadeCurtain.FadeTime));
	}
	
	//packages for anonymous functions
	private void ButtonPressed(bool v){
		buttonPressed = v;
	}
	
	private void ScreenMoved(bool v){
		screenMoved = v;
	}
	
	//チュートリアルの表示
	private void checkMissionFirst(SELECTED_MENU menu){
		
		//ミッション
		if(menu == SELECTED_MENU.VR ){
			if(!isAleadyVRVisit()){
				//チュートリアルの表示
				HomeCanvasManager.Instance.TouchBackGround.SetActive(true);
				ReturnButton.SetActive(false);
				
				HomeCanvasManager.Instance.contentVR.GetComponent<ScrollControllerHome>().disableChildrenNodes();
				
				BalloonTutorial bt = tutorialObj.GetComponent<BalloonTutorial>();
				
				Hashtable balloonTable = new Hashtable();
				balloonTable.Add("x",distanceBalloonPos2);
				balloonTable.Add("time",movingTime);
				balloonTable.Add("easeType",iTween.EaseType.easeInBack);
				balloonTable.Add("islocal", true);
				iTween.MoveTo(tutorialObj, balloonTable);

				Hashtable infomerTable1 = new Hashtable();
				infomerTable1.Add("x",distanceInfomerPos2);
				infomerTable1.Add("time",movingTime);
				infomerTable1.Add("easetype",iTween.EaseType.easeInBack);
				infomerTable1.Add("islocal", true);
				iTween.MoveTo(InfomerSurfaceTutorial.gameObject, infomerTable1);
			}
		//取説
		}else if(menu == SELECTED_MENU.INFO){
			if(!isAleadyInfoVisit()){
				//チュートリアルの表示
				HomeCanvasManager.Instance.TouchBackGround.SetActive(true);
				ReturnButton.SetActive(false);
				
				HomeCanvasManager.Instance.contentInfo.GetComponent<ScrollControllerHome>().disableChildrenNodes();
			
				BalloonTutorial bt = tutorialObj.GetComponent<BalloonTutorial>();

				Hashtable balloonTable = new Hashtable();
				balloonTable.Add("x",distanceBalloonPos2);
				balloonTable.Add("time",movingTime);
				balloonTable.Add("easetype",iTween.EaseType.easeInBack);
				balloonTable.Add("islocal", true);
				iTween.MoveTo(tutorialObj, balloonTable);

				Hashtable infomerTable1 = new Hashtable();
				infomerTable1.Add("x",distanceInfomerPos2);
				infomerTable1.Add("time",movingTime);
				infomerTable1.Add("easetype",iTween.EaseType.easeInBack);
				infomerTable1.Add("islocal", true);
				iTween.MoveTo(InfomerSurfaceTutorial.gameObject, infomerTable1);

				// Info turns the curtain on for its tutorial, and so does Challenge below. The VR
				// branch does not.
				curtain.SetActive(true);
			}
		//チャレンジ	
		}else if(menu == SELECTED_MENU.CHALLENGE && !isAleadyInfoVisit()){
				//チュートリアルの表示
				HomeCanvasManager.Instance.TouchBackGround.SetActive(true);
				ReturnButton.SetActive(false);
				
				HomeCanvasManager.Instance.contentChallenge.GetComponent<ScrollControllerHome>().disableChildrenNodes();
				
				BalloonTutorial bt = tutorialObj.GetComponent<BalloonTutorial>();
				
				Hashtable balloonTable = new Hashtable();
				balloonTable.Add("x",distanceBalloonPos2);
				balloonTable.Add("time",movingTime);
				balloonTable.Add("easetype",iTween.EaseType.easeInBack);
				balloonTable.Add("islocal", true);
				iTween.MoveTo(tutorialObj, balloonTable);
				
				Hashtable infomerTable1 = new Hashtable();
				infomerTable1.Add("x",distanceInfomerPos2);
				infomerTable1.Add("time",movingTime);
				infomerTable1.Add("easetype",iTween.EaseType.easeInBack);
				infomerTable1.Add("islocal", true);
				iTween.MoveTo(InfomerSurfaceTutorial.gameObject, infomerTable1);
				
				curtain.SetActive(true);
		}
	}
	
	//fadein fadeout helper methods
	public void fadeOut(float time){
		FadeImage.canvasRenderer.SetAlpha(0.0f);
		FadeImage.gameObject.SetActive(true);
		FadeImage.CrossFadeAlpha(1.0f,time, false);
	}
	
	/// <summary>
	/// Fades only to 0.1 alpha. fadeImageTime then deactivates the image after a fixed 2 seconds,
	/// which matches the 2-second calls made here.
	/// </summary>
	public void fadeIn(float time){
		FadeImage.gameObject.SetActive(true);
		FadeImage.CrossFadeAlpha(0.1f, time, false);
		StartCoroutine("fadeImageTime");
	}
	
	IEnumerator fadeImageTime()
	{
		yield return new WaitForSeconds(2.0f);
		
		FadeImage.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Public entry that the tutorial calls when it finishes.
	/// </summary>
	public void TutorialEnd(){
		StartCoroutine("fadeOutFadeIn");
	}
	
	/// <summary>
	/// The screen fades to opaque over 2 seconds. Behind it, the tutorial objects jump out in 0.1
	/// seconds, the balloon index resets and the list is re-enabled, and then the screen fades
	/// back.
	/// </summary>
	private IEnumerator fadeOutFadeIn(){


		BalloonTutorial bt = tutorialObj.GetComponent<BalloonTutorial>();

		fadeOut(2.0f);
		yield return new WaitForSeconds(2.0f);



		curtain.SetActive(false);

		Hashtable balloonTable = new Hashtable();
		balloonTable.Add("x",distanceBalloonPos1);
		balloonTable.Add("time",0.1f);
		balloonTable.Add("easetype",iTween.EaseType.easeInBack);
		balloonTable.Add("islocal", true);
		iTween.MoveTo(tutorialObj, balloonTable);

		Hashtable infomerTable1 = new Hashtable();
		infomerTable1.Add("x",distanceInfomerPos1);
		infomerTable1.Add("time",0.1f);
		infomerTable1.Add("easetype",iTween.EaseType.easeInBack);
		infomerTable1.Add("islocal", true);
		iTween.MoveTo(InfomerSurfaceTutorial.gameObject, infomerTable1);

		bt.resetIndex();
		
		// Items are re-enabled on the list whose tutorial disabled them.
		(menu == SELECTED_MENU.INFO ? contentInfo : menu == SELECTED_MENU.CHALLENGE ? contentChallenge : contentVR).GetComponent<ScrollControllerHome>().interractableChildrenNodes();
		fadeIn(2.0f);
		
		// Only INFO and VR store a visited flag. Any other menu value saves nothing.
		if(menu == SELECTED_MENU.INFO)
		{
			setAleadyInfoVisit();
		}else if(menu == SELECTED_MENU.VR)
		{
			setAleadyVRVisit();
		}
		
		// Restores normal touches and the Return button, which checkMissionFirst had hidden.
		TouchBackGround.SetActive(false);
		ReturnButton.SetActive(true);
	}
	
	/// <summary>
	/// Uses the same two-flag lock as the forward buttons.
	/// </summary>
	public void ReturnMissionButtonClicked(){
		//guard
		if(buttonPressed || screenMoved)
			return;
		
		buttonPressed = true;
		screenMoved = true;
		
		StartCoroutine("ReturnMissionButtonClickedContinue");
	}
	
	/// <summary>
	/// Each visible cat gets a random animation. In Home, Info comes back after event 2 and
	/// Challenge once it is revealed, while VR always comes back. The layout is then restored, and
	/// after movingTime the panel slides back. The ReturnButtonGetout and panel-slide callbacks
	/// release the lock.
	/// </summary>
	public IEnumerator ReturnMissionButtonClickedContinue(){
		SoundManager.Instance.ButtonClickedSound();
		
		if(BlackCatPosition.activeSelf){
			blackCatController.changeAnimation(UnityEngine.Random.Range(0, BlackCatIndexRange + 1));
		}
		
		if(WhiteCatPosition.activeSelf){
			whiteCatController.changeAnimation(UnityEngine.Random.Range(0, WhiteCatIndexRange + 1));
		}
		
		if(isHomeScene()){
			if(EventController.Instance.IsEventCompleted(2)){
				InfoMissionButton.SetActive(true);
			}
			if(CommonData.Instance.IsRevealedChallengeMission()){
				ChallengeButton.SetActive(true);
			}	
			VRMissionButton.SetActive(true);
		}
		

		ShowOnlyMissionOnce = false;
		
		UIMenuInitialize();
		shopButtonAppear();
		yield return new WaitForSeconds(movingTime);
		scollCameraHorizon(true);
		BackDoor.SetActive(false);
		SocialButton.SetActive(true);
		
	}
	
	/// <summary>
	/// This tween has no oncomplete, so it does not touch the lock.
	/// </summary>
	public void InfoMissionButtonAppear(){
		Hashtable ht = new Hashtable();
		ht.Add("x",distanceButtonPos2);
		ht.Add("time",movingTime);
		ht.Add("easetype",iTween.EaseType.easeInBack);
		ht.Add("islocal", true);

		iTween.MoveTo(InfoMissionButton, ht);
	}
	
	/// <summary>
	/// Its oncomplete ButtonPressed(false) releases the buttonPressed half of the lock. The VR,
	/// Puzzque, Return and Challenge getouts below do the same.
	/// </summary>
	public void InfoMissionButtonGetout(){
		Hashtable ht2 = new Hashtable();
		ht2.Add("x",distanceButtonPos1);
		ht2.Add("time",movingTime);
		ht2.Add("easetype",iTween.EaseType.easeInBack);
		ht2.Add("islocal", true);
		ht2.Add("oncomplete", "ButtonPressed");
		ht2.Add("oncompleteparams", false);
		ht2.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(InfoMissionButton, ht2);
	}
	
	public void VRMissionButtonGetout(){
		Hashtable ht2 = new Hashtable();
		ht2.Add("x",distanceButtonPos1);
		ht2.Add("time",movingTime);
		ht2.Add("easetype",iTween.EaseType.easeInBack);
		ht2.Add("islocal", true);
		ht2.Add("oncomplete", "ButtonPressed");
		ht2.Add("oncompleteparams", false);
		ht2.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(VRMissionButton, ht2);
	}

	public void PuzzqueButtonGetout(){
		Hashtable ht2 = new Hashtable();
		ht2.Add("x",distanceButtonPos3 * 2);
		ht2.Add("time",movingTime);
		ht2.Add("easetype",iTween.EaseType.easeInBack);
		ht2.Add("islocal", true);
		ht2.Add("oncomplete", "ButtonPressed");
		ht2.Add("oncompleteparams", false);
		ht2.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(PuzzqueButton, ht2);
	}
	
	/// <summary>
	/// IsStageSelect drops to false as soon as the tween starts, not when it ends.
	/// </summary>
	public void ReturnButtonGetout(){
		Hashtable ht2 = new Hashtable();
		ht2.Add("x",distanceButtonPos1);
		ht2.Add("time",movingTime);
		ht2.Add("easetype",iTween.EaseType.easeInBack);
		ht2.Add("islocal", true);
		ht2.Add("oncomplete", "ButtonPressed");
		ht2.Add("oncompleteparams", false);
		ht2.Add("oncompletetarget", gameObject);
		iTween.MoveTo(ReturnButton, ht2);
		IsStageSelect = false;
	}
	
	public void ChallengeMissionButtonGetout(){
		Hashtable ht2 = new Hashtable();
		ht2.Add("x",distanceButtonPos1);
		ht2.Add("time",movingTime);
		ht2.Add("easetype",iTween.EaseType.easeInBack);
		ht2.Add("islocal", true);
		ht2.Add("oncomplete", "ButtonPressed");
		ht2.Add("oncompleteparams", false);
		ht2.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(ChallengeButton, ht2);
	}
	
	//シールドショップボタンの非表示
	private void shopButtonGetout(){
		if(isHomeScene()){
			iTween.MoveTo(shopButton,
			              iTween.Hash("y",-350,
			            "time",movingTime,
			            "easetype",iTween.EaseType.easeInBack,
			            "islocal", true));
		}
	}
	
	//シールドショップボタンの表示
	private void shopButtonAppear(){
		if(isHomeScene()){
			iTween.MoveTo(shopButton,
			              iTween.Hash("y",-200,
			             	"time",movingTime,
			            	"easetype",iTween.EaseType.easeInBack,
			            	"islocal", true));
		}
	}
	
	public void BalloonChange(int type){
		BalloonClass.changeBalloonType(type);
	}
	
	public void BalloonAppear(){
		BalloonAppear(0);
	}
	
	/// <summary>
	/// Sets the balloon type first, then slides it in. IsDisplayBalloon becomes true only when the
	/// slide completes.
	/// </summary>
	public void BalloonAppear(int type){	
		BalloonChange(type);
		
		Hashtable ht = new Hashtable();
		ht.Add("x",distanceBalloonPos2);
		ht.Add("time",movingTime);
		ht.Add("easeType",iTween.EaseType.easeInBack);
		ht.Add("islocal", true);
		ht.Add("oncomplete","setDisplayBalloon");
		ht.Add("oncompleteparams",true);
		ht.Add("oncompletetarget", gameObject);
		iTween.MoveTo(BalloonPosition, ht);
	}
	
	public void BalloonGetout(){
		Hashtable ht = new Hashtable();
		ht.Add("x",distanceBalloonPos1);
		ht.Add("time",movingTime);
		ht.Add("easeType",iTween.EaseType.easeInBack);
		ht.Add("islocal", true);

		iTween.MoveTo(BalloonPosition, ht);
	}
	
	/// <summary>
	/// Shakes by up to 1 unit on x and y for movingTime.
	/// </summary>
	public void BalloonShakePosition(){
		iTween.ShakePosition(BalloonPosition, iTween.Hash("x", -1f, "y", -1f, "time", movingTime));
	}
	
	/// <summary>
	/// While true, overlayInfomerDescription is ignored, so a purchase result stays on screen for
	/// its full 2 seconds.
	/// </summary>
	private bool overlay = false;
	
	public void overlayInfomerDescription(string description){
		//overlayしていないときだけ文面を書き換える。
		if(!overlay){
			InfomerDescription.text = description;
		}
	}
	
	/// <summary>
	/// Example: cost 100 with 80 held returns false and shows the fail text. Cost 80 with 80 held
	/// opens the confirm dialog and returns true.
	/// </summary>
	public bool callConfirmCheck(MissionStageData msd){
		
		//ミッションをアンロックに必要な通貨数が多かった場合
		if(msd.unlockCost > CommonData.Instance.currency){
			
			StartCoroutine("overlayDescription");
			
			return false;
		//今持ってる通貨数が多かった場合
		}else{
			ConfirmDialogAppear();
			
			return true;
		}
	}
	
	/// <summary>
	/// Shows the success text, closes the dialog and unlocks data for Info or VR at view.index. The
	/// view node is unlocked for every menu value.
	/// </summary>
	public void buyMission(){
		StartCoroutine("overlayBestRegards");		
		ConfirmDialogGetout();
		
		if(menu == SELECTED_MENU.INFO){
			CommonData.Instance.UnlockInformerMission(view.index);
		}else if(menu == SELECTED_MENU.VR){
			CommonData.Instance.UnlockVRMission(view.index);
		}
		
		//カギ外す処理
		view.unlockMissionNode(view.index);
	}
	
	private IEnumerator overlayDescription(){
		overlay = true;
		InfomerDescription.text = Wire.Util.Localize("purchase:fail");
		yield return new WaitForSeconds(2f);
		overlay = false;
	}
	
	private IEnumerator overlayBestRegards(){
		overlay = true;
		InfomerDescription.text = Wire.Util.Localize("purchase:success");
		yield return new WaitForSeconds(2f);
		overlay = false;
	}
	
	/// <summary>
	/// Sets buttonPressed itself, so the menu handlers stay locked while the dialog is open. A
	/// second call while it is already set does nothing.
	/// </summary>
	public void ConfirmDialogAppear(){
		//guard
		if(buttonPressed)
			return;
		
		buttonPressed = true;
		
		iTween.MoveTo(ConfirmDialog, iTween.Hash("x", distanceConfirmDialogPos2, "time",  movingTime, "easetype", iTween.EaseType.easeInBack, "islocal",  true));
	}
	
	/// <summary>
	/// Acts only while buttonPressed is set. Clearing it reopens the menu buttons.
	/// </summary>
	public void ConfirmDialogGetout(){
		//guard
		if(!buttonPressed)
			return;
		
		buttonPressed = false;
		iTween.MoveTo(ConfirmDialog, iTween.Hash("x", distanceConfirmDialogPos1, "time",  movingTime, "easetype", iTween.EaseType.easeInBack, "islocal",  true));
	}
	
	/// <summary>
	/// shopDialog uses the confirm dialog's show and hide positions.
	/// </summary>
	private void shopDialogAppear(){
		iTween.MoveTo(shopDialog, iTween.Hash("x", distanceConfirmDialogPos2, "time",  movingTime, "easetype", iTween.EaseType.easeInBack, "islocal",  true));
	}
	
	private void shopDialogGetout(){
		iTween.MoveTo(shopDialog, iTween.Hash("x", distanceConfirmDialogPos1, "time",  movingTime, "easetype", iTween.EaseType.easeInBack, "islocal",  true));
	}
	
	public void InfomerChangeSurface(int type){
		InfomerSurface.changeFaceSign(type);
	}
	
	public void InfomerTutorialChangeSurface(int type){
		InfomerSurfaceTutorial.changeFaceSign(type);
	}	
	
	public void InfomerAppear(){
		InfomerAppear(0);
	}
	
	/// <summary>
	/// Sets the face first, then slides in. IsDisplayInfomer turns true on completion.
	/// </summary>
	public void InfomerAppear(int surface){
		InfomerChangeSurface(surface);
		
		Hashtable ht = new Hashtable();
		ht.Add("x",distanceInfomerPos2);
		ht.Add("time",movingTime);
		ht.Add("easetype",iTween.EaseType.easeInBack);
		ht.Add("islocal", true);
		ht.Add("oncomplete", "setDisplayInfomer");
		ht.Add("oncompleteparams", true);
		ht.Add("oncompletetarget", gameObject);

		iTween.MoveTo(Infomer, ht);
	}
	
	public void InfomerGetout(){
		Hashtable ht = new Hashtable();
		ht.Add("x",distanceInfomerPos1);
		ht.Add("time",movingTime);
		ht.Add("easetype",iTween.EaseType.easeInBack);
		ht.Add("islocal", true);

		iTween.MoveTo(Infomer, ht);
	}
	
	public void SmartphoneAppear(){
		iTween.MoveTo(SmartPhoneButton,
		              iTween.Hash("x",distanceSmartphonePos2,
						"time",movingTime,
						"easetype",iTween.EaseType.easeInBack,
						"islocal", true));
	}
	
	/// <summary>
	/// Stops the current sound effect before playing the click, so the two do not overlap.
	/// </summary>
	public void SmartphoneGetout(){
		SoundManager.Instance.StopSE();
		SoundManager.Instance.ButtonClickedSound();

		iTween.MoveTo(SmartPhoneButton,
		              iTween.Hash("x",distanceSmartphonePos1,
						"time",movingTime,
						"easetype",iTween.EaseType.easeInBack,
						"islocal", true));
	}
	
	/// <summary>
	/// Restores the home layout: the menu buttons move to x 350 and Return leaves. The Config
	/// button moves in only in debug builds. Infomer and balloon leave, ScrollView drops and
	/// Currency moves aside. EventController is found and Setup is called each time, before event 2
	/// gates Info and event 18 gates Challenge.
	/// </summary>
	public void UIMenuInitialize(){
				
		InfoMissionButtonAppear();
		iTween.MoveTo(VRMissionButton,
		              iTween.Hash("x",distanceButtonPos2,
						"time",movingTime,
						"easetype",iTween.EaseType.easeInBack,
						"islocal", true));
		
		ReturnButtonGetout();
		iTween.MoveTo(ChallengeButton,
		              iTween.Hash("x",distanceButtonPos2,
						"time",movingTime,
						"easetype",iTween.EaseType.easeInBack,
						"islocal", true));
		
		if(Debug.isDebugBuild){ 
			iTween.MoveTo(ConfigButton,
			              iTween.Hash("x", distanceConfigButton,
							"time",movingTime,
							"easetype",iTween.EaseType.easeInBack,
							"islocal", true));
		}
		
		InfomerGetout();
		BalloonGetout();
		
		iTween.MoveTo(ScrollView,
		              iTween.Hash("y",distanceScrollViewPos2,
						"time",movingTime,
						"easetype",iTween.EaseType.easeInBack,
						"islocal", true));
		
		iTween.MoveTo(Currency,
		              iTween.Hash("x",distanceCostViewPos1,
						"time",movingTime,
						"easetype",iTween.EaseType.easeInBack,
						"islocal", true));
		
		

		EventController ec = GameObject.Find("EventController").GetComponent<EventController>();
		ec.Setup();

		if(ec.IsEventCompleted(2)){
			InfoMissionButton.SetActive(true);
		}else{
			InfoMissionButton.SetActive(false);
		}


		if(ec.IsEventCompleted(18)){
			ChallengeButton.SetActive(true);
		}else{
			ChallengeButton.SetActive(false);
		}
	}
	
	private void setDisplayBalloon(bool flg){
		IsDisplayBalloon = flg;
	}
	
	private void setDisplayInfomer(bool flg){
		IsDisplayInfomer = flg;
	}

	/// <summary>
	/// Uses ignoretimescale, and its oncomplete calls setTimeScale(0), which pauses the game once
	/// the balloon is in place. The Infomer slide has no ignoretimescale.
	/// </summary>
	public void stagePopupAppear(){
		InfomerAppear();
		
		Hashtable ht = new Hashtable();
		ht.Add("x",distanceBalloonPos2);
		ht.Add("time",movingTime);
		ht.Add("easeType",iTween.EaseType.easeInBack);
		ht.Add("islocal", true);
		ht.Add("oncomplete","setTimeScale");
		ht.Add("oncompleteparams",0f);
		ht.Add("oncompletetarget", gameObject);
		ht.Add("ignoretimescale",true);
		iTween.MoveTo(BalloonPosition, ht);
	}
	
	/// <summary>
	/// ignoretimescale lets the balloon move out while timeScale is still 0.
	/// </summary>
	public void stagePopupGetout(){
		InfomerGetout();
		
		Hashtable ht = new Hashtable();
		ht.Add("x",distanceBalloonPos1);
		ht.Add("time",movingTime);
		ht.Add("easeType",iTween.EaseType.easeInBack);
		ht.Add("islocal", true);
		ht.Add("ignoretimescale",true);
		iTween.MoveTo(BalloonPosition, ht);
	}
	
	/// <summary>
	/// Called by name from the stagePopupAppear tween. It also raises anyFlag.
	/// </summary>
	private void setTimeScale(float t){
		Time.timeScale = t;
		
		anyFlag = true;
	}
	
	/// <summary>
	/// Moves the menu buttons and the shop button out, and brings Return, Infomer, the balloon and
	/// the list in. Info and Challenge show the back door and currency and refresh the currency
	/// text. VR hides the door and shows the VR effect.
	/// </summary>
	public void selectedMissionButtonTrans(HomeSceneData.STAGE_MISSION_CATEGORY missionMode){
		InfoMissionButtonGetout();
		shopButtonGetout();
		VRMissionButtonGetout();
		ChallengeMissionButtonGetout();
		iTween.MoveTo(ReturnButton,
		              iTween.Hash("x",distanceButtonPos2,
							"time",movingTime,
							"easetype",iTween.EaseType.easeInBack,
							"islocal", true));
		InfomerAppear();
		BalloonAppear();
		
		iTween.MoveTo(ScrollView,
		              iTween.Hash("y",distanceScrollViewPos1,
							"time",movingTime,
							"easetype",iTween.EaseType.easeInBack,
							"islocal", true));
		
		if(missionMode == HomeSceneData.STAGE_MISSION_CATEGORY.INFO_MISSION){
			//取説ドア表示
			BackDoor.SetActive(true);
			VR_Select_Effect_All.SetActive(false);
			
			iTween.MoveTo(Currency,
		              iTween.Hash("x",distanceCostViewPos2,
							"time",movingTime,
							"easetype",iTween.EaseType.easeInBack,
							"islocal", true));
		
			CurrencyText.text = string.Empty + CommonData.Instance.currency;
		}else if(missionMode == HomeSceneData.STAGE_MISSION_CATEGORY.VR_MISSION){
			//VRドア非表示
			BackDoor.SetActive(false);
			VR_Select_Effect_All.SetActive(true);
			
			
		}else if(missionMode == HomeSceneData.STAGE_MISSION_CATEGORY.CHALLENGE_MISSION){
			
			BackDoor.SetActive(true);
			VR_Select_Effect_All.SetActive(false);
			
			iTween.MoveTo(Currency,
		              iTween.Hash("x",distanceCostViewPos2,
							"time",movingTime,
							"easetype",iTween.EaseType.easeInBack,
							"islocal", true));
		
			CurrencyText.text = string.Empty + CommonData.Instance.currency;
			
		}
		
		IsStageSelect = true;
	}
	
	/// <summary>
	/// Counts up every frame and is reset when a load starts. asyncOperation is non-null only
	/// between a load start and the tap that activates it.
	/// </summary>
	float sinceLoadingBegin;
	AsyncOperation asyncOperation;
	private void Update(){
		sinceLoadingBegin += Time.deltaTime;
	
		// While allowSceneActivation is false, Unity holds async load progress at 0.9, so 0.85
		// catches the held state. Example: progress reaching 0.9 at 1.2 seconds still waits until
		// more than 3 seconds have passed.
		if(asyncOperation != null 
			&& asyncOperation.progress >= 0.85f
			&& sinceLoadingBegin > LoadingWait){
			
			// Called on every frame while waiting for the tap, not only once.
			FadeManager.Instance.ShowTapToStart();
			SoundManager.Instance.StopBGM();
			
			// Releasing the primary mouse button or a touch lets the scene activate. Setting
			// asyncOperation to null stops this block.
			if(Input.GetMouseButtonUp(0)){
				asyncOperation.allowSceneActivation = true;
				asyncOperation = null;
				FadeManager.Instance.OnEndAnimation();
			}
		}
	}
	
	/// <summary>
	/// Starts the fade animation, begins loading the named scene with activation held back, resets
	/// the timer that Update checks and logs a tap event for the stage.
	/// </summary>
	public void transitionStartAndGotoScene(string param){
		FadeManager.Instance.OnStartAnimation();
		asyncOperation = Application.LoadLevelAsync(param);
    	asyncOperation.allowSceneActivation = false;
		sinceLoadingBegin = 0;
		
		FlurryManager.logEvent(FlurryLog.GetStageTapName(param));
	}
	
	/// <summary>
	/// Fades the curtain out and loads the SocialMock scene once the given delay has passed. The
	/// Config and special-stage loaders below follow the same pattern, and their callers pass the
	/// curtain's FadeTime.
	/// </summary>
	IEnumerator loadSocialDelayed(float delay){
		fadeCurtain.Fadeout(); 
		yield return new WaitForSeconds(delay);
		Application.LoadLevel("SocialMock");
	}
	
	IEnumerator LoadConfigDelayed(float delay){
		fadeCurtain.Fadeout(); 
		yield return new WaitForSeconds(delay);
		Application.LoadLevel("PlayerPrefsCheat");
	}
	IEnumerator LoadSpecialStageDelayed(float delay){
		fadeCurtain.Fadeout(); 
		yield return new WaitForSeconds(delay);
		Application.LoadLevel("Stage_Informer_2_biribiri");
	}
}
