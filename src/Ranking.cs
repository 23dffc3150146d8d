/*
 * Keeps a best score for one stage in PlayerPrefs, under a key built from a prefix and the stage
 * name, and submits it to a leaderboard via Social.ReportScore. SaveAndSend stores a value only
 * when it runs inside that stage's scene and the value is strictly higher. Send submits the stored
 * value only when the stage's saved record marks it cleared and the user is authenticated.
 */
using UnityEngine;
using System;

/// <summary>
/// Ranking.
/// </summary>
public class Ranking {
	
	/// <summary><c>DEFAULT_VALUE:デフォルトのハイスコアの値</c></summary>
	private static float DEFAULT_VALUE = 0;
	
	/// <summary><c>NO_DATA:データがない場合</c></summary>
	private static string NO_DATA = "NO_DATA";
	
	/// <summary><c>RANKINGDATA:ランキングのもととなる売上情報</c></summary>
	private static string RANKING_DATA = "RANKING_DATA_";
	
	/// <summary><c>RANKING_STAGE:ランキングのステージ</c></summary>
	private static string RANKING_STAGE = "Stage_Informer_1";
	
	/// <summary><c>KEY:保存先</c></summary>
	private static string KEY{
		get{
			return RANKING_DATA + RANKING_STAGE;		
		}
	}
	
	/// <summary>
	/// スコアを保存され、実績を達成する
	/// </summary>
	public static void SaveAndSend( float value){
		
		// Stage_Informer_1じゃない場合来ない
		if(Application.loadedLevelName != RANKING_STAGE){return;}
		// The comparison is strict, so an equal score is neither saved nor sent. Because the
		// default is 0, the first positive score always gets stored.
		if(PlayerPrefs.GetFloat(KEY, DEFAULT_VALUE) < value){
			PlayerPrefs.SetFloat(KEY, value);
			PlayerPrefs.Save();
			
			// 送信
			Send();
		}else{
			// スコアは載せなかったから送らない
		}
	}
	
	/// <summary>
	/// ランキングを送信する
	/// </summary>
	public static void Send(){
		
		// ステージクリアしてないときは来ない
		if(IsStageClear()){
			
			float value = PlayerPrefs.GetFloat(KEY, DEFAULT_VALUE);
			// The cast truncates toward zero, so 12.9 is reported as 12.
			long new_value = (long) value;
			if(Social.localUser.authenticated){
				Social.ReportScore(new_value, "LEADERBOARD_ID", (bool isSucess) => {});
			}
		}else{
			// 最終面クリアしてないから送らない
		}
	}
	
	/// <summary>
	/// ランキングを送信した時の返事
	/// </summary>
	void ProgressCallBack(bool status){
	}
	
	/// <summary>
	/// Ranking.NO_DATAより値が変化すると、クリアする
	/// </summary>
	private static bool IsStageClear(){
		// The stage record is comma-separated with the state as its first field; int.Parse throws
		// if that field is not an integer.
		string data = PlayerPrefs.GetString(RANKING_STAGE, NO_DATA);
		if(data == NO_DATA){return false;}
		string[] stageChanger = data.Split(',');
		int swith = int.Parse (stageChanger[0]);
		if(swith == (int)MissionStageData.MISSION_STATE.CLEARED){
			return true;
		}
		
		return false;	
	}
}
