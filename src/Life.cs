using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player life on the stage object "Life", which shows it on its Text. A hit takes one point and
/// stuns the player; a death (the callers check for 0 points) ends the stage once, through the
/// scene's game manager.
/// </summary>
public class Life : MonoBehaviour {

	public enum PLAYER_DAMAGE_TYPE {
		DEFAULT,
		ELECTRIC,
	}

	private static Life _instance = null;
	public static Life Instance {
		get { return _instance; }
	}

	private int lifePoint;
	private string deadCause;
	private PlayerCat player;
	private Text text;

	void Awake () {
		_instance = this;
		lifePoint = CommonData.Instance.GetGrowthData().GetLifePoint();
		player = GameObject.Find("Player").GetComponent<PlayerCat>();
		text = GetComponent<Text>();
		text.text = lifePoint.ToString();
	}

	public int GetLifePoint () {
		return lifePoint;
	}

	public bool IsNoReceievedDamageState () {
		return player.IsNoReceievedDamageState();
	}

	public void DecrementLife (PLAYER_DAMAGE_TYPE type) {
		lifePoint = Mathf.Max(lifePoint - 1, 0);
		text.text = lifePoint.ToString();
		if (type == PLAYER_DAMAGE_TYPE.ELECTRIC) {
			player.SetElectricDamageState();
		} else {
			player.SetDamageState();
		}
	}

	public void DeadByCarOn () { dead("Car"); }
	public void DeadByDogOn () { dead("Dog"); }
	public void DeadByElectricBarOn () { dead("ElectricBar"); }
	public void DeadByExplosionOn () { dead("Explosion"); }
	public void DeadByPlasmaOn () { dead("Plasma"); }
	public void DeadByPoisonOn () { dead("Poison"); }
	public void DeadByFireBall () { dead("FireBall"); }
	// Sent by Limit at time-up, which has taken one point already: time-up ends the stage whatever is left.
	public void DeadByTimeupOn () { dead("Timeup"); }

	private void dead (string cause) {
		if (deadCause != null) {
			return;
		}
		deadCause = cause;
		Debug.Log("Dead by " + cause);
		lifePoint = 0;
		text.text = "0";
		player.captureDeadPosition();
		bool timeUp = cause == "Timeup";
		if (CommonData.Instance.IsEndlessStageMode()) {
			if (timeUp) {
				EndlessGameManager.Instance.execTimeUp();
			} else {
				EndlessGameManager.Instance.execGameOver();
			}
		} else if (timeUp) {
			ShortVRGameManager.Instance.execTimeUp();
		} else {
			ShortVRGameManager.Instance.execGameOver();
		}
	}
}
