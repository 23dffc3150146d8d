/*
 * Moves the tutorial balloon on by one message on each frame the Fire1 button goes down; Start
 * finds the BalloonTutorial on the BalloonPositionTutorial object.
 */
using UnityEngine;
using Localization;

public class TouchBackGround : MonoBehaviour {
    BalloonTutorial tutorial = null;

    public TouchBackGround () {}

    void Start () {
        tutorial = GameObject.Find("BalloonPositionTutorial").GetComponent<BalloonTutorial>();
    }

    void Update () {
        if (Input.GetButtonDown("Fire1"))
        {
            tutorial.nextMsg();
        }
    }
}
