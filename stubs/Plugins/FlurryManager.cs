// Stand-in for the game's Flurry analytics wrapper (FlurryManager; the Flurry SDK is absent): each
// event and its parameters are written to the log.
using System.Collections;
using UnityEngine;

public static class FlurryManager {
	public static void logEvent(string eventName) {
		Engine.Log("Flurry event: " + eventName);
	}

	public static void logEvent(string eventName, Hashtable parameters) {
		string text = "Flurry event: " + eventName;
		foreach (DictionaryEntry e in parameters) text += " " + e.Key + "=" + e.Value;
		Engine.Log(text);
	}
}
