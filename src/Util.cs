/*
 * Holds ad and analytics service identifiers as static read-only strings for other classes.
 */
using UnityEngine;

public class Util
{
    public static readonly string ADCAppID = "YOUR_ADCOLONY_APP_ID";
    public static readonly string ADCZoneID = "YOUR_ADCOLONY_ZONE_ID";

    public static readonly string unityAdsGameId = "YOUR_UNITY_ADS_GAME_ID";
    public static readonly string flurryAPIKey = "YOUR_FLURRY_API_KEY";
}
