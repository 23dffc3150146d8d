using UnityEngine;
using System.Collections;

//Ultility "Shuriken Thread Fix" Script for Fixing Shuriken particle errors

public class CFX_ShurikenThreadFix : MonoBehaviour {

	ParticleSystem[] systems;

	/// <summary>
	/// Emission is off for the first frame after enabling, then WaitFrame restarts every child
	/// system.
	/// </summary>
	void OnEnable() {
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem ps in systems) {
			ps.enableEmission = false;
		}
		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame() {
		// Waits one frame before emission is turned back on.
		yield return null;
		foreach(ParticleSystem ps in systems) {
			ps.enableEmission = true;
			ps.Play(true);
		}
	}
}
