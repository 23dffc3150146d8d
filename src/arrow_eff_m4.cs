/*
 * Arrow effect in two tween stages: Start scales the arrow and its trail to arrow_scale and moves
 * it locally to (arrow_x, 2) over 0.7 s; CompleteHandler then moves local y to arrow_y over
 * arrow_time after delay_time; CompleteHandler_2 shifts PlayerPosition by x_point, shakes
 * BackPanel, spawns Hit_eff at the arrow and destroys the arrow after 1 s.
 */
using UnityEngine;

public class arrow_eff_m4 : MonoBehaviour {
	public float arrow_scale = 0.2f;
	public float arrow_x;
	public float arrow_y = 30.0f;
	public float arrow_time;
	public float delay_time;
	public float x_point;
	private float alpha_point = 1.0f;
	private bool flg;
	private GameObject Player;
	private GameObject BackPanel;
	private GameObject Hit_eff;

	// Use this for initialization
	void Start () {
		Player = GameObject.Find ("PlayerPosition");
		BackPanel = GameObject.Find ("BackPanel");
		Hit_eff = CacheLoader.Load<GameObject>("Hit_eff");


		transform.localScale = new Vector3 (arrow_scale, arrow_scale, transform.localScale.z);
		GetComponent<TrailRenderer>().startWidth = arrow_scale;
		GetComponent<TrailRenderer>().endWidth = arrow_scale;
		// iTween calls the completion handlers by name, so renaming CompleteHandler or
		// CompleteHandler_2 breaks the chain.
		iTween.MoveTo(gameObject, iTween.Hash("x", arrow_x, "y", 2f, "islocal", true, "time", 0.7f,
			"oncomplete", "CompleteHandler", "oncompleteparams", "Complete"));
	}

	private void CompleteHandler(string message){
		iTween.MoveTo(gameObject, iTween.Hash("y", arrow_y, 
			"islocal", true, "time", arrow_time,
			"delay", delay_time,
			"oncomplete", "CompleteHandler_2", "oncompleteparams", "Complete"));
	}
	
	private void CompleteHandler_2(string message){
		// A time of 0 applies the shift to PlayerPosition at once.
		iTween.MoveBy(Player, iTween.Hash("x", x_point, "time", 0f, "easeType", "easeInOutExpo"));
		iTween.ShakePosition(BackPanel, iTween.Hash("x", -0.25f, "y", -0.25f, "time", 1.5f));
		Hit_eff = (GameObject)Instantiate(Hit_eff, transform.position, Quaternion.identity);
		Destroy(gameObject, 1f);
	}

	private void CompleteHandler_3(string message){
	}
}
