/*
 * Holds a car still until the camera scroll finishes, then drives it left at speed and destroys it
 * once it passes x = -10 or killtime seconds after it leaves every camera view. A collision with
 * the player outside the star state costs one life.
 */
using UnityEngine;

public class car : MonoBehaviour {
	
	public float x, y;					//出現
	public float speed;					//移動スピード
	public float killtime;				//消滅するまで

	public GameObject killsound;		//消滅時の音
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {			//画面外へ時間経過で消滅
		if (!isScrollDone()) {
			rigidbody2D.velocity = new Vector3(0,0,0);
			return;
		}
		rigidbody2D.velocity = new Vector3(-1*speed,0,0);

		if(transform.position.x <= -10){
			Destroy(this.gameObject);
		}
	}
	
	void OnBecameInvisible()
	{
		Destroy(this.gameObject, killtime);
	}
	
	void OnCollisionEnter2D(Collision2D col){		//player衝突で死亡
		if(!StarSwitch.Instance.IsStarState()){
			if (col.gameObject.CompareTag("Player")	&& !ClearJudge.IsStageEnded()){		// add IsStageEnded
				if(Life.Instance.IsNoReceievedDamageState())
					return;

				Life.Instance.DecrementLife(Life.PLAYER_DAMAGE_TYPE.DEFAULT);
				SoundManager.Instance.PlaySE(SoundManager.Instance.SE_HIT);

				// The car death call is made only when the clear flag equals STAGE_CLEAR and life
				// is zero or below.
				if(ClearJudge.Clearflag == ClearJudge.FLAG.STAGE_CLEAR && Life.Instance.GetLifePoint() <= 0){
					Life.Instance.DeadByCarOn();
				}					
			}
		}
	}

	private bool isScrollDone() {
		return CameraMotionManager.Instance.IsScrollDone();
	}
}
