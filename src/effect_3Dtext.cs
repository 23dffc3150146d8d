/*
 * Loops a text pop-in: it scales to 0.25 with an elastic ease over a random 0.5 to 1 s while alpha
 * rises by 3 per second; after 5 s TextEnd squashes it to 0.0125 by 0.5 and it fades by 2 per
 * second, then it resets to zero scale and repeats.
 */
using UnityEngine;

public class effect_3Dtext : MonoBehaviour {
	
	private float anime_time;
	private float wide_time;
	private float wide_y;

	private float Timer = 0;
	private float alpha_point = 0f;
	private bool flg;
	// Use this for initialization
	void Start() {
		anime_time = Random.Range (0.5f, 1.0f);
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.25f, "y", 0.25f, "islocal", true, "time", anime_time, "easetype", iTween.EaseType.easeInOutElastic));
	}
	
	// Update is called once per frame
	void Update() {
		Timer = Timer + Time.deltaTime;
		if (flg == false) {
			alpha_point = alpha_point + Time.deltaTime * 3.0f;
			gameObject.GetComponent<TextMesh> ().color = new Color (1f, 1f, 1f, alpha_point);
			if(Timer > 5){
				TextEnd ();
				flg = true;
			}		
		}
		if (flg == true) {
			alpha_point = alpha_point - Time.deltaTime * 2.0f;
			gameObject.GetComponent<TextMesh> ().color = new Color (1f, 1f, 1f, alpha_point);
		}
		// TextEnd reset Timer, so the restart comes 6 s into the fade phase, and alpha falling
		// from 1 reaches 0 after 0.5 s of it.
		if (Timer > 6) {
			transform.localScale = new Vector3 (0, 0, 1);
			iTween.ScaleTo(gameObject, iTween.Hash("x", 0.25f, "y", 0.25f, "islocal", true, "time", anime_time, "easetype", iTween.EaseType.easeInOutElastic));
			Timer = 0;
			alpha_point = 0;
			flg = false;
		}
	}

	void TextEnd(){
		Timer = 0;
		alpha_point = 1f;
		wide_time = Random.Range (0.5f, 1.0f);
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.0125f, "y", 0.5f, "islocal", true, "time", wide_time, "easetype", iTween.EaseType.easeInOutElastic));
	}
}
