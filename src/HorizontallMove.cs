using UnityEngine;

public class HorizontallMove : MonoBehaviour {

	public float x;
	public float time = 5;
	
	private bool firstMove = true;
	
	// Use this for initialization
	void Start () {
		// Ping-pongs linearly in local space between the start point and local x, taking time
		// seconds each way.
		iTween.MoveTo( gameObject, iTween.Hash("x", x, "islocal", true, "time", time, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear) );
	}
	
	// Update is called once per frame
	void Update () {

	}
}
