/*
 * Reveals this object once the player gets within sa units to its left: it turns on the renderer,
 * scales it to 1 by 1 over 0.75 s, and flg then keeps it from triggering again.
 */
using UnityEngine;

public class music_3D_texts_m4 : MonoBehaviour {

	private GameObject player;
	public float sa = 10;
	private bool flg;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
		if(flg == false){
			// E.g. object at x 100 with sa 10 triggers once player x passes 90.
			if(player.transform.position.x + sa > transform.position.x){
				GetComponent<Renderer>().enabled = true;
				TextOn();
				iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.75f));
				flg = true;
			}
		}

	}

	void TextOn(){
	}

}
