/*
 * Every createTime seconds, spawns a copy of star ahead of the player and destroys each copy 20 s
 * later.
 */
using UnityEngine;
using System.Collections;

public class CreateStarParts : MonoBehaviour {

	//アイテムオブジェクトを格納
	public GameObject star;
	//プレイヤーオブジェクトを格納
	GameObject player;
	//生成時間
	public float createTime = 7.5f;
	//削除時間
	float breakTime = 20f;

	/// <summary>
	/// Integer Random.Range(0,15) yields 0 to 14, so y is 1 to 15; x is player x plus 75, e.g. 25
	/// gives 100, and z is 0.
	/// </summary>
	Vector3 CreatePosition { get { return Vector3.right * (player.transform.position.x + 75.0f) + Vector3.up * (15 - Random.Range(0,15)); } }

	void Awake () {
		//プレイヤーオブジェクトを取得
		player = GameObject.Find ("Player");
	}

	IEnumerator Start(){
		while(true){
			yield return new WaitForSeconds(createTime);
			//指定した時間待ってからオブジェクトを生成（空の高さ）
			GameObject starClone = Instantiate(star) as GameObject;
			starClone.transform.position = CreatePosition;
			//指定した時間が過ぎたらオブジェクトを削除
			Destroy(starClone,breakTime);
		}
	}
}
