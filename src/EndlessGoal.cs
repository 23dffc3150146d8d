/*
 * Ends the stage when the player enters the goal trigger while the stage is still running. In
 * Stage_Informer_5 and Stage_Informer_7, when StageInstantiator has a stack event, play freezes
 * and that event is shown before a coroutine clears the stage; elsewhere the clear happens at
 * once. Either way, beatBoss sends Beaten to the boss object, spawns the goal effect and removes
 * the goal 2.8 s later.
 */
using UnityEngine;
using System.Collections;

public class EndlessGoal : MonoBehaviour {
	private GameObject maincamera;

	[SerializeField]
	private GameObject bossObj;

	[SerializeField]
	private GameObject goalEffect;

	// Use this for initialization
	void Start ()
	{
		maincamera = GameObject.FindGameObjectWithTag("MainCamera");
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if (ClearJudge.IsStageEnded() == false &&
			col.gameObject.CompareTag("Player")) {
			if (IsRivalEmerge()) {
                StageInstantiator.Instance.stackEvent.SetActive(true);
                // WaitForSeconds in ClearRoutine counts scaled time, so with timeScale 0 its 0.25
                // s only pass once something raises timeScale again, such as the stack event's
                // last entry setting it to 1.
                Time.timeScale = 0;
                StartCoroutine(ClearRoutine());
            } else {
				EndlessGameManager.Instance.execStageClear();
				beatBoss();
			}
		}
	}

	private void beatBoss() {
		// 自身の移動停止処理
		bossObj.SendMessage("Beaten");

		// エフェクトの生成
		Instantiate(goalEffect, transform.position, Quaternion.identity);

		// 不要になったので自身を削除
		Destroy(gameObject, 2.8f);
	}

    private IEnumerator ClearRoutine()
    {
        yield return new WaitForSeconds(0.25f);

		Time.timeScale = 1;
        beatBoss();
        EndlessGameManager.Instance.execStageClear();
    }

    private bool IsRivalEmerge()
    {
        if (StageInstantiator.Instance.stackEvent != null && CommonData.Instance.GetCurrentPlayingStage().sceneName == "Stage_Informer_5") {
            return true;
        }
        if (StageInstantiator.Instance.stackEvent != null && CommonData.Instance.GetCurrentPlayingStage().sceneName == "Stage_Informer_7") {
            return true;
        }
        return false;
    }
}
