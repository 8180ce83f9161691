/*
 * Holds shared tracker settings. LogPage sends a page view as an event with empty category, action
 * and label fields and a value of zero. GetTimeStamp gives whole seconds elapsed since the start
 * of 1970, measured from DateTime.Now.
 */
using System;
using System.Collections;
using UnityEngine;

public static partial class GoogleAnalyticsHelper
{
    static string siteUrl = "http://new.studio.example";
    static string trackerId = "UA-00000000-0";
    static string nonInteraction = "0";
    static Hashtable custom_var = new Hashtable();
	
	public static void LogPage(string virtualPath)
	{
		LogEvent(virtualPath, string.Empty, string.Empty, string.Empty, 0);
	}
	
	private static long GetTimeStamp()
	{
		DateTime dCurrentDateTime = DateTime.Now;
		DateTime Amanecer = Convert.ToDateTime("01/01/1970");

		TimeSpan NumActual = dCurrentDateTime.Subtract(Amanecer);
		// Rebuilds total seconds from the span's parts and drops milliseconds, so 1 day 2 h 3 min
		// 4 s gives ((1*24+2)*60+3)*60+4 = 93784.
		long NumResult = (((NumActual.Days*24+NumActual.Hours)*60+NumActual.Minutes)*60+NumActual.Seconds);
		return NumResult;
	}
}
