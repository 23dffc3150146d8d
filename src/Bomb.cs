/*
 * Every time this object is enabled, it moves to where the object named "Player" is at that
 * moment.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
	void OnEnable() {
		GameObject player = GameObject.Find ("Player");
		transform.position = player.transform.position;
	}
}
