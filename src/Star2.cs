using UnityEngine;
using UnityEngine.UI;

public class Star2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		GameObject Lim = GameObject.Find("Limit");
		Limit limit = Lim.GetComponent<Limit>();

		// The image is shown once limitTime reaches 15 and never hidden here.
		if (limit.limitTime >= 15) {
			((Image)GetComponent ("Image")).enabled = true;
		}
	}
}
