/*
 * Blinks targetObj with a coroutine: hidden for disappearInterval, then shown for displayInterval,
 * over and over from OnEnable. ResetBlinkBackRoutine stops the stored coroutine before it starts a
 * new cycle, so only one routine drives the object, and each new cycle begins hidden.
 */
using UnityEngine;
using System.Collections;

public class BlinkBackObject : MonoBehaviour {
	[SerializeField]
	public GameObject targetObj;

	private bool isDisplay;
	public  Coroutine  coroutine;

	[SerializeField]
	private float displayInterval = 2.0f;
	[SerializeField]
	private float disappearInterval = 3.0f;

	void OnEnable() {
		this.isDisplay = false;
		coroutine = StartCoroutine(BlinkBackRoutine(0f));
	}

	public void ResetBlinkBackRoutine(float time) {
		StopCoroutine (coroutine);
		coroutine = StartCoroutine(BlinkBackRoutine(time));
	}

	/// <summary>
	/// Each pass shows the current flag, picks the wait for that state and then flips the flag.
	/// With the defaults that is 3 s hidden, then 2 s shown, then again.
	/// </summary>
	IEnumerator BlinkBackRoutine(float time) {
		this.isDisplay = false;
		this.DisplayObject(this.targetObj, this.isDisplay);
		while (true) {
			this.DisplayObject(this.targetObj, this.isDisplay);
			var interval = (this.isDisplay) ? this.displayInterval : this.disappearInterval;
			this.isDisplay = (this.isDisplay) ? false : true;
			yield return new WaitForSeconds(interval);
		}
	}

	private void DisplayObject(GameObject targetObj, bool flag) {
		targetObj.SetActive(flag);
	}
}
