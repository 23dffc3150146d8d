/*
 * Turns a player collision during star state into one shield hit. First it restarts any blink
 * routines on shieldObj with resetTime, then it ends the star and resets the magnet.
 */
using UnityEngine;

public class RobotShieldCollider : MonoBehaviour
{

    [SerializeField]
    private RobotShield shield;
    [SerializeField]
    private GameObject shieldObj;
    [SerializeField]
    private float resetTime = 1;

    void OnCollisionEnter2D(Collision2D col)
    {
        if (!col.gameObject.CompareTag("Player")) return;
        if (!StarSwitch.Instance.IsStarState()) return;

        // shieldObj and both blink components are optional, and each missing one is skipped.
        if (shieldObj != null)
        {
            BlinkObject blinkObject = shieldObj.GetComponent<BlinkObject>();
            if (blinkObject != null)
            {
                blinkObject.ResetBlinkRoutine(resetTime);
            }
            BlinkBackObject blinkBackObject = shieldObj.GetComponent<BlinkBackObject>();
            if (blinkBackObject != null)
            {
                blinkBackObject.ResetBlinkBackRoutine(resetTime);
            }
        }
        shield.Damaged();
        // With star state cleared, the next collision returns early until the star is on again.
        StarSwitch.Instance.SetStarFlag(false);
        MagnetSwitch.Instance.Reset();
    }

}
