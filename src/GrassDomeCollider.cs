/*
 * Counts a player collision as a dome hit only in star state, then clears the star and resets the
 * magnet.
 */
using UnityEngine;

public class GrassDomeCollider : MonoBehaviour {
	
	[SerializeField] private GrassDome grass;
	
	void OnCollisionEnter2D(Collision2D col) {
		if (!col.gameObject.CompareTag("Player")) return;
		if (!StarSwitch.Instance.IsStarState ()) return;
		
		grass.Damaged ();
		StarSwitch.Instance.SetStarFlag (false);
		MagnetSwitch.Instance.Reset ();
	}
}
