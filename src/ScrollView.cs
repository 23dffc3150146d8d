using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The home mission list: shows one category's list (ContentVR / ContentInfo / ContentChallenge) in its
/// ScrollRect and keeps each list's position through HomeSceneData.
/// </summary>
public class ScrollView : MonoBehaviour {
	// stageIndex of the node last tapped (set by Node)
	public int index;

	public void switchContentVR() {
		switchContent(HomeSceneData.STAGE_MISSION_CATEGORY.VR_MISSION, HomeCanvasManager.Instance.vrTransform);
	}

	public void switchContentInfo() {
		switchContent(HomeSceneData.STAGE_MISSION_CATEGORY.INFO_MISSION, HomeCanvasManager.Instance.infoTransform);
	}

	public void switchContentChallenge() {
		switchContent(HomeSceneData.STAGE_MISSION_CATEGORY.CHALLENGE_MISSION, HomeCanvasManager.Instance.challengeTransform);
	}

	private void switchContent(HomeSceneData.STAGE_MISSION_CATEGORY category, RectTransform content) {
		HomeCanvasManager hcm = HomeCanvasManager.Instance;
		hcm.vrTransform.gameObject.SetActive(content == hcm.vrTransform);
		hcm.infoTransform.gameObject.SetActive(content == hcm.infoTransform);
		hcm.challengeTransform.gameObject.SetActive(content == hcm.challengeTransform);
		GetComponent<ScrollRect>().content = content;

		// -1: nothing saved for this category
		float position = HomeSceneData.Instance.LoadSelectedNodePosition(category);
		if (position != -1f) {
			content.anchoredPosition = new Vector2(content.anchoredPosition.x, position);
		}
	}

	// Plays the unlock of the shown list's node with stageIndex index.
	public void unlockMissionNode(int index) {
		foreach (Node node in GetComponent<ScrollRect>().content.GetComponentsInChildren<Node>()) {
			if (node.stageData.stageIndex == index) {
				node.StartMissionUnlockAnimation();
			}
		}
	}

	public void saveScrollPosition(HomeSceneData.STAGE_MISSION_CATEGORY category) {
		HomeSceneData.Instance.SaveSelectedNodePosition(category, GetComponent<ScrollRect>().content.anchoredPosition.y);
	}
}
