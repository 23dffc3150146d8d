using UnityEngine;

/// <summary>
/// The player's cat on the home and talk scenes: switches its Spine animation.
/// </summary>
public class PlayerCatHome : MonoBehaviour {
	private static PlayerCatHome _instance = null;
	public static PlayerCatHome Instance {
		get { return _instance; }
	}

	private SkeletonAnimation anim;

	void Awake() {
		if (!_instance) _instance = this;
		// On this object or a child.
		anim = GetComponentInChildren<SkeletonAnimation>();
	}

	public void walkAround() {
		anim.AnimationName = "walk";
	}

	public void suprize() {
		anim.AnimationName = "surprise";
	}

	public void wait() {
		anim.AnimationName = "wait";
	}

	public void relax() {
		anim.AnimationName = "relax";
	}
}
