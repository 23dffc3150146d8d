using UnityEngine;
using System.Collections;

/// <summary>
/// The loading screen's masking transition (on an Image). PlayCustom(true) also shows the loading
/// captions Node chose (HomeSceneData.scenarioObjects) once the transition has run; FadeManager hides them.
/// </summary>
public class EMTransitionCustom : EMTransition {
	private bool showScenario;

	public void PlayCustom(bool showScenario) {
		this.showScenario = showScenario;
		Play();
	}

	protected override IEnumerator Transition() {
		yield return StartCoroutine(base.Transition());
		if (showScenario) {
			foreach (GameObject scenario in HomeSceneData.Instance.scenarioObjects) {
				scenario.SetActive(true);
			}
		}
	}
}
