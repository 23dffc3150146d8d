/*
 * Holds the player's saved progress as a lazily created singleton. The first read of Instance
 * builds the growth data, loads three mission lists from CSV resources along with each stage's
 * stored status, and reads the diamond count from PlayerPrefs. Home screens pick a stage by
 * stageIndex through one of the SetCurrent methods, and the stage getters and saveStageStatus then
 * act on that currentStage. State changes from unlocking and revealing go through setState, and
 * every diamond change goes through AddCurrency, which clamps the value and writes it back to
 * PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Save-data hub for the whole run: growth, the three mission lists, the stage being played,
/// diamonds and the current mode.
/// </summary>
public class CommonData {
	/// <summary>
	/// PlayerPrefs key for the diamond count: the constructor reads it with a default of 0 and
	/// AddCurrency rewrites it after every change.
	/// </summary>
	private const string PREFS_KEY_CURRENCY = "Currency";

	/* ENDRESS first: before any stage is played the mode does not read as a VR stage */
	public enum MISSION_MODE_TYPE {
		ENDRESS,
		BOSS,
		SHORT_VR
	}

	public enum ENDLESS_DIRECTION_TYPE {
		RIGHT,
		LEFT
	}

	/// <summary>
	/// Created on the first read of Instance, and nothing in this class replaces it, so the lists
	/// loaded by the constructor live for the rest of the run.
	/// </summary>
	private static CommonData _instance;
	public static CommonData Instance {
		get {
			if( _instance == null ){
				_instance = new CommonData();
			}
			return _instance;
		}
	}

	public MISSION_MODE_TYPE missionMode;
	public ENDLESS_DIRECTION_TYPE endlessDirection;
	public bool pushedRetryButton;
	public bool pushedBoostRetryButton;

	/// <summary>
	/// The private setter leaves only the constructor and AddCurrency to change this, so the clamp
	/// and the save always happen together.
	/// </summary>
	public int currency { get; private set; }

	private GrowthData growthData;
	private List<MissionStageData> vrList;
	private List<MissionStageData> informerList;
	private List<MissionStageData> challengeList;
	private MissionStageData currentStage;

	/// <summary>
	/// Each list's saved statuses are loaded here, before any getter can hand the list out.
	/// </summary>
	private CommonData()
	{
		growthData = new GrowthData();
		growthData.LoadGrowthData();

		vrList = loadList( "GameData/MissionData/VRMission" );
		informerList = loadList( "GameData/MissionData/InformerMission" );
		challengeList = loadList( "GameData/MissionData/ChallengeMission" );

		currency = PlayerPrefs.GetInt( PREFS_KEY_CURRENCY, 0 );
	}

	private static List<MissionStageData> loadList( string path )
	{
		List<MissionStageData> list = MissionStageData.LoadCsv( path );
		foreach( MissionStageData data in list ){
			data.LoadStageStatus();
		}
		return list;
	}

	/* 成長 */
	public GrowthData GetGrowthData()
	{
		return growthData;
	}

	public bool AddGrowthPoint( int addedPoint )
	{
		return growthData.AddGrowthPoint( addedPoint );
	}

	public int GetPlayerLevel()
	{
		return growthData.playerLevel;
	}

	public int GetCurrentGrowthPoint()
	{
		return growthData.growthPoint;
	}

	public float getFeverTime()
	{
		return growthData.GetFeverTime();
	}

	public float getMagnetTime()
	{
		return growthData.GetMagnetTime();
	}

	/* GrowthData has no clock member: the clock is an item, so it takes the item-level time */
	public float getClockTime()
	{
		return growthData.GetHatTime();
	}

	/* ミッション */
	public List<MissionStageData> GetVRMissionList()
	{
		return vrList;
	}

	public List<MissionStageData> GetInformerMissionList()
	{
		return informerList;
	}

	public List<MissionStageData> GetChallengeMissionList()
	{
		return challengeList;
	}

	public MissionStageData GetVRMissionStageData( int index )
	{
		// List.Find returns the first stage with this stageIndex, or null when there is none.
		return vrList.Find( d => d.stageIndex == index );
	}

	public MissionStageData GetInformerMissionStageData( int index )
	{
		return informerList.Find( d => d.stageIndex == index );
	}

	public MissionStageData GetVRMissionStageDataBySceneName( string sceneName )
	{
		return vrList.Find( d => d.sceneName == sceneName );
	}

	public MissionStageData GetInformerMissionStageDataBySceneName( string sceneName )
	{
		return informerList.Find( d => d.sceneName == sceneName );
	}

	public MissionStageData GetChallengeMissionStageDataBySceneName( string sceneName )
	{
		return challengeList.Find( d => d.sceneName == sceneName );
	}

	public void SetCurrentVRMissionStage( int index )
	{
		// If no stage matches, currentStage becomes null. The stage getters below read
		// currentStage, so a matching stage must be set before they are called.
		currentStage = GetVRMissionStageData( index );
	}

	public void SetCurrentInformerMissionStage( int index )
	{
		currentStage = GetInformerMissionStageData( index );
	}

	public void SetCurrentChallengeMissionStage( int index )
	{
		currentStage = challengeList.Find( d => d.stageIndex == index );
	}

	public MissionStageData GetCurrentPlayingStage()
	{
		return currentStage;
	}

	public string getStageName()
	{
		return currentStage.name;
	}

	/* ノルマ: the diamonds the stage's clear condition requires */
	public int getNormaPoint()
	{
		// Reads the ClearCondition found in the loaded scene on each call, not the stage data, so
		// the scene must contain one.
		return Object.FindObjectOfType<ClearCondition>().requiredDiamond;
	}

	public int getHiScorePoint()
	{
		return currentStage.hiScore;
	}

	public bool isMissionStateCleared()
	{
		return currentStage.missionState == MissionStageData.MISSION_STATE.CLEARED;
	}

	public void saveStageStatus( MissionStageData.MISSION_STATE state, int score, MissionStageData.CLEAR_RANK rank )
	{
		currentStage.SaveStageStatus( state, score, rank );
	}

	/* UNREVEALED -> LOCKED */
	public void RevealInformerMission( int index )
	{
		MissionStageData data = GetInformerMissionStageData( index );
		// Only an UNREVEALED stage moves to LOCKED, so a repeated call on an already revealed
		// stage changes nothing.
		if( data.missionState == MissionStageData.MISSION_STATE.UNREVEALED ){
			setState( data, MissionStageData.MISSION_STATE.LOCKED );
		}
	}

	public void UnlockInformerMission( int index )
	{
		unlock( GetInformerMissionStageData( index ) );
	}

	public void UnlockVRMission( int index )
	{
		unlock( GetVRMissionStageData( index ) );
	}

	/* Challenge costs are paid per play (ChallengeModeCostDiamond), so opening them is free */
	public void UnlockAllChallengeMission()
	{
		foreach( MissionStageData data in challengeList ){
			// Relies on the declared order of MISSION_STATE: any state that compares below
			// UNLOCKED is raised to it, and the rest keep their state.
			if( data.missionState < MissionStageData.MISSION_STATE.UNLOCKED ){
				setState( data, MissionStageData.MISSION_STATE.UNLOCKED );
			}
		}
	}

	public bool IsRevealedChallengeMission()
	{
		// Returns false for an empty list and true as soon as one challenge stage has left
		// UNREVEALED.
		return challengeList.Exists( d => d.missionState != MissionStageData.MISSION_STATE.UNREVEALED );
	}

	public bool IsSpecifiedMissionCleared( string sceneName )
	{
		// The ?? chain searches the VR list, then the informer list, then the challenge list, so
		// the first list that holds the scene name decides.
		MissionStageData data = GetVRMissionStageDataBySceneName( sceneName ) ?? GetInformerMissionStageDataBySceneName( sceneName ) ?? GetChallengeMissionStageDataBySceneName( sceneName );
		return data != null && data.missionState == MissionStageData.MISSION_STATE.CLEARED;
	}

	public int GetClearStageCount()
	{
		System.Predicate<MissionStageData> cleared = d => d.missionState == MissionStageData.MISSION_STATE.CLEARED;
		return vrList.FindAll( cleared ).Count + informerList.FindAll( cleared ).Count + challengeList.FindAll( cleared ).Count;
	}

	/// <summary>
	/// Spends the unlock cost once: a stage already unlocked, played or cleared is left as it is.
	/// </summary>
	private void unlock( MissionStageData data )
	{
		if( data.missionState >= MissionStageData.MISSION_STATE.UNLOCKED ){
			return;
		}
		// AddCurrency clamps at 0. For example, 30 diamonds and a cost of 50 leave 0, and the
		// stage is still unlocked.
		AddCurrency( -data.unlockCost );
		setState( data, MissionStageData.MISSION_STATE.UNLOCKED );
	}

	private static void setState( MissionStageData data, MissionStageData.MISSION_STATE state )
	{
		// Passes back the stage's current hiScore, clearRank and sceneName, so only the state is
		// changed in what gets saved.
		data.SaveStageStatusWithScene( state, data.hiScore, data.clearRank, data.sceneName );
	}

	/* 通貨 */
	public int GetCurrency()
	{
		return currency;
	}

	public void AddCurrency( int added )
	{
		// The result stays within 0 to MAX_CURRENCY. For example, 30 plus -50 gives 0.
		currency = Mathf.Clamp( currency + added, 0, Wire.Define.MAX_CURRENCY );
		PlayerPrefs.SetInt( PREFS_KEY_CURRENCY, currency );
	}

	public void ChallengeModeCostDiamond()
	{
		// Charges the current stage's unlockCost on every play, so currentStage must already be
		// set.
		AddCurrency( -currentStage.unlockCost );
	}

	public void SetChallengeCostToText( int index, Text text )
	{
		// The index must belong to a challenge stage, because the lookup result is used directly.
		text.text = challengeList.Find( d => d.stageIndex == index ).unlockCost.ToString();
	}

	/* モード */
	public bool IsEndlessStageMode()
	{
		// Only SHORT_VR counts as non-endless here. BOSS stages share the endless path that
		// Life.dead takes.
		return missionMode == MISSION_MODE_TYPE.ENDRESS || missionMode == MISSION_MODE_TYPE.BOSS;
	}

	public string GetDebugLanguage()
	{
		// Returns an empty string when the key has never been saved.
		return PlayerPrefs.GetString( Wire.Define.DEBUGLANG_KEY, string.Empty );
	}
}
