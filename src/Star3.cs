using UnityEngine;
using UnityEngine.UI;

public class Star3 : MonoBehaviour {
	
	public string totalDiamond;
	public string gotDiamond;
	public string[] stageNames;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// totalDiamond must parse as an int; OnEnable fills it from the norma point.
		if (Score.Scorepoint >= int.Parse (totalDiamond)) {
			((Image)GetComponent ("Image")).enabled = true;
		}
	}

	void OnEnable() {
		totalDiamond = CommonData.Instance.getNormaPoint().ToString();
		gotDiamond = CommonData.Instance.getHiScorePoint().ToString();
	}
}
