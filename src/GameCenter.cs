/*
 * Lazily created singleton that persists across scene loads. It activates the Google Play Games
 * platform, authenticates the local user, and on success pushes stored achievements and the best
 * score. The Show methods open the platform UIs when signed in, and otherwise start a login.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Game center.
/// </summary>
public class GameCenter :MonoBehaviour{
	private static GameCenter _instance = null;										// GameCenterのインスタンス
	private Dictionary<int, string> achievement_dict = new Dictionary<int, string> ();				// <---- 実績のIndexとIDを結びつける辞書
	private Dictionary<int, string> leaderboards_dict = new Dictionary<int, string> ();				// <---- ランキングのIndexとIDを結びつけるための辞書
	public static GameCenter Instance {
		get {
			if (_instance == null) {
				// The first access creates a new GameObject carrying this component and keeps it
				// alive across scene loads.
				_instance = new GameObject (typeof(GameCenter).Name).AddComponent<GameCenter> ();
				DontDestroyOnLoad (_instance.gameObject);
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Gameにログインする
	/// </summary>
	public void Login(){
		// 一度ログインしている場合はなにもしない
		if(Social.localUser.authenticated){return;}
		
		GooglePlayGames.PlayGamesPlatform.Activate();
		GameCenterPlatform.ShowDefaultAchievementCompletionBanner (true);
		Social.localUser.Authenticate (LoginCallBack);
	}
	
	/// <summary>
	/// GameCenterにログインできたかどうか
	/// </summary>
	void LoginCallBack(bool status){
		// On a successful login, it resends everything stored locally: unlocked treasures as
		// achievements, and the saved best score.
		if(status){
			Achievement.CheckAllAndSend();
			Ranking.Send();
		}
	}
	
	/// <summary>
	/// Googleの実績画面を表示する。
	/// </summary>
	public void ShowAchivements(){
		// ログインしている場合は実績一覧
		if(Social.localUser.authenticated){
			Social.ShowAchievementsUI();
		}else{
			// Login only starts authentication and its callback does not open any UI, so the user
			// has to press again after signing in.
			Login ();
		}
	}
	
	/// <summary>
	/// Googleのランキング画面を表示する
	/// </summary>
	public void ShowLeaderboard() {
		// ログインしている場合はランキング
		if(Social.localUser.authenticated){
			Social.ShowLeaderboardUI();
		}else{
			Login ();
		}
	}
}
