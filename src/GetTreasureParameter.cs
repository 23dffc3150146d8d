using UnityEngine;

/// <summary>
/// The treasure a talk scene gives (set in the scene).
/// </summary>
public class GetTreasureParameter : MonoBehaviour {
	public HomeSceneData.TREASURE param;
}
