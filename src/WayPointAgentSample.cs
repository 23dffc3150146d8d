/*
 * On start, moves this object along the waypoint path found by name through WayPointPath,
 * repeating without end.
 */
using UnityEngine;

public class WayPointAgentSample : MonoBehaviour {
	public string tweenName = "goalpath";
	public string pathName = "goalpath";
	public bool moveToPath = true;
	public float speed = 2f;
	public iTween.EaseType easeType = iTween.EaseType.easeOutSine;
	

	// Use this for initialization
	void Start () {
        // "time" is the seconds for one pass, so a larger speed means slower travel; looptype loop
        // restarts from the path's start after each pass.
        iTween.MoveTo(gameObject, iTween.Hash("name", tweenName,
                                               "path", WayPointPath.Get(pathName).path,
                                               "movetopath", moveToPath,
                                               "time", speed,
                                               "easetype", easeType,
                                               "looptype", iTween.LoopType.loop));		
	}
}
