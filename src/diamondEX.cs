/*
 * Collectible worth 5 points that never homes, since Start turns homing off after Setup. On
 * contact it always scores and disables its collider and trail. Only when destroyable is set does
 * it spawn particle2, hide itself and play the collect effect.
 */
using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent(typeof(Renderer))]
public class diamondEX : ItemBase {

	private int pluspoint = 5;
	[SerializeField] private bool destroyable = true;
	
	void Start () {
		Setup();
		enableHoming = false;
	}
	
	protected override void CollideToPlayer() {
		Score.incrementScore(pluspoint);
		if(destroyable) {
			if(particle2 != null) {
				Instantiate(particle2, transform.position, Quaternion.identity);
			}
			gameObject.renderer.enabled  = false;
			ShowCollideEffect();
		}
		gameObject.collider2D.enabled = false;
		if(trail != null) {
			trail.enabled = false;
		}
	}
	
	/// <summary>
	/// Unlike the base Activate, this neither moves the item back nor resets homing.
	/// </summary>
	public override void Activate() {
		gameObject.collider2D.enabled = true;
		gameObject.renderer.enabled  = true;
		if(trail != null) {
			trail.enabled = true;
		}
	}
	
	public int GetPlusPoint() {
		return pluspoint;
	}
}
