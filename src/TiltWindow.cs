/*
 * Tilts this object toward the mouse: the pointer's offset from screen centre, scaled to -1..1 per
 * axis, is eased into mRot and applied on top of the rotation captured in Start.
 */
using UnityEngine;

public class TiltWindow : MonoBehaviour
{
	public Vector2 range = new Vector2(5f, 3f);

	private Transform mTrans;
	private Quaternion mStart;
	private Vector2 mRot = Vector2.zero;

	void Start ()
    {
        mTrans = transform;
        mStart = mTrans.localRotation;
	}

	void Update ()
    {
		var mouse = Input.mousePosition;

		float halfWidth = Screen.width * 0.5f;
		float halfHeight = Screen.height * 0.5f;

		float x = Mathf.Clamp((mouse.x - halfWidth) / halfWidth, -1f, 1f);
		float y = Mathf.Clamp((mouse.y - halfHeight) / halfHeight, -1f, 1f);
		// Factor deltaTime*5 closes about 8% of the gap per frame at 60 fps, so the tilt trails
		// the pointer.
		mRot = Vector2.Lerp(mRot, new Vector2(x, y), Time.deltaTime * 5f);

        mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * range.y, mRot.x * range.x, 0f);
	}
}
