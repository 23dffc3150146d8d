using UnityEngine;

/// <summary>
/// Stage tutorial on the scene object "Tutorial" (only in stages that have one). Play shows its
/// child objects while the camera pans to the player; they hide when the game starts.
/// </summary>
public class TutorialController : MonoBehaviour {

	private static TutorialController _instance = null;
	public static TutorialController Instance {
		get { return _instance; }
	}

	private bool playing = false;

	void Awake () {
		_instance = this;
	}

	void Update () {
		if (playing && CameraMotionManager.Instance.IsScrollDone()) {
			playing = false;
			show(false);
		}
	}

	public void Play () {
		playing = true;
		show(true);
	}

	private void show (bool active) {
		foreach (Transform child in transform) {
			child.gameObject.SetActive(active);
		}
	}
}
