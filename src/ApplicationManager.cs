using UnityEngine;

/// <summary>
/// Kept across scene loads: loads scenes for the game and opens the quit dialog on the Android back key.
/// </summary>
public class ApplicationManager : MonoBehaviour {
	private static ApplicationManager _instance = null;
	public static ApplicationManager Instance {
		get {
			if (_instance == null) {
				_instance = new GameObject("ApplicationManager").AddComponent<ApplicationManager>();
			}
			return _instance;
		}
	}

	private QuitGameDiaLog quitGameDiaLog;

	void Awake() {
		// A scene may hold one too; only the first is kept.
		if (_instance != null && _instance != this) {
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
		quitGameDiaLog = gameObject.AddComponent<QuitGameDiaLog>();
	}

	void Update() {
		// Android back key
		if (Input.GetKeyDown(KeyCode.Escape)) {
			quitGameDiaLog.ShowQuitDialog();
		}
	}

	public void Load(string sceneName) {
		Application.LoadLevel(sceneName);
	}
}
