/*
 * Endless-mode player: runs the shared setup at Start and, after the camera scroll, only makes the
 * body dynamic.
 */
using UnityEngine;

public class PlayerCatEndless : PlayerCat {

	void Start () {
		Setup ();
	}
	
	protected override bool isScrollDone() {
		if (scrollDone) {
			return true;
		}
		
		if (CameraMotionManager.Instance.IsScrollDone() ) {
			rigidbody2D.isKinematic = false;
			scrollDone = true;
		}
		return scrollDone;
	}
}
