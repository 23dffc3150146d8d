/*
 * Runs a time pickup that drifts toward the player when close, adds time to the Limit object when
 * touched, then hides and comes back after a delay. Update drives both the respawn countdown and
 * the homing. While the magnet state is on, homing uses the magnet radius; on one named stage the
 * magnet branch is disabled. OnTriggerEnter2D hides the pickup, returns it to its start position
 * and starts the countdown, and Activate restores it.
 */
using UnityEngine;

public class Clock : MonoBehaviour {

	public GameObject particle;
	float Distance;
	public GameObject player;
	
	private float reviveTimer;
	private bool inactive;
	private Vector3 initPosition;
	public GameObject reviveParticle;
	private bool isInvalidation;
	/// <summary>
	/// Seconds spent hidden before Update respawns the pickup; at the default 60 it reappears one
	/// minute after collection.
	/// </summary>
	private float reviveTime = 60f;
	
	// Use this for initialization
	void Start () {
		
		player = GameObject.Find("Player");
		initPosition = transform.position;
		
		// On this stage isInvalidation sends Update to the default-radius branch even while the
		// magnet state is on.
		if(Application.loadedLevelName == "Stage_Informer_1") {
			isInvalidation = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(inactive) {
			reviveTimer += Time.deltaTime;
			// Activate clears inactive, so the revive effect spawns once per respawn rather than
			// every frame after the timer runs out.
			if(reviveTimer >= reviveTime) {
				Activate();
				Instantiate(reviveParticle, transform.position, Quaternion.identity);
			}
		} else if(MagnetSwitch.Instance.IsMagnetState() && !isInvalidation) {
			Distance = Vector2.Distance (transform.position, player.transform.position);
			if(Distance <= MagnetSwitch.Instance.GetMagnetHomingLength()){
				float step = Time.deltaTime * MagnetSwitch.Instance.GetHomingSpeed(); // calculate distance to move
				transform.position = Vector2.MoveTowards(transform.position, player.transform.position, step);
			}
		}else {
			Distance = Vector2.Distance (transform.position, player.transform.position);
			if(Distance <= MagnetSwitch.Instance.GetDefaultHomingLength()){
				float step = Time.deltaTime*MagnetSwitch.Instance.GetHomingSpeed(); // calculate distance to move
				transform.position = Vector2.MoveTowards(transform.position, player.transform.position, step);
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.CompareTag("Player")){
		
			GameObject Lim = GameObject.Find("Limit");
			Limit limit = (Limit)Lim.GetComponent("Limit");
			limit.addTime(CommonData.Instance.getClockTime());
			
			particle.SetActive(true);
			particle.GetComponent<ParticleSystem>().Play();
			
			SoundManager.Instance.PlaySE(SoundManager.Instance.SE_ITEMGET);
			collider2D.enabled = false;
			renderer.enabled = false;
			GetComponent <TrailRenderer>().enabled = false;
			// The hidden pickup waits at its start position, which Activate then records again as
			// the start for the next cycle.
			transform.position = initPosition;
			inactive = true;
			reviveTimer = 0;
		}
	}
	
	public void Activate() {
		collider2D.enabled = true;
		renderer.enabled = true;
		GetComponent <TrailRenderer>().enabled = true;
		inactive = false;
		initPosition = transform.position;
	}
}
