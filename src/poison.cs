using UnityEngine;

/// <summary>
/// A static hazard: damage only, never defeated, even during star state.
/// </summary>
public class poison : EnemyBase {

	public GameObject killsound;		//消滅時の音

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(CommonData.Instance.pushedBoostRetryButton)
			return;
		
		
		if (!StarSwitch.Instance.IsStarState() && col.gameObject.CompareTag("Player")	&& !ClearJudge.IsStageEnded()){		// add IsStageEnded
			if(Life.Instance.IsNoReceievedDamageState())
				return;
			
			Life.Instance.DecrementLife(Life.PLAYER_DAMAGE_TYPE.DEFAULT);
			// killsound is turned on to play its sound.
			killsound.SetActive(true);
			if(Life.Instance.GetLifePoint() <= 0){
				Life.Instance.DeadByPoisonOn();
			}
		}
	}
}
