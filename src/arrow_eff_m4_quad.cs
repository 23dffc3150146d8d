using UnityEngine;

public class arrow_eff_m4_quad : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Shrinks the object to zero width and height over two seconds.
	/// </summary>
	private void TweenEnd(){
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "y", 0, "time", 2f));
	}
}
