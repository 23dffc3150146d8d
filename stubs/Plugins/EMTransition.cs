// Stand-in for Easy Masking Transition's EMTransition: Play runs threshold along curve over duration
// (game time), then raises onTransitionComplete. No mask is drawn.
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class EMTransition : MonoBehaviour {
	public float duration = 1f;
	public float threshold;
	public bool flip;
	public AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public UnityEvent onTransitionStart = new UnityEvent();
	public UnityEvent onTransitionComplete = new UnityEvent();

	// Starts the transition (again from its beginning if it runs).
	public virtual void Play() {
		StopAllCoroutines();
		StartCoroutine(Transition());
	}

	protected virtual IEnumerator Transition() {
		onTransitionStart.Invoke();
		for (float t = 0f; t < duration; t += Time.deltaTime) {
			threshold = curve.Evaluate(t / duration);
			yield return null;
		}
		threshold = curve.Evaluate(1f);
		onTransitionComplete.Invoke();
	}
}
