/*
 * A Node variant for the special stage's prefab. After the base setup it finds four extra child
 * images by name, hides them, and caches a display-condition flag from Wire.Util.
 */
using UnityEngine;
using UnityEngine.UI;

public class NodePuzzque : Node {
	

	[SerializeField]
	private Image pukka;
	[SerializeField]
	private Image pukkaText;
	[SerializeField]
	private Image puzzqueTitle;
	[SerializeField]
	private Image puzzqueIcon;

	
	private bool IsDisplayPuzzqueIcons;

	protected override void Awake()
	{
		base.Awake();
		// These lookups overwrite any Inspector-assigned images, so the child names must exist in
		// the prefab.
		pukka = this.gameObject.FindDeep("Pukka",true).GetComponent<Image>();
		pukkaText = this.gameObject.FindDeep("PukkaText",true).GetComponent<Image>();
		puzzqueTitle = this.gameObject.FindDeep("PuzzqueTitle",true).GetComponent<Image>();
		puzzqueIcon = this.gameObject.FindDeep("PuzzqueIcon",true).GetComponent<Image>();
		
		pukka.enabled = false;
		pukkaText.enabled = false;
		puzzqueTitle.enabled = false;
		puzzqueIcon.enabled = false;
		IsDisplayPuzzqueIcons = Wire.Util.IsPuzzqueDisplayCondition();
	}
}
