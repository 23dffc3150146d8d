/*
 * Moves the object along its iTweenPath, using the inspector time and easing. Only the first
 * StartMove call starts the move.
 */
using UnityEngine;

public class KoumoriPathMove : MonoBehaviour {

	[SerializeField] private iTween.EaseType easeType;
	[SerializeField] private float moveTime;
	private iTweenPath pathComponent;
	private string pathName;
	private bool isCall = false;

	// Use this for initialization
	void Start () {
		pathComponent = gameObject.GetComponent<iTweenPath>( );
	}
	
	public void StartMove () {
		// isCall is never cleared, so StartMove does nothing after StopMove.
		if (!isCall) {
			iTween.MoveTo( gameObject, iTween.Hash(
				"path", iTweenPath.GetPath( pathComponent.pathName ),
				"time", moveTime,
				"easetype", easeType));
			isCall =true;
		}
	}

	public void StopMove(){
		iTween.Stop (gameObject);
	}
}
