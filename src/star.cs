/*
 * On player contact, sets the StarSwitch flag, disables its collider, renderer and trail, and
 * spawns a particle.
 */
using UnityEngine;

public class star : ItemBase {
	// Use this for initialization
	void Start () {
		Setup();
    }

	//プレイヤー接触
	protected override void CollideToPlayer()
	{
		StarSwitch.Instance.SetStarFlag(true);
		
		gameObject.collider2D.enabled = false;
		gameObject.renderer.enabled = false;
		trail.enabled = false;
		Instantiate(particle, transform.position, Quaternion.identity);
	}

}
