using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps the guide's face sprite by index into the sprites set in the inspector.
/// </summary>
public class Infomer : MonoBehaviour {
	[SerializeField]
	private Sprite[] infomerSign;
	private Image face;

	// Use this for initialization
	void Awake () {
		face = this.gameObject.GetComponent<Image>();
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// index must be within infomerSign; Awake must have run so face is set.
	/// </summary>
	public void changeFaceSign(int index){
		face.sprite = infomerSign[index];
	}
}
