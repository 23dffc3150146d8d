/*
 * Shows a localized monologue on a UI text panel when the scene starts, and on click saves the
 * treasure parameters to the home scene data and loads the Home scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasTalk : MonoBehaviour {
    //宝箱から取得できるアイテムを取得
    private GetTreasureParameter treasure;
    //セリフキーを取得する
    [SerializeField] string monologueKey;
    [SerializeField] GameObject panelText;
    /// <summary>
    /// Set by the first instance to wake; later instances leave it as is.
    /// </summary>
    private static CanvasTalk _instance = null;
    public static CanvasTalk Instance {
        get {
            return _instance;
        }
    }

    // Use this for initialization
    void Awake()
    {

        //インスタンスが生成されていなかったら
        //インスタンスを設定
        if(!_instance) {
            _instance = this;
        }
    }
    void Start () {
        treasure = GameObject.Find("GetTreasureParameter").GetComponent<GetTreasureParameter>();

        // With no panel or an empty key, the panel keeps its existing text.
        if (panelText != null && monologueKey != string.Empty) {
            Text text = panelText.GetComponent<Text>();
            text.text = Wire.Util.Localize(monologueKey);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    //クリックしたら家に帰るようにする
    [ContextMenu("Home Scene transition")]
    public void OnClickedTranceScene() {
        gotoHomeScne();
    }

    public void gotoHomeScne() {

        var treasureObject = GameObject.Find("Treasure");
        // Without an object named Treasure, nothing is saved and no scene loads.
        if (treasureObject != null) {
            HomeSceneData.Instance.treasureStockSet(treasure.param);
            ApplicationManager.Instance.Load("Home");
        }
    }
}
