using UnityEngine;

public class LinkToStore : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Button handler that logs the tap to analytics before opening the store page.
	/// </summary>
	public void moveStore() {
		Debug.Log("move Store was pressed");

		FlurryManager.logEvent(FlurryLog.HOME.Home_Information_PUZZQUE_Tap.ToString());

		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.puzzlegame");
	}
}
