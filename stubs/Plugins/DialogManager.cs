// Stand-in for the native dialog plug-in's DialogManager: a dialog is printed to the log and stays open
// until the host answers it (HasOpenDialog, Answer) or the game dismisses it.
using System;
using UnityEngine;

public class DialogManager : MonoBehaviour {
	static DialogManager instance;

	string decideLabel = "OK", cancelLabel = "Cancel";
	int lastId, openId;
	Action<bool> callback;

	public static DialogManager Instance {
		get {
			if (!instance) {
				instance = new GameObject("DialogManager").AddComponent<DialogManager>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	public bool HasOpenDialog { get { return callback != null; } }

	public void SetLabel(string decide, string cancel, string close) {
		decideLabel = decide;
		cancelLabel = cancel;
	}

	public int ShowSelectDialog(string title, string message, Action<bool> callback) {
		this.callback = callback;
		openId = ++lastId;
		Engine.Log("Dialog: " + title + " / " + message + " [" + decideLabel + "] [" + cancelLabel + "]");
		return openId;
	}

	// Answers the open dialog through its callback and closes it.
	public void Answer(bool yes) {
		Action<bool> cb = callback;
		if (cb == null) return;
		callback = null;
		Engine.Log("Dialog answered: " + (yes ? decideLabel : cancelLabel));
		cb(yes);
	}

	public void DissmissDialog(int id) {
		if (callback == null || id != openId) return;
		callback = null;
		Engine.Log("Dialog dismissed");
	}
}
