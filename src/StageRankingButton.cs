/*
 * Creates a ranking button from a Resources prefab, but only for an authenticated user in the one
 * ranked stage scene. It returns the button inactive under the given parent, or null otherwise.
 * Clicking it opens the leaderboard UI.
 */
using UnityEngine;

/// <summary>
/// Stage ranking button.
/// </summary>
public class StageRankingButton : MonoBehaviour {

	private const string PATH = "Prefabs/Social/RankingButton";		// <--- Filepath
	private const string SCENE_NAME = "Stage_Informer_1";		
	
	/// <summary>
	/// ランキングボタンを作成します
	/// </summary>
	public static GameObject Create (Transform parent)
	{
		// ログインしてない場合はNullを返す
		if(!Social.localUser.authenticated){ return null; }
		
		if(Application.loadedLevelName != SCENE_NAME){ return null; }
		
		// シーンにランキングボタンを追加します
		GameObject ret = Instantiate (Resources.Load<GameObject> (PATH)) as GameObject;
		// Passing false keeps the prefab's local layout under the parent instead of preserving its
		// world position.
		ret.transform.SetParent (parent, false);
		// Returned inactive; the caller decides when to show it.
		ret.SetActive (false);
		return ret;
	}
	
	/// <summary>
	/// クリックされたランキングボタン
	/// </summary>
	public void OnClickRankingButton(){
		if(Social.localUser.authenticated){
			Social.ShowLeaderboardUI();
		}
	}
}
