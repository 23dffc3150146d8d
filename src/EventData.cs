/*
 * Holds one story event's id, scene name, completion state and condition callback, with the state
 * stored in PlayerPrefs under "Event" plus the id, so id 21 uses "Event21". The constructor reads
 * the stored value, INCOMPLETED when absent, and both setters write it back immediately.
 */
using UnityEngine;

public class EventData {

	private const string PREFS_KEY_PREFIX = "Event";

	public int eventId;
	public string sceneName;

	/* ステータス */
	public enum EVENT_STATE{
		INCOMPLETED,
		COMPLETED
	};
	public EVENT_STATE eventState;

	/* コールバック */
	public delegate bool ClearJudgeCallback();
	public ClearJudgeCallback isClear;

	public EventData( int id, string scene, ClearJudgeCallback clearCallback ){
		eventId = id;
		sceneName = scene;

		eventState = (EVENT_STATE)PlayerPrefs.GetInt( this.getPrefsKey(), (int)EVENT_STATE.INCOMPLETED );

		isClear = clearCallback;
	}

	/* EVENT COMPLETED 判定 */
	public bool IsCompleted(){
		return eventState == EVENT_STATE.COMPLETED;
	}

	public void SetCompleted(){
		eventState = EVENT_STATE.COMPLETED;

		this.saveEventData();
	}

	public void ClearCompleted(){
		eventState = EVENT_STATE.INCOMPLETED;
		
		this.saveEventData();
	}

	/* Local */
	private void saveEventData(){
		PlayerPrefs.SetInt( this.getPrefsKey(), (int)eventState );
	}

	private string getPrefsKey(){
		return PREFS_KEY_PREFIX + eventId.ToString();
	}
}
