/*
 * Fills and shows a level-up popup. Open reads the growth data, writes a balloon message picked by
 * the player level and fills three boards with the life, item and action levels. It then pops the
 * back panel in with a scale tween. Close only hides the popup, and IsOpen reports the flag that
 * these two set.
 */
using UnityEngine;
using Wire;
using UnityEngine.UI;

public class LvUpPopUp : MonoBehaviour {

	[SerializeField]
	private Text balloonText;

	[SerializeField] 
	private GameObject[] boardList;

	private GrowthData growth;

	private bool opened = false;

	void setUp() {
		growth = CommonData.Instance.GetGrowthData ();
		balloonText.text = getBalloonText (growth.playerLevel);
		balloonText.resizeTextForBestFit = true;
		// Best fit may shrink the balloon text but never grows it past the font size set in the
		// editor.
		balloonText.resizeTextMaxSize = balloonText.fontSize;
		setUpBoard (boardList[0], growth.lifeLevel, Wire.Util.Localize("stage:lvUpPopDescLife"));
		setUpBoard (boardList[1], growth.itemLevel, Wire.Util.Localize("stage:lvUpPopDescItem"));
		setUpBoard (boardList[2], growth.actionLevel, Wire.Util.Localize("stage:lvUpPopDescSpeed"));
	}

	/// <summary>
	/// Expects children named "Level" and "Description"; the description box is fixed to 430x30 and
	/// shrinks its text to fit, up to size 11.
	/// </summary>
	void setUpBoard(GameObject board, int level, string desc) {
		board.transform.Find ("Level").GetComponent<Text> ().text = "Lv." + level.ToString();
		board.transform.Find ("Description").GetComponent<Text> ().text = desc;
		board.transform.Find ("Description").GetComponent<Text> ().resizeTextForBestFit = true;
		board.transform.Find ("Description").GetComponent<Text> ().resizeTextMaxSize = 11;
		board.transform.Find ("Description").GetComponent<Text> ().rectTransform.sizeDelta = new Vector2 (430, 30);
	}

	string getBalloonText(int level) {
		// Level 2 maps to index 0; the 19 entries cover levels 2 to 20.
		int msgIndex = level - 2;
		string balloonPre = string.Format(Wire.Util.Localize("stage:lvUpPopInform00"), level);
		string balloonLife = balloonPre + "\n" + Wire.Util.Localize("stage:lvUpPopInform01");
		string balloonItem = balloonPre + "\n" + Wire.Util.Localize("stage:lvUpPopInform02"); 
		string balloonSpeed = balloonPre + "\n" + Wire.Util.Localize("stage:lvUpPopInform03");
		string balloonToxic = balloonPre + "\n" + Wire.Util.Localize("stage:lvUpPopInform04");
		string balloonPlayer = balloonPre + "\n" + Wire.Util.Localize("stage:lvUpPopInform05");
		string[] msgList = {
			balloonSpeed, balloonLife, balloonSpeed, balloonLife, balloonToxic, balloonLife,
			balloonSpeed, balloonItem, balloonSpeed, balloonLife, balloonToxic, balloonSpeed,
			balloonSpeed, balloonToxic, balloonSpeed, balloonToxic, balloonToxic, balloonToxic,
			balloonPlayer
		};
		// Levels above 20 get an empty balloon; a level of 1 or lower gives a negative index,
		// which the array access rejects with an exception.
		if (msgIndex >= msgList.Length) return string.Empty;
		return msgList [msgIndex];
	}

	public void Open() {
		setUp ();
		GameObject back = transform.Find ("Back").gameObject;
		// Starts at half size so the easeOutBack tween grows it to full size with a slight
		// overshoot.
		back.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		gameObject.SetActive (true);
		iTween.ScaleTo (back, iTween.Hash (
			"x", 1, "y", 1, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
		opened = true;
	}

	public void Close() {
		gameObject.SetActive (false);
		opened = false;
	}

	public bool IsOpen() {
		return opened;
	}
}
