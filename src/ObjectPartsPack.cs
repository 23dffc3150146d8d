/*
 * Groups ObjectPartsList components set in the Inspector and returns that same list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPartsPack : MonoBehaviour
{
	[SerializeField]
	private List<ObjectPartsList> objectPartsLists;

	public List<ObjectPartsList> GetObjectPartsLists() {
		return objectPartsLists;
	}
}
