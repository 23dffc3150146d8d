/*
 * Shows the Android sprite on this object's UI Image at start.
 */
using UnityEngine;

public class SocialIcon : MonoBehaviour {
    public Sprite androidIcon, iOSIcon;
    // Use this for initialization
    void Start () {
        // Requires an Image component on this same GameObject.
        GetComponent<UnityEngine.UI.Image>().sprite = androidIcon;
	}
}
