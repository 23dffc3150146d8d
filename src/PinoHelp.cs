/*
 * Bobs the object through four poses every quarter second, rising from its enable-time height and
 * tilting on alternate steps.
 */
using UnityEngine;
using System.Collections;

public class PinoHelp : MonoBehaviour {

	float baseY;
	int i;

	void OnEnable() {
		// The height captured on each enable is the base for all four poses.
		baseY = transform.position.y;
		i = 0;
		StartCoroutine (AnimeLoop ());
	}

	/// <summary>
	/// Back to the base height, so the next enable does not read a raised pose as its base.
	/// </summary>
	void OnDisable() {
		transform.position = new Vector3(transform.position.x, baseY, transform.position.z);
	}
	
	IEnumerator AnimeLoop(){
		while (true) {
			ChangeTransform();
			yield return new WaitForSeconds(0.25f);
		}
	}

	/// <summary>
	/// Poses sit 0, 0.5, 0.75 and 1.0 above baseY with tilts of 0, 8, 0 and 8 degrees about z, so
	/// one full cycle takes one second.
	/// </summary>
	void ChangeTransform(){

		switch (i) {
		case 0:
			transform.position = new Vector3(transform.position.x, baseY, transform.position.z);
			transform.rotation = Quaternion.Euler( 0, 0 , 0);
			break;
		case 1:
			transform.position = new Vector3(transform.position.x, baseY + 0.5f, transform.position.z);
			transform.rotation = Quaternion.Euler( 0, 0 , 8);
			break;
		case 2:
			transform.position = new Vector3(transform.position.x, baseY + 0.75f, transform.position.z);
			transform.rotation = Quaternion.Euler( 0, 0 , 0);
			break;
		case 3:
			transform.position = new Vector3(transform.position.x, baseY + 1.0f, transform.position.z);
			transform.rotation = Quaternion.Euler( 0, 0 , 8);
			break;
		}

		i++;
		if (i > 3) {
			i = 0;
		}
	}

}
