/*
 * Starts moving a goal once the player comes within 12 units. It drifts horizontally and, when the
 * player is within sakuteki, gets a sideways push away from the player, followed after a countdown
 * by an equal push the other way. flg blocks a new push until the return push is done. Every
 * frame, move_x also flips sign near the StageRight or StageLeft marker.
 */
using UnityEngine;

public class MoveGoal : MonoBehaviour {
		private float Next_Position;
		private GameObject player;
		public float move_x = 0.0001f;		//ゴールの移動速度

		private GameObject goaldiamond_1;
		private float sa_y;
		private float sa_x;
		public float getaway_x = 0.25f;		//プレイヤーから逃げて行く速度
		public float sakuteki = 9;			//プレイヤーの索敵範囲

		private bool flg;
		private float time = 0.5f;			//逃げ１回の時間
		private float time2 = 0.5f;
		float first_y;
		float return_y;

		private bool flg_mae;
		private bool flg_ushiro;
		private bool flg_Start;

		private GameObject StageLeft;
		private GameObject StageRight;
		private bool TurnLeft;
		private bool TurnRight;

	// Use this for initialization
	void Start () {
		
		player = GameObject.Find("Player");		//プレイヤー
		goaldiamond_1 = GameObject.Find("diamondExMove");
		StageLeft = GameObject.Find("StageLeft");
		StageRight = GameObject.Find("StageRight");

		first_y = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {

		//----------ゴールが動く条件---------
		if(!flg_Start){					//デフォルトはfalse
			if(Vector3.Distance (player.transform.position , transform.position) <= 12){
				flg_Start = true;	//ここまで近づいたらtrue
				if(goaldiamond_1 != null){
					goaldiamond_1.GetComponent<Animator>().enabled = true;		//ゴールのアニメーションを復活
				}
			}
		}

		//----------ゴールの動き---------
		if(flg_Start){
			
			// move_x is a per-frame amount at 60 fps; scaling by 60·deltaTime makes it frame-rate
			// independent, e.g. 0.1 moves 6 units per second.
			Next_Position = transform.position.x + move_x*60*Time.deltaTime;	//ゴールが自動動作（右向き）
			transform.position = new Vector3(Next_Position,transform.position.y,transform.position.z);
			
			if(Vector3.Distance(player.transform.position , transform.position) <= sakuteki && !flg){		//flgは連打防止
				sa_x = player.transform.position.x - transform.position.x;
				
				// sa_x below zero means the player is left of the goal, so the push goes right
				// (+x), away from the player.
				if(sa_x < 0){																//自分(-)よりプレイヤー(X+)が右側
					rigidbody2D.AddForce(	new Vector2(getaway_x, 0));						//自分がプレイヤーから逃げる
					flg = true;
					flg_mae = true;
				}
				else{
					rigidbody2D.AddForce(	new Vector2(-getaway_x, 0));					//自分(+)よりプレイヤー(X-)が右側
					flg = true;
					flg_ushiro = true;
				}
			}
			
			// The first countdown lasts 0.5 seconds; each return push resets the shared time to
			// 1.0, so later escapes wait a full second before reversing.
			if(flg_mae){																		//画面左から
				time -= Time.deltaTime;						//逃げ１回の時間
				if(time <= 0){
					rigidbody2D.AddForce(	new Vector2(-getaway_x, 0));						//２回目の移動は逆方向に
					flg = false;
					flg_mae = false;
					time = 1.0f;																//ctの初期化
				}
			}
			if(flg_ushiro){																//画面右から
				time -= Time.deltaTime;						//逃げ１回の時間
				if(time <= 0){
					rigidbody2D.AddForce(	new Vector2(getaway_x, 0));						//２回目の移動は逆方向に
					flg = false;
					flg_ushiro = false;
					time = 1.0f;																//ctの初期化
				}
			}
		}
		//-----------------------------------

		//----------ゴールの行ったり来たり
		if(transform.position.x+100 >= StageRight.transform.position.x && !TurnLeft){
			TurnRight = false;
			TurnLeft = true;
			// TurnLeft stays set until the left-edge check clears it, so lingering near the right
			// marker flips the drift only once.
			move_x = move_x * -1;
		}
		if(transform.position.x-100 <= StageLeft.transform.position.x && !TurnRight){
			TurnRight = true;
			TurnLeft = false;
			move_x = move_x * -1;
		}
		//--------------------------------
	}
}
