/*
 * Holds an Inspector-assigned array of part objects and returns that same array.
 */
using UnityEngine;

public class ObjectPartsList : MonoBehaviour {

	[SerializeField]
	private GameObject[] objectParts;

	public GameObject[] GetObjectParts() {
		return objectParts;
	}
}
