/*
 * Base for collectible items: Setup caches the player and the item's local start position, Update
 * pulls the item toward the player once inside the homing radius, and touching the player hides it
 * and plays a collect effect. Subclasses call Setup from Start, override CollideToPlayer to add
 * scoring, and may turn homing off.
 */
using UnityEngine;

public class ItemBase : MonoBehaviour {

	[SerializeField] protected GameObject particle;
	[SerializeField] protected GameObject particle2;
	[SerializeField] protected TrailRenderer trail;

	private GameObject player;
	private Vector3 initPosition;
	private bool homingStart = false;
	private bool initPositionSetted = false;

	private string trailLayerName = "item";
	private int trailsortingOrder = -1;
	[SerializeField] protected bool enableHoming = true;
	[SerializeField] protected bool enableMagnetHoming = true;
	
	public void Setup() {
		if(trail != null) {
			trail.sortingLayerName = trailLayerName;
			trail.sortingOrder = trailsortingOrder;
		}
		player = GameObject.Find("Player");
		initPosition = transform.localPosition;
		initPositionSetted = true;
	}
	
	void Update ()
	{
		if(enableHoming) {
			moveByHoming();
		}
	}
	
	private void moveByHoming() {
		// Setup must have run before homing starts, because player is only assigned there.
		if(MagnetSwitch.Instance == null) {
			return;
		}
		
		float dist = Vector2.Distance (transform.position, player.transform.position);
		float homingLength = MagnetSwitch.Instance.GetDefaultHomingLength();
		if(enableMagnetHoming && MagnetSwitch.Instance.IsMagnetState()) {
			homingLength = MagnetSwitch.Instance.GetMagnetHomingLength();
		}
		
		// homingStart latches, so an item that has started homing keeps chasing even if the player
		// moves back out of range, until Activate clears it.
		if(dist <= homingLength || homingStart){
			updateHoming();
		}
	}
	
	private void updateHoming() {
		// The after-image effect plays only on the first homing frame, before homingStart is set.
		if(!homingStart && particle2 != null) {
			ShowAfterImageEffect();
		}
		float step = Time.deltaTime*MagnetSwitch.Instance.GetHomingSpeed(); // calculate distance to move
		transform.position = Vector2.MoveTowards(transform.position, player.transform.position, step);
		homingStart = true;
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.gameObject.CompareTag("Player") && !ClearJudge.IsStageEnded()) {
			CollideToPlayer();
		}
	}

	protected virtual void CollideToPlayer() {
		gameObject.collider2D.enabled = false;
		gameObject.renderer.enabled  = false;
		if(trail != null) {
			trail.enabled = false;
		}
		ShowCollideEffect();
	}

	protected void ShowCollideEffect() {
		if(particle != null && StageParticleManager.Instance != null) {
			StageParticleManager.Instance.Play(0, transform.position, SoundManager.Instance.SE_DIAMOND04);
		}
	}

	protected void ShowAfterImageEffect() {
		if(particle2 != null && StageParticleManager.Instance != null) {
			StageParticleManager.Instance.Play(1, transform.position);
		}
	}
	
	public virtual void Activate() {
		gameObject.collider2D.enabled = true;
		gameObject.renderer.enabled = true;
		if(trail != null) {
			trail.enabled = true;
		}
		homingStart = false;
		
		// Without a prior Setup there is no saved position, so Activate leaves the item where it
		// is.
		if(initPositionSetted) {
			gameObject.transform.localPosition = initPosition;
		}
	}
}
