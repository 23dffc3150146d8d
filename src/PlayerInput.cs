using UnityEngine;

/// <summary>
/// Touch (or mouse) state for PlayerCat, read once a frame between preUpdateTouch and
/// postUpdateTouch. Sits on the stage object "GameInput". A disabled one reads no touch.
/// </summary>
public class PlayerInput : MonoBehaviour {

	private static PlayerInput _instance = null;
	public static PlayerInput Instance {
		get { return _instance; }
	}

	private int touchCount = 0;
	private int prevTouchCount = 0;
	private Vector2 touchPosition;

	void Awake () {
		_instance = this;
	}

	public void preUpdateTouch () {
		touchCount = 0;
		if (!enabled) {
			return;
		}
		if (Input.touchCount > 0) {
			touchCount = Input.touchCount;
			touchPosition = Input.GetTouch(0).position;
		} else if (Input.GetMouseButton(0)) {
			touchCount = 1;
			touchPosition = Input.mousePosition;
		}
	}

	public void postUpdateTouch () {
		prevTouchCount = touchCount;
	}

	public bool isTouchPressed () {
		return prevTouchCount == 0 && touchCount > 0;
	}

	public bool isMultiTouchPressed () {
		return prevTouchCount < 2 && touchCount >= 2;
	}

	public bool isTouchReleased () {
		return prevTouchCount > 0 && touchCount == 0;
	}

	public bool isTouching () {
		return touchCount > 0;
	}

	public Vector2 getTouchPosition () {
		return touchPosition;
	}
}
