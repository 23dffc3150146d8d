/*
 * Flickers the TextMesh through a fixed sequence of digit strings, one per 0.05 s of Timer,
 * looping every 0.75 s, while its teal tint fades at a random rate and restarts at a random alpha
 * once it drops below zero.
 */
using UnityEngine;

public class effect_3Dtext_random : MonoBehaviour {
	GameObject player;
	float alpha_minus;
	private float alpha_point = 0.4f;
	public TextMesh Effect3DTextText;
	private float Timer;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
		Effect3DTextText = this.GetComponent<TextMesh>(); // 3DTextMeshの取得
		gameObject.GetComponent<TextMesh> ().color = new Color (0.047f, 0.5f, 0.44f, alpha_point);
		// Alpha starts at 0.25 to 0.4 and falls by 0.01 to 0.2 per second, so one fade lasts from
		// about 1.25 s (0.25 / 0.2) to 40 s (0.4 / 0.01).
		alpha_point = Random.Range (0.25f, 0.4f);
		alpha_minus = Random.Range (0.01f, 0.2f);
	}
	
	// Update is called once per frame
	void Update () {
		// Each 0.05 s band of Timer picks one string; e.g. Timer 0.12 falls in the band below
		// 0.15.
		Timer = Timer + Time.deltaTime;
		if(Timer < 0){
			Effect3DTextText.text = "185554617027614474574328";
		}else if(Timer < 0.05f){
			Effect3DTextText.text = "066283206971768983780312";
		}else if(Timer < 0.1f){
			Effect3DTextText.text = "582069838693502957093388";
		}else if(Timer < 0.15f){
			Effect3DTextText.text = "718327442019216602897374";
		}else if(Timer < 0.2f){
			Effect3DTextText.text = "252789585709334422903747";
		}else if(Timer < 0.25f){
			Effect3DTextText.text = "761871887874444691989725";
		}else if(Timer < 0.3f){
			Effect3DTextText.text = "643842661485155170067253";
		}else if(Timer < 0.35f){
			Effect3DTextText.text = "900190818893520528307019";
		}else if(Timer < 0.4f){
			Effect3DTextText.text = "898207141792004550075773";
		}else if(Timer < 0.45f){
			Effect3DTextText.text = "235144668876215351675216";
		}else if(Timer < 0.5f){
			Effect3DTextText.text = "358119176862299068047024";
		}else if(Timer < 0.55f){
			Effect3DTextText.text = "677049573969819153884484";
		}else if(Timer < 0.6f){
			Effect3DTextText.text = "884562833770320804957333";
		}else if(Timer < 0.65f){
			Effect3DTextText.text = "633637559318318725736062";
		}else if(Timer < 0.7f){
			Effect3DTextText.text = "021853668201085302376086";
		}else if(Timer < 0.75f){
			Effect3DTextText.text = "816972396114709824979247";
		}else{
			// On the frame Timer reaches 0.75 it is reset and the text stays as it was.
			Timer = 0;
		}

		alpha_point = alpha_point - Time.deltaTime * alpha_minus;
		gameObject.GetComponent<TextMesh> ().color = new Color (0.047f, 0.5f, 0.44f, alpha_point);
		// The frame where alpha first drops below 0 is still drawn with that value before new ones
		// are picked.
		if(alpha_point < 0){
			alpha_point = Random.Range (0.25f, 0.4f);
			alpha_minus = Random.Range (0.01f, 0.2f);
		}

	}
}
