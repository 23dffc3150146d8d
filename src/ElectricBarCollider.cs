/*
 * Scales and rotates this trigger so it lies along the segment from n0 to n1. It passes player
 * contact to the parent ElectricBar.
 */
using UnityEngine;

public class ElectricBarCollider : MonoBehaviour
{

    const float DEFAULT_WIDTH = 20.0f; //collider(childObject)のスケールが1であるときの幅

    ElectricBar eBar;
    void Start()
    {
        eBar = transform.parent.GetComponent<ElectricBar>();
    }

    public void SetPosition(Vector3 n0, Vector3 n1)
    {
        // Example: nodes 40 units apart give scaleX 2, since the collider is 20 wide at scale 1.
        float scaleX = (n1 - n0).magnitude / DEFAULT_WIDTH;
        transform.localScale = new Vector3(scaleX, 1.0f, 1.0f);

        float angle = Vector3.Angle(n1 - n0, Vector3.right);
        // Vector3.Angle has no sign (0 to 180), so the sign comes from whether n1 is above n0.
        int revision = (n1.y >= n0.y) ? 1 : -1;
        transform.eulerAngles = new Vector3(0, 0, angle * revision);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            eBar.CollideToPlayer();
        }
    }
}
