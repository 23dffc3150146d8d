using UnityEngine;

/// <summary>
/// Spins around Z at kaiten_y × 60 degrees per second, e.g. 1 gives 60°/s whatever the frame rate.
/// </summary>
public class GimmickRotation : MonoBehaviour {

	public float kaiten_y = 1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		Vector3 keeptaiten = new Vector3(0,0,kaiten_y*60*Time.deltaTime);
		this.transform.Rotate(keeptaiten);
	
	}

}
