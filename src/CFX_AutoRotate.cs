using UnityEngine;

//Ultility "Auto Rotate" Script for rotating a gameObject using a certain speed around its own local axis

public class CFX_AutoRotate : MonoBehaviour {
	
	public Vector3 rotation;
	public Space space = Space.Self;
		
	void Update () {		
		// Scaled by frame time, so the rotation values are degrees per second.
		transform.Rotate(rotation * Time.deltaTime, space);
	}
}
