using UnityEngine;

public class explosion : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Damages only outside star state, then turns itself off so it hits just once.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
		if (!StarSwitch.Instance.IsStarState() && col.gameObject.CompareTag("Player")){
			if(Life.Instance.IsNoReceievedDamageState())
				return;
			
			Life.Instance.DecrementLife(Life.PLAYER_DAMAGE_TYPE.DEFAULT);
			gameObject.SetActive(false);
			if(Life.Instance.GetLifePoint() <= 0){
				Life.Instance.DeadByExplosionOn();
			}
		}
	}
}
