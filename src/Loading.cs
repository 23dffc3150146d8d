/*
 * Shows a loading background chosen by sprite name, then loads the next scene through
 * ApplicationManager after a fixed delay; Instance points at the first Loading to wake.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
    private static Loading _instance = null;
    public static Loading Instance {
        get { return _instance; }
    }

    private Sprite bg;

	void Awake () {
        if (!_instance) _instance = this;
   	}
	
	void Start () {
	}
	
    public void settingBackGroundAndGo(string prefabName, string nextSceneName){
        Sprite[] bgList = Resources.LoadAll<Sprite>("UI/Loading/BackGround/");
        // Gives null when no sprite under UI/Loading/BackGround/ has that name, which leaves the
        // panel without a sprite.
        Sprite sprite = System.Array.Find(bgList, s => s.name.Equals(prefabName));
        UnityEngine.UI.Image bg = GameObject.Find("Panel").GetComponent<UnityEngine.UI.Image>();

        bg.sprite = sprite;

        StartCoroutine("LoadingNextStage", nextSceneName);
    }

    IEnumerator LoadingNextStage(string sceneName){
        // Waits in scaled game time before the load starts.
        yield return new WaitForSeconds(3f);
        ApplicationManager.Instance.Load(sceneName);
    }
	// Update is called once per frame
	void Update () {
	}
}
