/*
 * In Awake, sets the sprite of each named scene object in imghashAll to one loaded through
 * CacheLoader from Textures/Home/treasure/ plus its image path.
 */
using UnityEngine;

public class ImageLoader : MonoBehaviour
{		
	[SerializeField] ImgHash[] imghashAll;
	
	// Use this for initialization
	void Awake () {
		// 「ImgHash」型の変数「x」を取り出す
		foreach(ImgHash x in imghashAll){
			// StarObj1を探し出しておく
			GameObject StarObj1 = GameObject.Find(x.objectName);

			// Names with no matching active object are skipped.
			if (StarObj1 == null) {
				continue;
			}
			
			// ゲームオブジェクトからSpriteRendererを取り出しておく
			SpriteRenderer
				StarObjR = StarObj1.GetComponent<SpriteRenderer>();
			
			// スプライトの差し替え
			StarObjR.sprite = CacheLoader.LoadSprite ("Textures/Home/treasure/"+x.imagepath);
		}
	}

	[System.Serializable]
	public class ImgHash
	{
		public string objectName = string.Empty;
		public string imagepath = string.Empty;
	}
}
