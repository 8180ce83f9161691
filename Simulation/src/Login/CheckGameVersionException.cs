/*
 * Raised when the server knows a newer build than this one. Its message is prefixed with
 * CODE_ERROR, which turns the log-in error dialog's button into Quit.
 */
using System;

namespace Login
{
	public class CheckGameVersionException : Exception
	{
		public CheckGameVersionException(int build, long latestBuild) : base(CODE_ERROR + "Build " + build + " is out of date, the latest is " + latestBuild)
		{
		}

		public static string CODE_ERROR = "<color=red>";
	}
}
