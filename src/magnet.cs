/*
 * On player contact, calls MagnetSwitch.GainMagnet, disables its collider, renderer and trail,
 * spawns a particle and plays the item-get sound. Homing is switched off after Setup.
 */
using UnityEngine;

public class magnet : ItemBase {
    // Use this for initialization
	void Start () {
		trail = gameObject.GetComponent<TrailRenderer>();
		Setup();
		enableMagnetHoming = false;
    }

	//プレイヤー接触
	protected override void CollideToPlayer() {
        MagnetSwitch.Instance.GainMagnet();
		
		gameObject.collider2D.enabled = false;
		gameObject.renderer.enabled = false;
        trail.enabled = false;
        
        Instantiate(particle, transform.position, Quaternion.identity);
        SoundManager.Instance.PlaySE(SoundManager.Instance.SE_ITEMGET);
		}

}
