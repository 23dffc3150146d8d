/*
 * Reads a comma-separated treasure record saved in PlayerPrefs and, for each entry equal to "1",
 * reports 100% progress on the achievement ID at the same index through Unity's Social API.
 * Nothing is reported unless the local user is authenticated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Achievementクラス
/// </summary>
public class Achievement {
	
	/// <summary><c>NO_DATA:データがない場合</c></summary>
	private static string NO_DATA = "NO_DATA";
	
	/// <summary><c>ID: 実績ID</c></summary>
	private static List<string> ID = new List<string>(){"NULL","ACHIEVEMENT_ID_01","ACHIEVEMENT_ID_02","ACHIEVEMENT_ID_03","ACHIEVEMENT_ID_04","ACHIEVEMENT_ID_05","ACHIEVEMENT_ID_06","ACHIEVEMENT_ID_07","ACHIEVEMENT_ID_08","ACHIEVEMENT_ID_09","ACHIEVEMENT_ID_10"};// <---------- 実績ID
	
	/// <summary>
	/// すべてのIDを確認して実績を達成する
	/// </summary>
	public static void CheckAllAndSend(){
		string data = PlayerPrefs.GetString(HomeSceneData.TREASURE_KEY, NO_DATA);
		if(data == NO_DATA){return;}
		string[] scores = data.Split(',');
		// Starts at 1 because ID[0] is a placeholder, so entry i of the record maps to ID[i]. For
		// example, a record whose third field is "1" unlocks ACHIEVEMENT_ID_02.
		for(int i = 1; i < ID.Count; i++){
			Send(scores[i], i);
		}
	}
	
	/// <summary>
	/// 実績を達成する
	/// </summary>
	public static void Send(string treasure, int id){
		if(treasure == "1"){
			if(Social.localUser.authenticated){
				Social.ReportProgress(ID[id], 100.0f, (bool isSucess) => {});
			}
		}
	}
	
	/// <summary>
	/// 実績の達成をGoogleに送信した時の反応
	/// </summary>
	void ProgressCallBack(bool status){
	}
}
