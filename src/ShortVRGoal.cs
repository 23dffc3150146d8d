/*
 * Ends the stage when the player reaches this goal, if the stage hasn't ended and the manager's
 * clear condition is the target type, then spawns the goal effect and destroys the goal 2.8
 * seconds later.
 */
using UnityEngine;

public class ShortVRGoal : MonoBehaviour {
	
	[SerializeField] private GameObject goalEffect;

	void OnTriggerEnter2D(Collider2D col) {
		if (!ClearJudge.IsStageEnded()
		    && col.gameObject.CompareTag ("Player")
		    && ShortVRGameManager.Instance.IsClearConditionTypeTarget()) {

			ShortVRGameManager.Instance.execStageClear();
			Instantiate(goalEffect, transform.position, Quaternion.identity);
			// 途中でDestroyがかからないように、エフェクト継続時間分だけ設定
			Destroy(gameObject, 2.8f);
		}
	}
}
