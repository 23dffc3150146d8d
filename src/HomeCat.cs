using UnityEngine;

/// <summary>
/// The black or white cat of the home: plays animation "anime_0" + index (Animator trigger).
/// </summary>
public class HomeCat : MonoBehaviour {
	public void changeAnimation(int index) {
		GetComponent<Animator>().SetTrigger("anime_0" + index);
	}
}
