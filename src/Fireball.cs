/*
 * Moves a fireball along its local x axis at x times speed per second with rotation held at zero,
 * and takes one life from the player on contact unless the stage has ended or the player is in the
 * no-damage state.
 */
using UnityEngine;

public class Fireball : MonoBehaviour {

	public float x, y;
	public float speed;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.rotation = Quaternion.Euler(0, 0, 0);
		transform.Translate(x*speed * Time.deltaTime, 0, 0);
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.CompareTag("Player") && !ClearJudge.IsStageEnded())
		{
			if(Life.Instance.IsNoReceievedDamageState())
				return;
			
			Life.Instance.DecrementLife(Life.PLAYER_DAMAGE_TYPE.DEFAULT);
			SoundManager.Instance.PlaySE(SoundManager.Instance.SE_HIT);

			if(Life.Instance.GetLifePoint() <= 0){
				Life.Instance.DeadByFireBall();
			}
		}
	}
}
