/*
 * The tracker's other half: an event for the analytics service. The service is not part of this
 * build, so the event goes to the engine's log with the tracker settings and its time stamp.
 */
using UnityEngine;

public static partial class GoogleAnalyticsHelper
{
	public static void LogEvent(string virtualPath, string category, string action, string label, int value)
	{
		Debug.Log(trackerId + " " + siteUrl + virtualPath + " " + category + " " + action + " " + label + " " + value + " " + nonInteraction + " " + GetTimeStamp());
	}
}
