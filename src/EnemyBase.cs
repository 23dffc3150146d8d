/*
 * Base for enemies that records their starting local position. An enemy can be knocked out and
 * later restored to its live state at that position.
 */
using UnityEngine;

public class EnemyBase : MonoBehaviour
{
    protected Vector3 initPosition;
    protected bool initPositionSetted = false;
    protected bool isBeaten = false;

    /// <summary>
    /// Subclasses call this in Start so that Activate can put them back at this position.
    /// </summary>
    protected void Setup()
    {
        initPosition = transform.localPosition;
        initPositionSetted = true;
    }

    /// <summary>
    /// Hands the body to physics and turns off its collider. Activate undoes both changes.
    /// </summary>
    protected virtual void beaten()
    {
        rigidbody2D.isKinematic = false;
        gameObject.collider2D.enabled = false;
        isBeaten = true;
    }

    public virtual void Vanish()
    {
        gameObject.SetActive(false);
    }

    public virtual void Activate()
    {
        if (isBeaten)
        {
            rigidbody2D.isKinematic = true;
            gameObject.collider2D.enabled = true;
            isBeaten = false;
        }
        // Without an earlier Setup, the enemy stays where it is.
        if (initPositionSetted)
        {
            gameObject.transform.localPosition = initPosition;
        }

    }
}
