/*
 * Drives a chasing enemy: a polling coroutine checks the player's distance every 0.1 seconds,
 * starts a per-frame chase coroutine when the player comes within watchlength, and stops it when
 * the player leaves that range. Contact with the player beats the enemy while the star state is
 * on, and otherwise costs the player one life. Beating it stops all coroutines and hands the body
 * to physics with an upward impulse.
 */
using UnityEngine;
using System.Collections;

public class KoumoriPursuit : EnemyBase {

	public float watchlength;				//プレイヤー捕捉距離
	public float speed;	//プレイヤー追跡スピード
	public float delay;					//上下移動

	public Vector3 startposi;
	public Vector3 moveposi;
	float Distance;

	public float deadforce;				//死亡時の上昇力
	public GameObject player;
	
	private Coroutine pursuitCoroutine;
	private bool isPersuiting;
	
	// Use this for initialization
	void Start () {
		Setup();							//親class共通初期化処理
		
		startposi = transform.localPosition;
		player = GameObject.Find("Player");
		
		StartCoroutine(PursuitProcess());
	}
	
	void OnTriggerEnter2D(Collider2D col){		//倒されると上昇しスクリーンアウトで死亡

		// Contacts are ignored entirely while the boost retry flag is set.
		if(CommonData.Instance.pushedBoostRetryButton)
			return;
		
		if(StarSwitch.Instance.IsStarState()){	//star状態中
			if (col.gameObject.CompareTag("Player") && !ClearJudge.IsStageEnded()){		//倒された時のみ
				beaten();						//倒された時の処理
			}
		}
		else{	//通常時
			if (col.gameObject.CompareTag("Player")	&& !ClearJudge.IsStageEnded()){
				if(Life.Instance.IsNoReceievedDamageState())
					return;

				Life.Instance.DecrementLife(Life.PLAYER_DAMAGE_TYPE.DEFAULT);
				SoundManager.Instance.PlaySE(SoundManager.Instance.SE_HIT);
				
				if(Life.Instance.GetLifePoint() <= 0){
					Life.Instance.DeadByPlasmaOn();
				}
			}
		}
	}

	/// <summary>
	/// Stops the chase, lets physics take over with an upward impulse and switches off its own collider
	/// so it cannot be hit again.
	/// </summary>
	protected virtual void beaten(){	//倒された時の処理（物理演算を入れて親objectを上昇させ、子objectはTriggenterを消して継続して上昇）
		StopAllCoroutines();
		rigidbody2D.isKinematic = false;
		rigidbody2D.AddForce(Vector2.up * deadforce, ForceMode2D.Impulse);
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_BAT);
		gameObject.collider2D.enabled = false;
		isBeaten = true;
	}
	private IEnumerator PursuitProcess() {
		while(true) {
			float dist = Vector2.Distance(transform.position, player.transform.position);
			// PursuitPlayer sets isPersuiting before its first yield, which runs immediately on
			// StartCoroutine, so the next poll cannot start a second chase.
			if(dist <= watchlength && !isPersuiting) {
				pursuitCoroutine = StartCoroutine(PursuitPlayer());
			} else if(dist > watchlength && isPersuiting) {
				isPersuiting = false;
				StopCoroutine(pursuitCoroutine);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	private IEnumerator PursuitPlayer() {
		isPersuiting = true;
		while(true) {
			transform.position = Vector2.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
			yield return null;
		}
	}
}
