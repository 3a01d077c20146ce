// Stand-ins for the analytics services (DWATT, GARLATOR, Flurry, AppsFlyer): each prints the
// events it is sent.
using UnityEngine;

public class DWATTHelper
{
	public static void logEvent(string category, string name, string value)
	{
		Debug.Log(string.Format("[dwatt] {0} {1} {2}", category, name, value));
	}

	public static void startStageEvent(string stage)
	{
		Debug.Log("[dwatt] stage start " + stage);
	}

	public static void endStageEvent(bool clear, int score = 0)
	{
		Debug.Log(string.Format("[dwatt] stage end clear {0} score {1}", clear, score));
	}
}

public static class GARLATORHelper
{
	public static void logEvent(string category, string action, string label)
	{
		Debug.Log(string.Format("[garlator] {0} {1} {2}", category, action, label));
	}
}

public static class FlurryLogSender
{
	public static void LogRecord(string eventName, bool timed)
	{
		Debug.Log(string.Format("[flurry] {0}{1}", eventName, timed ? " (timed)" : ""));
	}
}

/// <summary>
/// Fills the Flurry slot of PriveLio.Context; nothing calls it.
/// </summary>
public class FlurryHelper
{
}

/// <summary>
/// Fills the AppsFlyer slot of PriveLio.Context; nothing calls it.
/// </summary>
public class AppsFlyerManager
{
}
