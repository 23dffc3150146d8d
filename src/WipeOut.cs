/*
 * Plays a wipe animation at the Player object's position, keeping this object's own z, with a
 * trigger and sound effect.
 */
using UnityEngine;

public class WipeOut : MonoBehaviour
{
    GameObject player;
    
    public void SetUp()
    {
        player = GameObject.Find("Player");
        gameObject.SetActive(false);
    }

    public void Activate()
    {
        gameObject.SetActive(true);
        // Looks the player up again if SetUp never ran or the cached object was destroyed.
        if(player==null){
            player = GameObject.Find("Player");
        }
        transform.position = new Vector3(player.transform.position.x, player.transform.position.y, transform.position.z);
        gameObject.GetComponent<Animator> ().SetTrigger ("Wipeout");
        SoundManager.Instance.PlaySE( SoundManager.Instance.SE_WIPE );
    }
}
