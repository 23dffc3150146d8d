using UnityEngine;

/// <summary>
/// SNSでログインなどする画面を表示するクラス
/// </summary>
public class SocialPanel : MonoBehaviour {
	public GameObject socialButton;
	
	/// <summary>
	/// Googleの実績画面を表示する。
	/// </summary>
	public void AchievementButton(){
		// ログインしている場合は実績一覧
		if(Social.localUser.authenticated){
			Social.ShowAchievementsUI();
		}
		// The panel closes whether or not the UI could be shown.
		CloseWindow();
	}
	
	/// <summary>
	/// Googleのランキング画面を表示する
	/// </summary>
	public void RankingButton() {
		// ログインしている場合はランキング
		if(Social.localUser.authenticated){
			Social.ShowLeaderboardUI();
		}
		CloseWindow();
	}
	
	/// <summary>
	/// GameCenterからログアウト
	/// </summary>
	public void LogOutButton() {
		// ログインしている場合はログアウト
		if(Social.localUser.authenticated){
			((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
		}
		CloseWindow();
	}
	
	/// <summary>
	/// SNS画面を閉じる	
	/// </summary>
	public void CloseWindow(){
		socialButton.SetActive(true);
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Googleのログインする。
	/// </summary>
	public void Login(){
		// Login is asynchronous, so the panel closes before authentication finishes.
		GameCenter.Instance.Login();
		socialButton.SetActive(true);
		this.gameObject.SetActive(false);
	}
}
