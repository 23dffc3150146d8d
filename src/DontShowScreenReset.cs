/*
 * Moves the sprite left each frame. Once no camera renders it, it jumps right by spriteCount
 * sprite widths, so the tiles repeat.
 */
using UnityEngine;

public class DontShowScreenReset : MonoBehaviour
{
    public float speed = 10f;
    public int spriteCount = 3;

    void Update()
    {
        transform.position += Vector3.left * speed * Time.deltaTime;
    }

    void OnBecameInvisible()
    {
        float width = GetComponent<SpriteRenderer>().bounds.size.x;
        // The jump is spriteCount widths, so spriteCount should match the number of tiles laid end
        // to end.
        transform.position += Vector3.right * width * spriteCount;
    }

}
