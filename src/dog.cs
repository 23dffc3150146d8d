/*
 * Runs a dog enemy as a three-state machine that acts only after the camera scroll is done. NORMAL
 * walks back and forth, reversing every turnTime seconds, and switches to ALERTED with the run
 * animation and alert mark once the player is within 15 units. ALERTED chases the player at five
 * times speed until it is more than 75 units right of its start, then GIVE_UP patrols until
 * Activate. Contact beats it during the star state and otherwise costs the player a life. Activate
 * undoes a beating and returns it to its start in NORMAL.
 */
using UnityEngine;
using Spine;

public class dog : EnemyBase {
	
	public float deadforce;				//死亡時の上昇力
	public GameObject deadsound;		//消滅時の音
	
	private float totalTime = 0;
	
	public float speed = 1.5f;			//移動スピード
	public float turnTime = 2f;			//方向転換間隔時間
	/// <summary>
	/// Holds -1 or +1 for the current direction; each change also mirrors the sprite by negating
	/// localScale.x.
	/// </summary>
	private int directFlag = -1;		//方向管理フラグ
	
	private GameObject player;

	[SerializeField] private ExclamationMark exclamationMark;	//発見マーク
	private SkeletonAnimation anim;
	
	private AI_STATE aiState;
	private enum AI_STATE {
		NORMAL,		// 通常
		ALERTED,	// 発見
		GIVE_UP		// 諦める
	}
	
	// Use this for initialization
	void Start () {
		player = GameObject.Find("Player");
		Setup();
		anim = transform.Find("DogAnimation").GetComponent<SkeletonAnimation>();
	}
	
	// Update is called once per frame
	void Update () {															//状態によりmove関数切替
		if (!isScrollDone())return;
		switch(aiState) {
		case AI_STATE.NORMAL:
			moveNormal(); break;
		case AI_STATE.ALERTED:
			moveAlerted(); break;
		case AI_STATE.GIVE_UP:
			moveGiveUp(); break;
		}
	}
	
	void moveNormal() {													///通常状態／/2秒後に方向転換
		transform.Translate(directFlag*speed*Time.deltaTime, 0f, 0f);
		totalTime += Time.deltaTime;
		// totalTime accumulates while walking; with turnTime 2 the dog reverses about every 2
		// seconds.
		if(totalTime > turnTime) {
			directFlag *= -1;
			transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
			totalTime = 0;
		}

		if(Vector3.Distance(transform.position, player.transform.position) < 15f) {		///プレイヤー発見
			aiState = AI_STATE.ALERTED;
			anim.AnimationName = "run";
			if(exclamationMark != null) {
				exclamationMark.Show();
			}
		}
	}
	
	void moveAlerted() {														///発見時状態／プレイヤー追尾 ※directFlag不使用であることに注意！
		// Without this 1-unit dead zone, a dog level with the player would overshoot and reverse
		// its facing every frame.
		if(Mathf.Abs(player.transform.position.x - transform.position.x) < 1f) {
			///X座標が近いとBOG値になるため、上記判断を行う
			return;
		}
		// Mathf.Sign returns 1 or -1, so direct is always ±1 and can be compared with directFlag.
		int direct = (int)Mathf.Sign(player.transform.position.x - transform.position.x);
		if(directFlag != direct) {			///方向転換
			directFlag = direct;
			transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
		}
		transform.Translate(direct*speed*5f*Time.deltaTime, 0f, 0f);
		
		// Only distance to the right of the start counts; chasing left never triggers a give-up.
		if(transform.localPosition.x > initPosition.x+75) {				///プレイヤーを追尾しつつ、最初の場所から75離れたら諦める
			aiState = AI_STATE.GIVE_UP;
			anim.AnimationName = "walk";
		}
	}
	
	void moveGiveUp() {													///諦め状態／2秒後に方向転換
		transform.Translate(directFlag*speed*Time.deltaTime, 0f, 0f);
		totalTime += Time.deltaTime;
		if(totalTime > turnTime) {
			directFlag *= -1;
			transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
			totalTime = 0;
		}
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
			if(col.gameObject.CompareTag("Player") && !ClearJudge.IsStageEnded()){
				if(Life.Instance.IsNoReceievedDamageState())
					return;
				
				Life.Instance.DecrementLife(Life.PLAYER_DAMAGE_TYPE.DEFAULT);
				SoundManager.Instance.PlaySE(SoundManager.Instance.SE_HIT);
				
				if(Life.Instance.GetLifePoint() <= 0){
					Life.Instance.DeadByDogOn();
				}
			}
		}
	}
	
	protected virtual void beaten(){	//倒された時の処理（物理演算を入れて親objectを上昇させ、子objectはTriggenterを消して継続して上昇）
		rigidbody2D.isKinematic = false;
		rigidbody2D.AddForce(Vector2.up * deadforce, ForceMode2D.Impulse);
		SoundManager.Instance.PlaySE(SoundManager.Instance.SE_DOGDEFEAT);
		gameObject.collider2D.enabled = false;
		isBeaten = true;
	}

	private bool isScrollDone() {
		return CameraMotionManager.Instance.IsScrollDone();
	}
	
	public override void Activate() {
		// Only a beaten dog needs its body made kinematic again and its collider re-enabled.
		if(isBeaten) {
			rigidbody2D.isKinematic = true;
			gameObject.collider2D.enabled = true;
			isBeaten = false;
		}
		
		// The return to start and the alert-mark reset happen only once a start position has been
		// saved.
		if(initPositionSetted) {
			gameObject.transform.localPosition = initPosition;
			if(exclamationMark != null) {
				exclamationMark.Reset();
			}
		}
		// Any earlier state, including GIVE_UP, restarts as a normal patrol.
		aiState = AI_STATE.NORMAL;
	}
}
