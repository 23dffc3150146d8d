/*
 * Released reports a release this frame: the left mouse button going up, or the first touch
 * entering its Ended phase; other touches are ignored.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
    public static bool Released () {
        if (Input.GetMouseButtonUp (0))
        {
            return true;
        }
        else if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch (0);
            if (touch.phase == TouchPhase.Ended)
            {
                return true;
            }
        }

        return false;
    }
}
