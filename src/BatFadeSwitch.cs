/*
 * Caches the CircleCollider2D of a "Treasure" descendant in Start. TreasureOn and TreasureOff then
 * switch it, so neither should run before Start.
 */
using UnityEngine;

public class BatFadeSwitch : MonoBehaviour {
	private CircleCollider2D treasureCollider;

	void Start () {
		this.treasureCollider = GameObjectExtensions.FindDeep(gameObject, "Treasure", true).GetComponent<CircleCollider2D>();
	}

	public void TreasureOn() {
		this.treasureCollider.enabled = true;
	}

	public void TreasureOff() {
		this.treasureCollider.enabled = false;
	}
}
