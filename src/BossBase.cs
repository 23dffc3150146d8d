/*
 * Holds an AI state that ChangeState sets, and a Beaten hook that subclasses may override.
 */
using UnityEngine;

public class BossBase : MonoBehaviour {

	protected enum AI_STATE {
		RELAX = 0,
		NORMAL,
		ALERTED,
		CHASE
	}
	protected AI_STATE aiState;


	protected void ChangeState(AI_STATE state) {
		this.aiState = state;
	}

	public virtual void Beaten() {

	}
}
