/*
 * Goal trigger under a moving boss: when the Player enters before the stage has ended, it clears
 * the stage, stops the path mover two parents up, detaches itself, sends "Beaten" to the boss,
 * spawns the clear effect and destroys itself after 2.8 s.
 */
using UnityEngine;

public class ChallengeGoal : MonoBehaviour {
	GameObject maincamera;
	[SerializeField]
	GameObject bossObj;  // ボスオブジェクト

	[SerializeField]
	GameObject goalEffect;  // クリアエフェクト

	// Use this for initialization
	void Start () {
		maincamera = GameObject.FindGameObjectWithTag("MainCamera");
	}
	
	
	void OnTriggerEnter2D (Collider2D col) {
		if(ClearJudge.IsStageEnded())
		{
			return;
		}
		// プレイヤーだったらクリア
		if(col.gameObject.CompareTag ("Player")) {
			ShortVRGameManager.Instance.execStageClear();
			beatBoss();
		}
	}

	void beatBoss()
	{
		// コウモリを撃破する
		gameObject.transform.parent.transform.parent.gameObject.GetComponent<KoumoriPathMove>().StopMove();
		
		this.transform.parent = null;

		bossObj.SendMessage("Beaten");
		
		GameObject.Instantiate(goalEffect,this.transform.position,Quaternion.identity);
		
		Destroy(gameObject,2.8f);
	}
	
}
