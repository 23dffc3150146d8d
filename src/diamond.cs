/*
 * Collectible that adds pluspoint to the score on contact, then hides itself and plays the base
 * collect effect; homing and Activate come from ItemBase.
 */
using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent(typeof(Renderer))]
public class diamond : ItemBase {

	public int pluspoint;
	
	void Start () {
		Setup();
	}
	
	protected override void CollideToPlayer() {
		Score.incrementScore(pluspoint);
		gameObject.collider2D.enabled = false;
		gameObject.renderer.enabled  = false;
		if(trail != null) {
			trail.enabled = false;
		}
		ShowCollideEffect();
	}

	public int GetPlusPoint() {
		return pluspoint;
	}
}
