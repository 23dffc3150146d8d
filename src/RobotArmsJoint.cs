/*
 * Rotates the object's z angle to rotatepoint over rotatetime seconds with linear easing. iTween
 * ping-pong then swings it back and forth.
 */
using UnityEngine;

public class RobotArmsJoint : MonoBehaviour {
    public float rotatepoint = 200; //回転先
    public float rotatetime = 20; //回転スピード

    void Start(){
        iTween.RotateTo (gameObject, iTween.Hash (
            "z", rotatepoint,
            "time", rotatetime, 
            "looptype", iTween.LoopType.pingPong, 
            "easetype", iTween.EaseType.linear 
            ));
    }

    void Update () {
	
	}
}
