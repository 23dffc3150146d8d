/*
 * Counts hits on a grass cover and shows a cracked sprite after each hit. On the final hit it
 * hides the cover, shows a crash effect and turns on the treasure collider so the treasure can be
 * collected. The first hit also activates the stage's stack event on Stage_Informer_6.
 */
using UnityEngine;
using System.Collections;

public class GrassDome : MonoBehaviour {

	[SerializeField] private int life = 3; //ナイフ3回で落ちる
	/// <summary>
	/// Start replaces this with the inspector life, and it then bounds the sprite index.
	/// </summary>
	private int defaultLife = 3;
	[SerializeField] private Sprite[] sprite;
	[SerializeField] private GameObject grassSprite;
	[SerializeField] private Animator animator;
	[SerializeField] private GameObject coverClashEffect;
	[SerializeField] private GameObject breakEffect;

	[SerializeField] private GameObject treasureObj;
	private int seq;
	private bool broken=false;
	private bool damage=false;

	private SpriteRenderer grassSpriteRenderer;
	private CircleCollider2D treasureCol2D;

	// Use this for initialization
	public void Start () {
		defaultLife = life;
		grassSpriteRenderer = grassSprite.GetComponent<SpriteRenderer>();
		// seq starts at 0, so sprite needs entries 0 to defaultLife-1.
		grassSpriteRenderer.sprite = sprite[seq];
		
		treasureCol2D =treasureObj.GetComponent<CircleCollider2D>();
		// The treasure cannot be collected until the cover breaks.
		treasureCol2D.enabled=false;
	}
	
	public void Damaged () {
		// Hits after life reaches zero are ignored, so the break branch runs only once.
		if(life <=0){ return; }
		life -= 1;
		seq +=1;
		// Example with life 3: hits two and three give seq 1 and 2 and show crack sprites. The
		// third hit gives seq 3 and breaks the cover.
		if(seq >= defaultLife){ // life = 3だけどsprite渡すの計算あるためdefaultLife
			SoundManager.Instance.PlaySE (SoundManager.Instance.SE_GRASS_BREAK);
			grassSprite.SetActive(false);
			coverClashEffect.SetActive(true);
			// treasure can get
			treasureCol2D.enabled = true; 
		} else {
			SoundManager.Instance.PlaySE (SoundManager.Instance.SE_GRASS_CRACK);
			grassSpriteRenderer.sprite = sprite[seq];
		}

		// Runs on the first hit only.
		if(!damage){
			if (StageInstantiator.Instance.stackEvent != null &&
			    CommonData.Instance.GetCurrentPlayingStage ().sceneName == "Stage_Informer_6") {//エリアボス
				StageInstantiator.Instance.stackEvent.SetActive (true);
			}
			damage=true;
		}

	}

	/// <summary>
	/// Slows time to 1% for 0.25 real seconds. It waits on realtimeSinceStartup because scaled time
	/// almost stops. Then it restores normal speed and shows the sprite for the current seq.
	/// </summary>
	IEnumerator processDamage() {
		Time.timeScale=0.01f;
		float pauseEndTime = Time.realtimeSinceStartup + 0.25f;
		while (Time.realtimeSinceStartup < pauseEndTime) {
			yield return 0;
		}
		Time.timeScale=1;
		grassSpriteRenderer.sprite = sprite[seq];
	}

	IEnumerator processBreak() {
		Time.timeScale=0.01f;
		float pauseEndTime = Time.realtimeSinceStartup + 0.25f;
		while (Time.realtimeSinceStartup < pauseEndTime) {
			yield return 0;
		}
		Time.timeScale=1;
	}
}
