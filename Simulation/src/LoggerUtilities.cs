/*
 * Forwards an error to the remote logger. It writes the connection's user ID, or "null", into the
 * caller's data map and splits off any text after the first newline as detail.
 */
using System;
using System.Collections.Generic;

public static class LoggerUtilities
{
	public static void LogErrorRemotely(string message, string stackTrace, Dictionary<string, string> data)
	{
		if (ServiceLocator.GetInstance().CurrentConnection() != null)
		{
			data["PlayerIOUserId"] = ServiceLocator.GetInstance().CurrentConnection().ConnectUserId;
		}
		else
		{
			data["PlayerIOUserId"] = "null";
		}
		string str = string.Empty;
		if (message.Contains("\n"))
		{
			// With a limit of two, "a\nb\nc" yields message "a" and detail "b\nc".
			string[] array = message.Split(new string[]
			{
				"\n"
			}, 2, StringSplitOptions.None);
			message = array[0];
			str = array[1];
		}
		RemoteLogger.LogErrorWithDefaults(message, str, stackTrace, data);
	}
}
