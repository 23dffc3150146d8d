/*
 * Blinks targetObj with a coroutine that can be delayed: OnEnable starts at once, and
 * ResetBlinkRoutine stops the stored coroutine and restarts with a hidden wait of the given time.
 * After that the object stays hidden for disappearInterval and is shown for displayInterval, in
 * turn.
 */
using UnityEngine;
using System.Collections;

public class BlinkObject : MonoBehaviour {
	[SerializeField]
	public GameObject targetObj;

	private bool isDisplay;
	public Coroutine coroutine;

	[SerializeField]
	private float displayInterval = 2.0f;
	[SerializeField]
	private float disappearInterval = 3.0f;

	void OnEnable() {
		this.isDisplay = false;
		coroutine = StartCoroutine (BlinkRoutine (0f));
	}

	public void ResetBlinkRoutine(float time) {
		StopCoroutine (coroutine);
		coroutine = StartCoroutine(BlinkRoutine(time));
	}

	/// <summary>
	/// Example with the defaults: ResetBlinkRoutine(1.5) keeps the object hidden for 1.5 s and then
	/// 3 s more in the first loop pass. It is then shown for 2 s.
	/// </summary>
	IEnumerator BlinkRoutine(float time) {
		this.isDisplay = false;
		this.DisplayObject(this.targetObj, this.isDisplay);
		yield return new WaitForSeconds (time);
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
