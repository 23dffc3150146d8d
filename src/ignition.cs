using UnityEngine;

/// <summary>
/// First player contact switches bomb on and turns this object off after falsetime seconds.
/// </summary>
public class ignition : MonoBehaviour {
	public GameObject bomb;
	public float falsetime;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}


	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.CompareTag("Player")){
			bomb.SetActive(true);
			// Collider is off at once so the bomb is not triggered again while waiting.
			gameObject.collider2D.enabled = false;
			Invoke ("makemyselffalse", falsetime);
		}
	}

	void makemyselffalse(){
		gameObject.SetActive(false);
	}
}
