/*
 * Switches the speech balloon between two looks. changeBalloonType sets the balloon's scale, the
 * layout of the sibling "InfomerDescription" text, and the sprite chosen by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class Balloon : MonoBehaviour {

[SerializeField]
private Sprite[] balloonType;

private	Image balloon;

public	float	type0 = 1.0f;
public	float	type1 = 1.3f;

public	Vector3 type0LocalPosition = new Vector3 (-599, 116, 0);
public	Vector2 type0SizeDelta = new Vector2 (696, 128);
public	Vector3 type1LocalPosition = new Vector3 (-572, 119, 0);
public	Vector2 type1SizeDelta = new Vector2 (655, 130);


	void Start ()
	{
	}

	void Update ()
	{
	}

	public void changeBalloonType(int index)
	{
		// The text is looked up by name under the same parent each call, so that child must exist
		// or GetComponent is called on null.
		RectTransform rect = transform.parent.FindChild("InfomerDescription").GetComponent (typeof(RectTransform)) as RectTransform;
		balloon = gameObject.GetComponent<Image>();

		if (index == 0) {
			transform.localScale = new Vector3 (type0, type0, type0);
			rect.localPosition = type0LocalPosition;
			rect.sizeDelta = type0SizeDelta;
		} else if (index == 1) {
			transform.localScale = new Vector3 (type1, type1, type1);
			rect.localPosition = type1LocalPosition;
			rect.sizeDelta = type1SizeDelta;
		}

		// Runs for every index, so an index other than 0 or 1 still changes the sprite but leaves
		// scale and layout alone, and one beyond balloonType throws.
		balloon.sprite = balloonType[index];
	}
}
