/*
 * At Start, puts the localized text for Key into the Text component on the same object, and does
 * so again whenever SetKey changes the key.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
    public class LocalizeText : MonoBehaviour {

    	[SerializeField]
        private string Key;
        Text TextComponent;


    	void Start () {
        	TextComponent = GetComponent<Text> ();
        	TextComponent.text = LocalizeLanguage.Get (Key);
    	}


        /// <summary>
        /// Uses TextComponent, which Start assigns, so calling this before Start throws.
        /// </summary>
        public void SetKey(string key) {
            this.Key = key;
            TextComponent.text = LocalizeLanguage.Get(Key);
        }

    }
}
