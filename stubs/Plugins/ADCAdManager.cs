// Stand-in for AdColony's ad manager (ADCAdManager) and its zone types. There is no AdColony here, so
// no video is ever available.
using UnityEngine;

public enum ADCVideoZoneType { None, Interstitial, V4VC }

public class ADCAdManager {
	public static ADCAdManager Instance { get; } = new ADCAdManager();

	public string zoneIdKey;

	public static bool IsVideoAvailableByZoneKey(string zoneKey) { return false; }

	public static void ShowVideoAdByZoneKey(string zoneKey, bool showPrePopup = false, bool showPostPopup = false) {
		Engine.Log("AdColony video requested: " + zoneKey);
	}
}
