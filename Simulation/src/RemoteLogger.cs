/*
 * Sends error reports to a remote host over UDP through log4net. The static constructor sets up
 * the appender once, taking host and port from a localized resource value, and turns sending on
 * only when that value contains a colon. LogError and LogErrorWithDefaults join the message, an
 * optional JSON block and an alternate stack with fixed separators, and LogException goes through
 * LogErrorWithDefaults.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;

using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

using RoboCraft.MiniJSON;
using Utility;

// Token: 0x0200214F RID: 8527
internal static class RemoteLogger
{
	// Token: 0x0600A167 RID: 41319 RVA: 0x004311EC File Offset: 0x0042F5EC
	static RemoteLogger()
	{
		RemoteLogger.mLuaServerEnabled = false;
		RemoteLogger.mStackRecord = new Dictionary<string, string>();
		// Any failure here, such as a non-numeric port in Convert.ToInt32 or a failed DNS lookup,
		// lands in the catch, which logs locally and leaves sending off.
		try
		{
			string text = "BALLS";
			text += "FUCK";
			RemoteLogger.mLog = LogManager.GetLogger(text);
			RemoteLogger.mUDPProxy = new UdpAppender();
			RemoteLogger.mUDPProxyLayout = new PatternLayout("%message");
			RemoteLogger.mUDPProxyLayout.ActivateOptions();
			RemoteLogger.mUDPProxy.Layout = RemoteLogger.mUDPProxyLayout;
			string commandLineArg;
			int port = 0;
			LocalizationLookup.TryGetLocalized<string>(ResourceStrings.Lookup(-700100262), out commandLineArg);
			// Without a colon nothing is set up and both log methods do nothing; with one, for
			// example "host:9000" gives host "host" and port 9000, and the first address from the
			// DNS lookup is used.
			if (commandLineArg.Contains(':'))
			{
				string[] array = commandLineArg.Split(new char[]
				{
					':'
				});
				commandLineArg = array[0];
				port = Convert.ToInt32(array[1]);
				RemoteLogger.mUDPProxy.RemoteAddress = Dns.GetHostEntry(commandLineArg).AddressList[0];
				RemoteLogger.mUDPProxy.RemotePort = port;
				// Only Warn and higher levels pass the appender, and the Error calls below
				// qualify.
				RemoteLogger.mUDPProxy.Threshold = log4net.Core.Level.Warn;
				RemoteLogger.mUDPProxy.ActivateOptions();
				BasicConfigurator.Configure(RemoteLogger.mUDPProxy);
				RemoteLogger.mLuaServerEnabled = true;
			}
		}
		catch
		{
			Utility.Console.LogError("Error setting up lua server");
		}
	}

	// Token: 0x0600A168 RID: 41320 RVA: 0x00431348 File Offset: 0x0042F748
	public static void LogError(string msg, string rawstack, string altstack, Dictionary<string, string> optionalDict)
	{
		if (RemoteLogger.mLuaServerEnabled)
		{
			string text = string.Empty;
			// A message containing '[' gets no JSON block, so the text between the separators is
			// empty.
			if (!msg.Contains('['))
			{
				text = "{MessageCapture,ErrorMessage:\"";
				if (optionalDict == null)
				{
					optionalDict = new Dictionary<string, string>();
				}
				optionalDict["ErrorMessage"] = rawstack;
				text += Json.Serialize(optionalDict);
				text += "\"}";
			}
			RemoteLogger.mLog.Error(msg + "$&!Stack!:^%" + text + "%*!--" + altstack);
		}
	}

	// Token: 0x0600A169 RID: 41321 RVA: 0x004313C4 File Offset: 0x0042F7C4
	public static void LogErrorWithDefaults(string msg, string rawstack, string altstack, Dictionary<string, string> optionalDict)
	{
		if (RemoteLogger.mLuaServerEnabled)
		{
			string text = string.Empty;
			if (!msg.Contains('['))
			{
				text = "{MessageCapture,ErrorMessage:\"";
				if (optionalDict == null)
				{
					// A null dictionary falls back to one shared static dictionary, whose
					// ErrorMessage entry is overwritten on every such call.
					optionalDict = RemoteLogger.mStackRecord;
				}
				optionalDict["ErrorMessage"] = rawstack;
				text += Json.Serialize(optionalDict);
				text += "\"}";
			}
			RemoteLogger.mLog.Error(msg + "$&!Stack!:^%" + text + "%*!--" + altstack);
		}
	}

	// Token: 0x0600A16A RID: 41322 RVA: 0x00431444 File Offset: 0x0042F844
	public static void LogException(Exception ex)
	{
		// The exception's stack trace goes out as the alternate stack, and the raw stack is empty.
		RemoteLogger.LogErrorWithDefaults(ex.Message, string.Empty, ex.StackTrace, null);
	}

	// Token: 0x0400ACB2 RID: 44210
	private static ILog mLog;

	// Token: 0x0400ACB3 RID: 44211
	private static UdpAppender mUDPProxy;

	// Token: 0x0400ACB4 RID: 44212
	private static PatternLayout mUDPProxyLayout;

	// Token: 0x0400ACB5 RID: 44213
	private static bool mLuaServerEnabled;

	// Token: 0x0400ACB6 RID: 44214
	private static Dictionary<string, string> mStackRecord;
}
