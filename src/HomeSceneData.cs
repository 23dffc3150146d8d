/*
 * Holds home-scene data reached through a static Instance: two contrast-graph tables copied in
 * Awake from scene objects, the player's treasure collection, and a saved scroll position per
 * mission category. Treasure ownership lives in PlayerPrefs under TREASURE_KEY as one
 * comma-separated string, with a "0" or "1" per TREASURE member in enum order. Reads go through
 * treasureStockGet, which also refreshes treasureStockCSV. Set and clear each read the whole
 * string, change one entry and write it all back.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeSceneData : MonoBehaviour
{

    /// <summary>
    /// Filled in Awake from the SerializableKVString on the "LoadingRandomContrastGraphs" object,
    /// which must be active in the scene for GameObject.Find to return it.
    /// </summary>
    public Dictionary<string, string> randomContrastGraph {
        get;
        private set;
    }

    /// <summary>
    /// Filled in Awake the same way from the "LoadingContrastGraphs" object.
    /// </summary>
    public Dictionary<string, string> contrastGraph {
        get;
        private set;
    }

    public static readonly string TREASURE_KEY = "TREASURE";

    public enum STAGE_MISSION_CATEGORY
    {
        DUMMY_MISSION = 0,
        VR_MISSION,
        INFO_MISSION,
        CHALLENGE_MISSION,
    }

    /// <summary>
    /// Positions in the stored string follow these values 0 to 11, so reordering or inserting
    /// members changes which stored entry each treasure reads.
    /// </summary>
    public enum TREASURE
    {
        FISH_FIGURE = 0,
        CAT_PEPE,
        CAT_POPO,
        GRAND_PIANO,
        TSUTAN_NYAMEN,
        MONYARIZA,
        TRUNPET,
        CANDLE_STAND,
        CONTRABASS,
        CROWN,
        CHAIR,
        PINO,
    }

    public TREASURE trasure;

    public TREASURE missionCategory;

    public List<GameObject> scenarioObjects;

    /// <summary>
    /// Last array split from the stored string; rewritten on every treasureStockGet call.
    /// </summary>
    public string[] treasureStockCSV {
        get;
        private set;
    }

    private static HomeSceneData _instance;
    public static HomeSceneData Instance {
        get { return _instance; }
    }

    string suffix = "SELECTED_POSITION";

    void Awake ()
    {
        //変数に代入するだけならオブジェクトの生存チェックをしない
        if (!_instance)
        {
            // The first instance to wake wins; a later HomeSceneData still loads its own tables,
            // but Instance keeps pointing at the first.
            _instance = this;
        }
        
        //コントラストグラフデータ取得
        SerializableKVString sc = GameObject.Find ("LoadingContrastGraphs").GetComponent<SerializableKVString> ();
        contrastGraph = sc.fieldOfList.GetTable ();
        
        //ランダムモードコントラストグラフデータ取得
        SerializableKVString sc2 = GameObject.Find ("LoadingRandomContrastGraphs").GetComponent<SerializableKVString> ();
        randomContrastGraph = sc2.fieldOfList.GetTable ();
    }


    void Start ()
    {
        
    }

    //宝物情報をカンマ区切りで取得する。読み込んだあとpublic変数のtreasureStockCSVに代入する。
    public string[] treasureStockGet ()
    {

        //すでに設定済みならそのデータを、なければデフォルトで全部0の場合を読み込む
        string getValue = PlayerPrefs.GetString (TREASURE_KEY, getDefaultTreasure ());

        //カンマ区切りを配列に代入
        treasureStockCSV = getValue.Split (',');

        // With nothing saved, the default gives twelve "0" entries, so the array has one slot per
        // TREASURE member.
        return treasureStockCSV;
    }

    public bool IsCompleteAllTreasure ()
    {
        string[] values = treasureStockGet ();
        for (var i = 0; i < values.Length; i++)
        {
            // PINO (index 11) is not needed for completion; every other entry must parse to
            // exactly 1, and a non-numeric entry makes int.Parse throw.
            if (i == (int)TREASURE.PINO)
            {
                continue;
            }

            if (int.Parse (values [i]) != 1)
            {
                return false;
            }
        }

        return true;
    }

    //宝物収集状態の記録
    //param:記録する宝物のenum名
    public void treasureStockSet (HomeSceneData.TREASURE param)
    {
        string stockSetCSV = string.Empty;

        //今のデータを取得
        string[] stocks = treasureStockGet ();

        //デフォルトでは１は解禁済みなため
        stocks [0] = "1";

        //enumの種類を取得
        System.Array values = System.Enum.GetValues (typeof(HomeSceneData.TREASURE));

        //TREASUREenumの名前ごとに処理
        for (int i = 0; i < values.Length; i++)
        {
            // Enum values run 0 to 11 without gaps, so position i here equals (int)param; the
            // stored string needs an entry for every member for stocks[i] to exist.
            System.Object value = values.GetValue (i);

            //パラメータとして渡ってきたものは１に設定
            if (value.ToString () == param.ToString ())
            {
                stocks [i] = "1";
            }
        }
        
        //配列をカンマ区切りに変換
        for (int i = 0; i < stocks.Length; i++)
        {
            if (i != 0)
            {
                stockSetCSV += ",";
            }
            stockSetCSV += stocks [i];
        }
        
        //カンマ区切りを保存
        PlayerPrefs.SetString (TREASURE_KEY, stockSetCSV);

        // Only members below PINO go on to Achievement.Send, which gets the entry just written
        // ("1") and the treasure's index.
        if (param >= HomeSceneData.TREASURE.PINO)
        {
            return;
        }

        //Achievement
        Achievement.Send (stocks [(int)param], (int)param);
    }

    //宝物一つの収集記録を解除する
    public void treasureStockClear (HomeSceneData.TREASURE param)
    {
        string stockClearCSV = string.Empty;

        //今のデータを取得
        string[] stocks = treasureStockGet ();

        // Entry 0 is forced to "1" before the loop, so clearing any other treasure also marks
        // FISH_FIGURE as owned, while clearing FISH_FIGURE itself still ends with "0" because the
        // loop runs after.
        stocks [0] = "1";

        //enumの種類を取得
        System.Array values = System.Enum.GetValues (typeof(HomeSceneData.TREASURE));

        //TREASUREenumの名前ごとに処理
        for (int i = 0; i < values.Length; i++)
        {
            System.Object value = values.GetValue (i);

            //パラメータとして渡ってきたものは０に設定
            if (value.ToString () == param.ToString ())
            {
                stocks [i] = "0";
            }
        }

        //配列をカンマ区切りに変換
        for (int i = 0; i < stocks.Length; i++)
        {
            if (i != 0)
            {
                stockClearCSV += ",";
            }
            stockClearCSV += stocks [i];
        }

        //カンマ区切りを保存
        PlayerPrefs.SetString (TREASURE_KEY, stockClearCSV);
    }

    //全宝物取得
    public void AllTreasureStocked ()
    {
        // Covers FISH_FIGURE through CHAIR (11 calls), leaving PINO untouched; each call re-reads
        // and rewrites PlayerPrefs and sends its own achievement.
        for (int i = 0; i <= (int)TREASURE.CHAIR; i++)
        {
            treasureStockSet ((HomeSceneData.TREASURE)i);
        }
    }


    //デフォルトの宝物状態のカンマ区切り文字列取得
    string getDefaultTreasure ()
    {
        //enumの種類を取得
        System.Array values = System.Enum.GetValues (typeof(HomeSceneData.TREASURE));

        string defaultCSV = string.Empty;

        //TREASUREenumの名前ごとに処理
        for (int i = 0; i < values.Length; i++)
        {
            System.Object value = values.GetValue (i);
            

            // A comma goes before every entry except the first, so 12 members give 11 separators.
            if (i != 0)
            {
                defaultCSV += ",";
            }

            //基本未入手のため0を設定する
            defaultCSV += "0";
        }

        return defaultCSV;
    }

    public void SaveSelectedNodePosition (STAGE_MISSION_CATEGORY category, float position)
    {
        // Key is the category name plus "_SELECTED_POSITION", e.g. VR_MISSION_SELECTED_POSITION.
        PlayerPrefs.SetFloat (category.ToString () + "_" + suffix, position);
    }

    public float LoadSelectedNodePosition (STAGE_MISSION_CATEGORY category)
    {
        // -1f is returned when nothing was saved for the category, so a saved -1 cannot be told
        // apart from no entry.
        if (PlayerPrefs.HasKey (category.ToString () + "_" + suffix))
        {
            return PlayerPrefs.GetFloat (category.ToString () + "_" + suffix);
        }
        else
        {
            return -1f;
        }
    }

}
