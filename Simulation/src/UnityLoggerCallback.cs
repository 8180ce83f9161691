/*
 * Forwards Unity log messages, including ones raised on other threads, to registered listeners.
 * The static constructor queues the hook-up to Unity's threaded log event through
 * MainThreadCaller. Listeners are added, removed or all dropped under a shared lock.
 */
using System;
using System.Threading;
using UnityEngine;

public static class UnityLoggerCallback
{
	static UnityLoggerCallback()
	{
		// Registration is queued on MainThreadCaller rather than done inline.
		MainThreadCaller.Instance.PushAction(new Action(UnityLoggerCallback.RegisterUnityLogging));
	}

	public static void Reset()
	{
		lock (UnityLoggerCallback.callbackLock)
		{
			UnityLoggerCallback.OnLogMessage = null;
		}
	}

	public static void AddLogger(Action<string, string, LogType, Thread> logger)
	{
		lock (UnityLoggerCallback.callbackLock)
		{
			UnityLoggerCallback.OnLogMessage += logger;
		}
	}

	public static void RemoveLogger(Action<string, string, LogType, Thread> logger)
	{
		lock (UnityLoggerCallback.callbackLock)
		{
			UnityLoggerCallback.OnLogMessage -= logger;
		}
	}

	private static void HandleLogCallback(string condition, string stackTrace, LogType type)
	{
		if (UnityLoggerCallback.OnLogMessage != null)
		{
			// On the main thread, listeners are called straight away.
			if (MainThreadCaller.isCurrentThreadMain)
			{
				UnityLoggerCallback.OnLogMessage(condition, stackTrace, type, Thread.CurrentThread);
				return;
			}
			// Off the main thread, the call is queued through MainThreadCaller instead of being
			// made on the logging thread.
			Thread logThread = Thread.CurrentThread;
			MainThreadCaller.Instance.PushAction(delegate
			{
				Action<string, string, LogType, Thread> handler;
				lock (UnityLoggerCallback.callbackLock)
				{
					handler = UnityLoggerCallback.OnLogMessage;
				}
				if (handler != null)
				{
					handler(condition, stackTrace, type, logThread);
				}
			});
		}
	}

	private static void RegisterUnityLogging()
	{
		// Removing before adding keeps the handler registered only once, even if this runs again.
		Application.logMessageReceivedThreaded -= new Application.LogCallback(UnityLoggerCallback.HandleLogCallback);
		Application.logMessageReceivedThreaded += new Application.LogCallback(UnityLoggerCallback.HandleLogCallback);
	}

	private static Action<string, string, LogType, Thread> OnLogMessage;

	private static object callbackLock = new object();
}
