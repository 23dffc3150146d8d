/*
 * Debug panel that writes current game values from CommonData into UI labels and input fields.
 * Start calls UpdateAllData, which refreshes language, currency, player level and growth point.
 * Each setter rewrites its label as a fixed caption, a space, then the value. Every referenced
 * GameObject must carry the Text or InputField component that is read from it.
 */
using UnityEngine;
using UnityEngine.UI;

/// チートコントローラ
/// 直接UIから切り変えて使う
public class CheatController : MonoBehaviour {

	/// 現在の言語設定のデフォルトテキスト
	private const string currentDefaultLangText = "設定言語";
	/// ゲーム内通貨のデフォルトテキスト
	private const string currencyDefaultText = "所持ダイア";
	/// プレイヤーのレベルのデフォルトテキスト
	private const string playerLevelDefaultText = "プレイヤーのレベル";
	/// 成長ポイントのデフォルトテキスト
	private const string currentGrowthPointDefaultText = "成長ポイント";
	/// 現在プレイ中になっているステージのデフォルトテキスト
	private const string currentPlayStageDefaultText = "プレイ中ステージ";
	/// 現在のVRミッションのデフォルトテキスト
	private const string currentVRMissionStageDefaultText = "現在のVRミッション";
	/// 現在の情報ミッションのデフォルトテキスト
	private const string currentInformerMissionDefaultText = "現在の情報ミッション";

	/// チートに使う値を表示するテキストのオブジェクト(言語設定)
	public GameObject langObj;
	/// チートに使う値を表示するテキストのオブジェクト(ゲーム内通貨)
	public GameObject currencyObj;
	/// チートに使う値を表示するテキストのオブジェクト(プレイヤーレベル)
	public GameObject playerLevelObj;
	/// チートに使う値を表示するテキストのオブジェクト(成長ポイント)
	public GameObject currentGrowthPointObj;
	/// チートに使う値を表示するテキストのオブジェクト(プレイ中ステージ)
	public GameObject currentPlayStageObj;
	/// チートに使う値を表示するテキストのオブジェクト(現在のVRミッション)
	public GameObject currentVRMissionStageObj;
	/// チートに使う値を表示するテキストのオブジェクト(現在の情報ミッション)
	public GameObject currentInformerMissionStageObj;
	/// ゲーム内通貨を増減させるための入力フィールド
	public GameObject diamondInputField;
	/// 成長ポイントを増減させるための入力フィールド
	public GameObject growthpointInputField;

	static CheatController instance = null;

	/// チートコントローラを取得するためのプロパティ
	public static CheatController Instance {
		// Looks up the scene's controller on first use and caches it. It stays null if none
		// exists, so the lookup repeats on later calls.
		get {
			if (null == instance) {
				instance = (CheatController)FindObjectOfType (typeof(CheatController));
			}
			return instance;
		}
	}

	/// UIで使用する値の初期代入と初期化
	public void Start() {
		UpdateAllData();
	}

	/// UIで使用する値の初期代入と初期化
	public void UpdateAllData() {
		SetLang();
		SetCurrency();
		SetPlayerLevel();
		SetCurrentGrowthPoint();
	}

	/// デフォルトに表示される設定言語を表示する
	private void SetLang() {
		Text obj = langObj.GetComponent<Text>();
		
		obj.text = currentDefaultLangText;
		obj.text += ' ';
		obj.text += CommonData.Instance.GetDebugLanguage();
	}

	/// デフォルトに表示されるプレイヤーレベル
	private void SetPlayerLevel() {
		Text obj = playerLevelObj.GetComponent<Text>();
		
		obj.text = playerLevelDefaultText;
		obj.text += ' ';
		obj.text += CommonData.Instance.GetPlayerLevel();
	}

	/// デフォルトに表示されるゲーム内通貨
	private void SetCurrency() {
		Text obj = currencyObj.GetComponent<Text>();

		obj.text = currencyDefaultText;
		obj.text += ' ';
		obj.text += CommonData.Instance.currency;
		
		InputField input = diamondInputField.GetComponent<InputField> ();
		// Seeds the input field with the current amount, so an edit starts from the existing
		// value.
		input.text = CommonData.Instance.currency.ToString();
	}

	/// デフォルトに表示される成長ポイント
	private void SetCurrentGrowthPoint() {
		Text obj = currentGrowthPointObj.GetComponent<Text>();
		
		obj.text = currentGrowthPointDefaultText;
		obj.text += ' ';
		obj.text += CommonData.Instance.GetCurrentGrowthPoint();

		InputField input = growthpointInputField.GetComponent<InputField> ();
		// Seeds the field the same way as the currency field, reading the value again from
		// CommonData.
		input.text = CommonData.Instance.GetCurrentGrowthPoint().ToString();
	}

	/// 現在プレイ中になっているステージの情報を取得しテキストに流しこむ
	private void SetCurrentPlayStage() {
		Text obj = currentPlayStageObj.GetComponent<Text>();
		
		obj.text = currentPlayStageDefaultText;
		obj.text += ' ';
		MissionStageData data = CommonData.Instance.GetCurrentPlayingStage ();
		// The label reads caption, stage name and mission state, separated by single spaces. The
		// stage returned by CommonData must be non-null.
		obj.text += data.name;
		obj.text += ' ';
		obj.text += data.missionState;
	}

	void GetMissionStageData() {

	}
}
