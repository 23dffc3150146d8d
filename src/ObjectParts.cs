/*
 * Hides every descendant tagged StageObject on wake, including inactive ones, and keeps them in a
 * list. ActivateObjects shows them again and sends each an Activate message; InactivateObjects
 * hides them again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectParts : MonoBehaviour
{
	public float width;
	private List<GameObject> stageObjects;

	void Awake() {
		// 子の「StageObject」を全部探す
		stageObjects = new List<GameObject>();
		Transform[] ts = gameObject.GetComponentsInChildren<Transform>( true );
		foreach (Transform t in ts) {
			if (t.tag == "StageObject") {
				stageObjects.Add(t.gameObject);
				t.gameObject.SetActive(false);
			}
		}
	}

	public void ActivateObjects() {
		foreach (GameObject obj in stageObjects) {
			obj.SetActive(true);
            // With SendMessage's default options, an object that has no Activate method logs an
            // error.
            obj.SendMessage("Activate");
		}
	}

	public void InactivateObjects() {
		foreach (GameObject obj in stageObjects) {
			obj.SetActive(false);
		}
	}
}
