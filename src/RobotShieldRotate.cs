using UnityEngine;

public class RobotShieldRotate : MonoBehaviour {
	float Timer = 0; 
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Swaps between -1 and +1 degree every 0.1 s to make the shield shake.
		Timer = Timer + Time.deltaTime;
		if(Timer < 0.1f)
		{
			transform.rotation = Quaternion.Euler (0f, 0f, -1f);
		}
		
		if(Timer > 0.1f)
		{
			transform.rotation = Quaternion.Euler (0f, 0f, 1f);
			Timer = 0;
		}
	}
}
