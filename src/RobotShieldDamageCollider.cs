/*
 * Deals electric damage to the player on entering this trigger before the stage ends, and starts
 * the electric death at zero life.
 */
using UnityEngine;

public class RobotShieldDamageCollider : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D col) {
		if (col.gameObject.CompareTag("Player") && !ClearJudge.IsStageEnded ()) {
			Life.Instance.DecrementLife (Life.PLAYER_DAMAGE_TYPE.ELECTRIC);
			SoundManager.Instance.PlaySE (SoundManager.Instance.SE_PLASMA_HIT);

			if (Life.Instance.GetLifePoint () <= 0) {
				Life.Instance.DeadByElectricBarOn ();
			}
		}
	}
}
