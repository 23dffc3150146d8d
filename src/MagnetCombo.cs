/*
 * Combo badge hidden at start: Activate pops it in from half scale with a 0.5 s overshooting
 * tween, and Inactivate hides it.
 */
using UnityEngine;

public class MagnetCombo : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.SetActive(false);
	}
	
	public void Activate() {
		transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		gameObject.SetActive (true);
		iTween.ScaleTo (gameObject, iTween.Hash (
			"x", 1f, "y", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
	}

	public void Inactivate() {
		gameObject.SetActive (false);
	}

}
