/*
 * Groups VR mission stages into a series built from a comma-separated id list. Its completion flag
 * persists in PlayerPrefs under the prefix plus the series id. It can check whether every stage is
 * cleared and unlock all of them through CommonData.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionSeries{
	private const string PREFS_KEY_PREFIX = "MissionSeriesComp";
	
	private int seriesId;
	private List<MissionStageData>	 list;
	private bool completed;

	public int rewardDiamond;
	public string seriesName;
	public string nextSeriesName;
	
	string prefsKey;
		
	public MissionSeries(int id, string csvStrIds, int reward, string name, string next)
	{
		seriesId = id;
		// int.Parse throws on a non-numeric entry, such as the empty one left by a trailing comma.
		// Ids with no stage data are skipped.
		string[] strIdList = csvStrIds.Split(',');
		list = new List<MissionStageData>();
		foreach(string strId in strIdList)
		{
			MissionStageData stageData = CommonData.Instance.GetVRMissionStageData(int.Parse(strId));
			if (stageData == null)
			{
				continue;
			}
			list.Add(stageData);
		}
		rewardDiamond = reward;
		
		seriesName = name;
		nextSeriesName = next;
		
		prefsKey = PREFS_KEY_PREFIX + seriesId.ToString();
		this.completed = PlayerPrefs.GetInt( prefsKey, 0 ) != 0;
	}
	
	public void CompleteSeries()
	{
		this.completed = true;
		PlayerPrefs.SetInt( prefsKey , 1 );
	}
	
	public bool IsCompleted()
	{
		return this.completed;
	}
	
	public bool IsClearAllMission()
	{
		// 無限系0000はステージ全クリがありえないので、未回収扱いでスルー
		if (rewardDiamond < 0)
		{
			// A negative reward always reports not cleared. Otherwise an empty stage list returns
			// true.
			return false;
		}
		bool allComp = true;
		foreach (MissionStageData data in list)
		{
			if( data.missionState != MissionStageData.MISSION_STATE.CLEARED )
			{
				allComp = false;
				break;
			}
		}
		return allComp;
	}
	
	
	public void UnlockMissions()
	{
		foreach (MissionStageData data in list)
		{
			CommonData.Instance.UnlockVRMission(data.stageIndex);
		}
		
	}
}
