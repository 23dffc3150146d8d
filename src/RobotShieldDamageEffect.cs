/*
 * Plays the hit sound on every frame until about 0.55 s have built up since the component started;
 * all branches play the same sound, and after that Update does nothing.
 */
using UnityEngine;

public class RobotShieldDamageEffect : MonoBehaviour {
	private float Timer;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		Timer = Timer + Time.deltaTime;
		if (Timer < 0){
			SoundManager.Instance.PlaySE(SoundManager.Instance.SE_HIT);
		} else if(Timer < 0.2f){
			SoundManager.Instance.PlaySE(SoundManager.Instance.SE_HIT);
		} else if(Timer < 0.4f){
			SoundManager.Instance.PlaySE(SoundManager.Instance.SE_HIT);
		} else if(Timer < 0.5f){
			SoundManager.Instance.PlaySE(SoundManager.Instance.SE_HIT);
		} else if(Timer < 0.55f){
			SoundManager.Instance.PlaySE(SoundManager.Instance.SE_HIT);
		} 
	}
}
