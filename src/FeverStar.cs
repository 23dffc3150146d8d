/*
 * Stretches each particle system on this object and its children to the RectTransform's size on
 * start, with z scale set to zero.
 */
using UnityEngine;

public class FeverStar : MonoBehaviour
{
	void Start(){
		ParticleSystem[] particle = this.transform.GetComponentsInChildren <ParticleSystem>();
		
		RectTransform rt = GetComponent<RectTransform> ();

		for (int i = 0; i < particle.Length; i++) {
			particle [i].transform.localScale = new Vector3 (rt.sizeDelta.x , rt.sizeDelta.y, 0);
		}
	}
}
