using UnityEngine;

internal sealed class ApplicationQuitter
{
	/// <summary>
	/// Sets finalQuit before quitting so QuitListener treats the quit as final.
	/// </summary>
	public static void QuitNow()
	{
		Utility.Console.Log(ResourceStrings.Lookup(-700079415));
		AnalyticsTracker.TrackNoOp();
		QuitListener.finalQuit = true;
		Application.Quit();
	}
}
