// Stand-ins for outside SDKs that only report: FlurryAndroid (analytics), LocalNotification (Android
// local notifications) and OneSignal (push). Each records what it is given in the log.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool enableLogging, bool enableCrashReporting) { Debug.Log("Flurry session started"); }
	public static void logEvent(string eventName) { Debug.Log("Flurry event " + eventName); }
	public static void logEvent(string eventName, bool isTimed) { Debug.Log("Flurry event " + eventName + (isTimed ? " (timed)" : "")); }
	public static void endTimedEvent(string eventName) { Debug.Log("Flurry event ended " + eventName); }
}

public static class LocalNotification
{
	public static void SendNotification(int id, long delaySeconds, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon)
	{
		Debug.Log("LocalNotification " + id + " in " + delaySeconds + " s: " + title + ": " + message);
	}
	public static void CancelNotification(int id) { Debug.Log("LocalNotification " + id + " cancelled"); }
}

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
	public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationDelegate)
	{
		Debug.Log("OneSignal registered " + appId);
	}
}
