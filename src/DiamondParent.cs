using UnityEngine;

public class diamondparent : MonoBehaviour {


	public GameObject diamond1;
	public GameObject diamond2;
	public GameObject diamond3;

	public float rarerategrowth;
	public float rainbowrate;
	public float highrate;

	// Use this for initialization
	void Start () {
		// Dividing the roll by rarerategrowth+1 raises the odds of the rare checks; e.g. growth 1
		// makes a 0.3 roll compare as 0.15.
		float a = Random.value;

		// Rainbow is tested before high, so rainbowrate should be below highrate or the high gem
		// never appears.
		if (a / (rarerategrowth+1) <= rainbowrate) {
			diamond1.SetActive (false);
			diamond3.SetActive (true);	
		}
		else if (a / (rarerategrowth+1) <= highrate) {
			diamond1.SetActive (false);
			diamond2.SetActive (true);	
		}
		else {
			diamond1.SetActive (true);
		}

	}
	
	// Update is called once per frame
	void Update () {
	}
}
