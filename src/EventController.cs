/*
 * Decides which story event scene plays next and records finished events. Awake registers the
 * first instance as the singleton and builds eventList, where each entry's list index equals its
 * id and its condition callback reads other entries by index. GetEventSceneName walks the list in
 * order and returns the scene of the first entry whose condition holds, remembering it for
 * SetEventCompleted. Conditions combine an entry's own completion, earlier events, VR mode,
 * diamond totals and mission results kept in CommonData, so list order acts as priority.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventController : MonoBehaviour {

	public static EventController Instance{
		get{
			return _instance;
		}
	}

	private EventData selectedEvent = null;

	private static EventController _instance = null;

	/* 作成されたデータ */
	public List<EventData> eventList{
		get;
		private set;
	}

	void Awake(){
		if( !_instance ){
			_instance = this;
		}

		// Setup runs on every instance, including ones that did not become the singleton.
		Setup();
	}
	
	public void Setup () {
		// Scene names do not always follow the index: index 10 is "Event_20", 16 is "Event_17", 17
		// is "Ending", and 19 to 21 are "Event_21" to "Event_23". The callbacks rely on these
		// indexes, so inserting or reordering entries changes which event each condition refers
		// to.
		eventList = new List<EventData>(){
			new EventData( 0, "Event_00", this.isClear00 ),
			new EventData( 1, "Event_01", this.isClear01 ),
			new EventData( 2, "Event_02", this.isClear02 ),
			new EventData( 3, "Event_03", this.isClear03 ),
			new EventData( 4, "Event_04", this.isClear04 ),
			new EventData( 5, "Event_05", this.isClear05 ),
			new EventData( 6, "Event_06", this.isClear06 ),
			new EventData( 7, "Event_07", this.isClear07 ),
			new EventData( 8, "Event_08", this.isClear08 ),
			new EventData( 9, "Event_09", this.isClear09 ),
			new EventData( 10, "Event_20", this.isClear20 ),
			new EventData( 11, "Event_11", this.isClear11 ),
			new EventData( 12, "Event_12", this.isClear12 ),
			new EventData( 13, "Event_13", this.isClear13 ),
			new EventData( 14, "Event_14", this.isClear14 ),
			new EventData( 15, "Event_15", this.isClear15 ),
			new EventData( 16, "Event_17", this.isClear17 ),
			new EventData( 17, "Ending", this.isClearEnding ),
			new EventData( 18, "Event_18", this.isClear18 ),
            new EventData( 19, "Event_21", this.isClear21),
            new EventData( 20, "Event_22", this.isClear22 ),
            new EventData( 21, "Event_23", this.isClear23) // チュートリアル

		};
	}

	public string GetEventSceneName(){
		/* イベントの再生判定＆ステージ名を返す */
		foreach( EventData item in eventList ){
			// The first match wins, so when two conditions hold at once the earlier list position
			// plays first.
			if( item.isClear() ){
				selectedEvent = item;
				return item.sceneName;
			}
		}

		// Home がデフォルト
		return "Home";
	}

	public void SetEventCompleted(){
		if( selectedEvent == null ){
			return;
		}
		selectedEvent.SetCompleted();
	}

	public void SetEventCompletedByEventId( int id ){
		// Only the upper bound is checked; a negative id reaches the list indexer.
		if( id >= eventList.Count ){
			return;
		}

		eventList[id].SetCompleted();
	}

	public void SetAllEventCompleted(){
		for( int i = 0; i < eventList.Count; ++i ){
			SetEventCompletedByEventId(i);
		}
	}

	/* クリア条件 */
	private bool isVRStage(){
		return CommonData.Instance.missionMode == CommonData.MISSION_MODE_TYPE.SHORT_VR;
	}

	private bool isMissionStage(){
		return CommonData.Instance.IsEndlessStageMode();
	}

	private bool isDiamondOver( int normaPoint ){
		return CommonData.Instance.GetCurrency() >= normaPoint;
	}

	private bool isSpecifiedMissionCleared( string sceneName ){
		return CommonData.Instance.IsSpecifiedMissionCleared( sceneName );
	}

	private bool isSpecifiedInformerMissionCleared( string sceneName ){
		MissionStageData missionData = CommonData.Instance.GetInformerMissionStageDataBySceneName( sceneName );
		if( missionData != null ){
			if( missionData.missionState == MissionStageData.MISSION_STATE.CLEARED ){
				return true;
			}
		}

		return false;
	}

	private bool isSpecifiedVRMissionCleared( string sceneName ){
		MissionStageData missionData = CommonData.Instance.GetVRMissionStageDataBySceneName( sceneName );
		if( missionData != null ){
			if( missionData.missionState == MissionStageData.MISSION_STATE.CLEARED ){
				return true;
			}
		}
		
		return false;
	}

	private bool isSpecifiedChallengeMissionCleared( string sceneName ){
		MissionStageData missionData = CommonData.Instance.GetChallengeMissionStageDataBySceneName( sceneName );
		if( missionData != null ){
			if( missionData.missionState == MissionStageData.MISSION_STATE.CLEARED ){
				return true;
			}
		}
		
		return false;
	}

	/* クリア判定用コールバック */
	public bool isClear00(){
		return ( !eventList[ 0 ].IsCompleted() );
	}

	public bool isClear01(){
		// Each condition requires the entry itself to be incomplete, so a completed event is never
		// chosen again; this one also needs event 0 done and VR mode.
		return ( !eventList[ 1 ].IsCompleted() && eventList[ 0 ].IsCompleted() && this.isVRStage() );
	}

	public bool isClear02(){
		return ( !eventList[ 2 ].IsCompleted() && eventList[ 1 ].IsCompleted() && this.isVRStage() );
	}

	public bool isClear03(){
		// Depends on index 20 ("Event_22"), which in turn needs event 2, giving the chain 0, 1, 2,
		// 20, 3 in VR mode.
		return ( !eventList[ 3 ].IsCompleted() && eventList[ 20 ].IsCompleted() && this.isVRStage() );
	}

	public bool isClear04(){
		// True once the currency total reaches the unlock cost of informer mission 0.
		return ( !eventList[ 4 ].IsCompleted() && this.isDiamondOver( CommonData.Instance.GetInformerMissionStageData( 0 ).unlockCost ) );
	}

	public bool isClear05(){
		return ( !eventList[ 5 ].IsCompleted() && this.isSpecifiedMissionCleared( "Stage_Informer_2" ) );
	}

	public bool isClear06(){
		// スペシャルステージのVR6種
		bool ret = false;
		List<string> vrScenes = new List<string>(){ "Stage_VR_2",
													"Stage_VR_3",
													"Stage_VR_4" ,
													"Stage_VR_9" ,
													"Stage_VR_6" ,
													"Stage_VR_10"};

		List<MissionStageData> missionDataList = CommonData.Instance.GetVRMissionList();
		// ret ends true only if at least one of the six listed scenes is in the VR mission list
		// and every listed scene found is cleared; the loop stops at the first uncleared one, and
		// an empty match leaves ret false.
		foreach ( MissionStageData checkMissionData in missionDataList ) {
			if( !vrScenes.Contains(checkMissionData.sceneName) )
			{
				continue;
			}

			if( checkMissionData.missionState != MissionStageData.MISSION_STATE.CLEARED )
			{
				ret = false;
				break;
			}
			else
			{
				ret = true;
			}
		}

		return ( !eventList[ 6 ].IsCompleted() && eventList[ 5 ].IsCompleted() && ret );
	}

	public bool isClear07(){
		return ( !eventList[ 7 ].IsCompleted() && eventList[ 3 ].IsCompleted() );
	}

	public bool isClear08(){
		return ( !eventList[ 8 ].IsCompleted() && eventList[ 20 ].IsCompleted() && this.isDiamondOver( CommonData.Instance.GetInformerMissionStageData( 1 ).unlockCost ) );
	}

	public bool isClear09(){
		return ( !eventList[ 9 ].IsCompleted() && this.isSpecifiedMissionCleared( "Stage_Informer_3" ) );
	}

	public bool isClear20(){
		return ( !eventList[ 10 ].IsCompleted() && this.isSpecifiedMissionCleared( "Stage_Informer_1" ) );
	}

	public bool isClear11(){
		return ( !eventList[ 11 ].IsCompleted() && eventList[ 9 ].IsCompleted() && this.isDiamondOver( CommonData.Instance.GetInformerMissionStageData( 3 ).unlockCost ) );
	}

	public bool isClear12(){
		return ( !eventList[ 12 ].IsCompleted() && this.isSpecifiedMissionCleared( "Stage_Informer_4" ) );
	}

	public bool isClear13(){
		return ( !eventList[ 13 ].IsCompleted() && eventList[ 12 ].IsCompleted() && this.isDiamondOver( CommonData.Instance.GetInformerMissionStageData( 4 ).unlockCost ) );
	}

	public bool isClear14(){
		return ( !eventList[ 14 ].IsCompleted() && this.isSpecifiedMissionCleared( "Stage_Informer_5" ) );
	}

	public bool isClear15(){
		return ( !eventList[ 15 ].IsCompleted() && eventList[ 14 ].IsCompleted() && this.isDiamondOver( CommonData.Instance.GetInformerMissionStageData( 5 ).unlockCost ) );
	}

	public bool isClear17(){
		return ( !eventList[ 16 ].IsCompleted() && this.isSpecifiedMissionCleared( "Stage_Informer_6" ) );
	}

	public bool isClearEnding(){
		return ( !eventList[ 17 ].IsCompleted() && eventList[ 16 ].IsCompleted() );
	}

	public bool isClear18(){
		return ( !eventList[ 18 ].IsCompleted() && eventList[ 17 ].IsCompleted() );
	}

    public bool isClear21()
    {
        return ( !eventList[ 19 ].IsCompleted() && HomeSceneData.Instance.IsCompleteAllTreasure() );
    }

    public bool isClear22()
    {
        return ( !eventList[ 20 ].IsCompleted() && eventList[ 2 ].IsCompleted());
    }

    // チュートリアル
    public bool isClear23()
    {
        // The tutorial plays once event 6 is done, but not once event 9 has been completed.
        return (!eventList[9].IsCompleted() && !eventList[21].IsCompleted() && eventList[6].IsCompleted());
    }

    public bool isHomeVRVisit()
    {
        // Returns true whatever the game state.
        return true;
    }

	public bool IsEventCompleted( int id ){
		// Ids past the end report false instead of throwing.
		if( id >= eventList.Count ){
			return false;
		}
		
		return eventList[id].IsCompleted();
	}
}
