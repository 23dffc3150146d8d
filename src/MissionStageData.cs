/*
 * Describes one mission stage: fixed settings read from a CSV resource by LoadCsv, plus progress
 * (state, high score, rank) saved to and restored from PlayerPrefs under the stage's scene name.
 * Display strings are localized once, when the object is built from keys in the CSV. The two rank
 * tables hold per-rank values in C, B, A, S order, so a CLEAR_RANK value minus one indexes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Localization;

public class MissionStageData
{
    public enum MISSION_STATE
    { 
        UNREVEALED,
        LOCKED,
        UNLOCKED,
        PLAYED,
        CLEARED
    }

    /// <summary>
    /// NONE is 0, so an unranked result maps to index -1 in the rank tables and the getters reject
    /// it; C to S are 1 to 4.
    /// </summary>
    public enum CLEAR_RANK
    {
        NONE = 0,
        C,
        B,
        A,
        S,
    }
    /// <summary>
    /// LoadCsv rejects any line whose comma-split count differs from this, so a field that contains
    /// a comma breaks its row.
    /// </summary>
    const int CSV_COLUMN_NUM = 18;

    public int stageIndex;
    public string name;
    public string sceneName;
    public MISSION_STATE missionState;
    public int unlockCost;
    public int hiScore;
    public CLEAR_RANK clearRank;
    public string stageDescription;
    public int stageDescriptionSurface;
    public string stageLockedDescription;
    public int[] rankNormaRemainTimes;
    public int firstClearPoint;
    public int[] rankPoints;


    /// <summary>
    /// A sectionNum of -1 uses the localized name as is; any other value is inserted with
    /// string.Format, e.g. a text "Stage {0}" with 3 gives "Stage 3".
    /// </summary>
    public MissionStageData(
        int idx,
        string nameKey,
        int sectionNum,
        string scene,
        MISSION_STATE state,
        int cost,
        string descriptionKey,
        int surface,
        string unlockDescriptionKey,
        int rankS,
        int rankA,
        int rankB,
        int rankC,
        int firstCP,
        int rpS,
        int rpA,
        int rpB,
        int rpC)
    {
        stageIndex = idx;
        if (sectionNum != -1)
        {
            this.name = string.Format (Wire.Util.Localize (nameKey), sectionNum);
        }
        else
        {
            this.name = Wire.Util.Localize (nameKey);
        }
        this.sceneName = scene;
        this.missionState = state;
        this.unlockCost = cost;
        this.hiScore = 0;
        this.clearRank = CLEAR_RANK.NONE;
        this.stageDescription = Wire.Util.Localize (descriptionKey);
        this.stageDescriptionSurface = surface;
        // An empty unlock key gives an empty locked description, with no localization lookup.
        if (unlockDescriptionKey != string.Empty) {
            this.stageLockedDescription = Wire.Util.Localize (unlockDescriptionKey);
        } else {
            this.stageLockedDescription = string.Empty;
        }
        // Stored in reverse of the parameter order: index 0 holds C and index 3 holds S.
        rankNormaRemainTimes = new int[] {rankC, rankB, rankA, rankS};
        firstClearPoint = firstCP;
        rankPoints = new int[] {rpC, rpB, rpA, rpS};
    }


	/// <summary>
	/// ゲームステージの状態を保存する
	/// </summary>
	/// <param name="state"> MissionStageData.MISSION_STATEの値 </param>
	/// <param name="score"> ハイスコア値 </param>
    public void SaveStageStatus(MISSION_STATE state, int score, CLEAR_RANK rank)
    {
        // Writes state, score and rank as integers under the scene name, e.g. CLEARED, 1200 and
        // rank A give "4,1200,3", then logs a Flurry stage-clear event with the rank name. The
        // score is stored as given, with no comparison against the old high score.
        this.missionState = state;
        this.hiScore = score;
        this.clearRank = rank;
		string prefsKey = this.sceneName;

        PlayerPrefs.SetString(prefsKey, getStageStatusString(state, score, rank));

        // Log
        string eventName = FlurryLog.GetStageClearLogName(this.sceneName);

        Hashtable param = new Hashtable();
        param.Add("CLEAR_RANK", clearRank.ToString());
        FlurryManager.logEvent(eventName, param);
    }

    /// <summary>
    /// Same save, but under a caller-chosen key and without the analytics event.
    /// </summary>
    public void SaveStageStatusWithScene(MISSION_STATE state, int score, CLEAR_RANK rank, string prefsKey)
    {
        this.missionState = state;
        this.hiScore = score;
        this.clearRank = rank;

        PlayerPrefs.SetString(prefsKey, getStageStatusString(state, score, rank));
    }

	/// <summary>
	/// ゲームステージの状態を読み込み、自身に保持する
	/// </summary>
    public void LoadStageStatus()
    {
		string prefsKey = this.sceneName;
		// With no saved entry, the default is built from the current fields, so the object keeps
		// its CSV values; int.Parse throws on a malformed saved string.
		string stageStatus = PlayerPrefs.GetString(prefsKey, getStageStatusString(this.missionState, this.hiScore, this.clearRank));

		string[] stageStatusArray = stageStatus.Split(',');
		this.missionState = (MISSION_STATE)(int.Parse(stageStatusArray[0]));
		this.hiScore = int.Parse(stageStatusArray[1]);
        // Saved entries with only state and score get rank NONE.
        this.clearRank = (CLEAR_RANK)(int.Parse(stageStatusArray.Length < 3 ? "0" : stageStatusArray[2]));
    }

	private string getStageStatusString(MISSION_STATE state, int score, CLEAR_RANK rank)
	{
		string[] stageStatusArray = new string[] { ((int)state).ToString(), score.ToString(), ((int)rank).ToString() };
		string stageStatus = string.Join(",", stageStatusArray);
		return stageStatus;
	}

	public void setStageDescription (string s) {this.stageDescription = s;}

    public int GetNormaRemainTime(CLEAR_RANK rank)
    {
        // E.g. rank S (4) gives index 3, the rankS value, while NONE gives -1 and the method
        // returns -1.
        int rankIndex = (int)rank - 1;
        if (rankIndex < 0 || rankIndex >= rankNormaRemainTimes.Length)
        {
            return -1;
        }

        return rankNormaRemainTimes[rankIndex];
    }

    public int GetRankPoint(CLEAR_RANK rank)
    {
        int rankIndex = (int)rank - 1;
        if (rankIndex < 0 || rankIndex >= rankPoints.Length)
        {
            return -1;
        }

        return rankPoints[rankIndex];
    }


    public static List<MissionStageData> LoadCsv(string filePath)
    {
        List<MissionStageData> list = new List<MissionStageData> ();
        
        // Trim drops blank lines at the start and end of the file, and removing \r accepts both
        // CRLF and LF line endings.
        string csv = ((TextAsset)Resources.Load (filePath, typeof(TextAsset))).text;

        csv = csv.Trim().Replace( "\r", string.Empty );
        
        string[] allLines = csv.Split ('\n');


        int lineNum = 0;
        foreach (string line in allLines)
        {
            string[] vars = line.Split(',');
            // An empty file still yields one empty line and throws with lineNum=0; lineNum counts
            // from 0.
            if (vars.Length != CSV_COLUMN_NUM)
            { 
                throw new System.Exception ("invalid column num. lineNum=" + lineNum);
            }
            // Column order: index, name key, section number, scene, state, unlock cost,
            // description key, surface, unlock description key, rank times S/A/B/C, first-clear
            // points, rank points S/A/B/C.
            list.Add(new MissionStageData(
                int.Parse (vars [0]),
                vars [1],
                int.Parse (vars [2]),
                vars [3],
                (MISSION_STATE)int.Parse (vars [4]),
                int.Parse (vars [5]),
                vars [6],
                int.Parse (vars [7]),
                vars [8],
                int.Parse (vars [9]),
                int.Parse (vars [10]),
                int.Parse (vars [11]),
                int.Parse (vars [12]),
                int.Parse (vars [13]),
                int.Parse (vars [14]),
                int.Parse (vars [15]),
                int.Parse (vars [16]) ,
                int.Parse (vars [17])
            )
            );
            lineNum++;
        }
        
        return list;
    }

}
