using UnityEngine;

public class WeakBat3 : WeakBat {

	/// <summary>
	/// After the base Start, finds the scene object named Treasure and sets its sprite from the
	/// endless-mode treasure id.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		GameObject treasure = GameObject.Find ("Treasure");
		int treasureId = EndlessGameManager.Instance.GetTreasureId ();
		string treasureImagePath = EndlessGameManager.Instance.GetTreasureImagePath (treasureId);
		treasure.GetComponent<SpriteRenderer> ().sprite = CacheLoader.LoadSprite (treasureImagePath);
	}
}
