using UnityEngine;

public class WeakBat3 : WeakBat {

	/// <summary>
	/// Finds the scene object named Treasure and sets its sprite from the endless-mode treasure id.
	/// </summary>
	void Awake()
	{
		GameObject treasure = GameObject.Find ("Treasure");
		int treasureId = EndlessGameManager.Instance.GetTreasureId ();
		string treasureImagePath = EndlessGameManager.Instance.GetTreasureImagePath (treasureId);
		treasure.GetComponent<SpriteRenderer> ().sprite = CacheLoader.LoadSprite (treasureImagePath);
	}
}
