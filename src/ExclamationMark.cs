/*
 * Shows an alert mark by activating its object and firing the Show animator trigger; Reset fires
 * Reset and hides it again.
 */
using UnityEngine;

public class ExclamationMark : MonoBehaviour {
	
	private Animator animator;
	
	void Start () {
		animator = GetComponent<Animator>();
		gameObject.SetActive(false);
	}
	
	public void Show () {
		gameObject.SetActive(true);
		animator.SetTrigger("Show");
	}
	
	public void Reset () {
		animator.SetTrigger("Reset");
		gameObject.SetActive(false);
	}

}
