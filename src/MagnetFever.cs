/*
 * Fever banner: Activate shows the object, fires the animator's Show trigger and starts the text
 * animation 1.2 s later. Inactivate resets both and hides it.
 */
using UnityEngine;
using System.Collections;

public class MagnetFever : MonoBehaviour {

	private TextImageAnimation textAnimation;
	private Animator animator;

	void Start () {
		textAnimation = GetComponent<TextImageAnimation> ();
		animator = GetComponent<Animator> ();
		gameObject.SetActive (false);
	}

	public void Activate() {
		gameObject.SetActive (true);
		StartCoroutine ("processActivate");
	}

	IEnumerator processActivate() {
		animator.SetTrigger ("Show");
		yield return new WaitForSeconds (1.2f);
		textAnimation.Activate ();
	}

	public void Inactivate() {
		// Skips the reset when the object is already hidden. Hiding it also stops a pending
		// processActivate, so the text animation does not start after a reset.
		if (!gameObject.activeSelf) {
			return;
		}
		animator.SetTrigger ("Reset");
		textAnimation.Inactivate ();
		gameObject.SetActive (false);
	}
}
