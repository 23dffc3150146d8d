/*
 * On contact, pushes the player away from the blast centre with a force of coefficient times speed
 * along the blast-to-player direction. Outside the star state it first checks the no-damage state,
 * then also costs one life and deactivates the blast so it hits once.
 */
using UnityEngine;

public class blast : MonoBehaviour {

	public float coefficient;
	public float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.CompareTag("Player")	&& !ClearJudge.IsStageEnded()){		// add IsStageEnded
			if(StarSwitch.Instance.IsStarState()){
				Vector3 forceblast = (col.transform.position-transform.position).normalized * speed;
				col.rigidbody2D.AddForce(coefficient * forceblast);
			}
			else{
				if(Life.Instance.IsNoReceievedDamageState())
					return;

				Vector3 forceblast = (col.transform.position-transform.position).normalized * speed;
				col.rigidbody2D.AddForce(coefficient * forceblast);

				Life.Instance.DecrementLife(Life.PLAYER_DAMAGE_TYPE.DEFAULT);
				gameObject.SetActive(false);

				if(Life.Instance.GetLifePoint() <= 0){
					Life.Instance.DeadByExplosionOn();
				}
			}
		}
	}
}
