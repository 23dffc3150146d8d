using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ending scene (event 17): shows the staff roll; a tap completes the event and goes home.
/// </summary>
public class Ending : MonoBehaviour {
	private const string STAFF_ROLL_PATH = "GameData/StaffRoll/StaffRoll";
	private const int EVENT_ID = 17;

	void Start()
	{
		// A category's name comes before its first entry (index 0).
		string text = string.Empty;
		foreach (StaffRoll staff in StaffRoll.LoadCsv(STAFF_ROLL_PATH)) {
			if (staff.index == 0) {
				text += staff.staffCategory + "\n";
			}
			text += staff.staffName + "\n";
		}
		GameObject.Find("StaffRollText").GetComponent<Text>().text = text;
	}

	void Update()
	{
		if (InputManager.Released()) {
			EventController.Instance.SetEventCompletedByEventId(EVENT_ID);
			ApplicationManager.Instance.Load("Home");
		}
	}
}
