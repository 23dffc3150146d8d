/*
 * Moves an enemy in a circle of radius watchlength around its starting local position. On player
 * contact it is beaten during the star state and otherwise costs the player one life. Being beaten
 * gives it an upward impulse and disables its collider, and Update then stops setting its
 * position.
 */
using UnityEngine;

public class Lightball : EnemyBase {

	public float watchlength;				//プレイヤー捕捉距離
	public float speed;	//プレイヤー追跡スピード
	public float delay;					//上下移動

	public Vector3 startposi;
	public Vector3 moveposi;
	float Distance;

	public float deadforce;				//死亡時の上昇力
	public GameObject player;
	
	// Use this for initialization
	void Start () {
		Setup();							//親class共通初期化処理
		
		startposi = transform.localPosition;
		player = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	void Update () {
		// Once beaten it leaves on its death impulse.
		if (isBeaten) return;
		// The angle is (Time.time + 2π·delay)·speed radians, so delay shifts the phase: with speed
		// 1 and delay 0.5 the offset is π, half a turn ahead.
		moveposi = new Vector3(watchlength*Mathf.Cos((Time.time+2.0f*delay*Mathf.PI)*speed),watchlength*Mathf.Sin((Time.time+2.0f*delay*Mathf.PI)*speed),0);
		transform.localPosition =	startposi+moveposi;
	}
	
	void OnTriggerEnter2D(Collider2D col){		//倒されると上昇しスクリーンアウトで死亡

		
		if(CommonData.Instance.pushedBoostRetryButton)
			return;
		
		if(StarSwitch.Instance.IsStarState()){	//star状態中
			if (col.gameObject.CompareTag("Player") && !ClearJudge.IsStageEnded()){		//倒された時のみ
				beaten();						//倒された時の処理
			}
		}
		else{	//通常時
			if (col.gameObject.CompareTag("Player") && !ClearJudge.IsStageEnded()){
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
	
	protected virtual void beaten(){	//倒された時の処理（物理演算を入れて親objectを上昇させ、子objectはTriggenterを消して継続して上昇）
		rigidbody2D.isKinematic = false;
		rigidbody2D.AddForce(Vector2.up * deadforce, ForceMode2D.Impulse);
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_BAT);
		gameObject.collider2D.enabled = false;
		isBeaten = true;
	}
}
