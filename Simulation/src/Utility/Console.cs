/*
 * Wraps Unity's logger, prefixing errors with a red rich-text color tag and warnings with an
 * orange one, and writes timestamped lines to the standard console. Every message is built in one
 * shared StringBuilder. Each method therefore locks it while clearing, filling and copying it, and
 * logs only after leaving the lock.
 */
using System;
using System.Diagnostics;
using System.Text;
using UnityEngine;

namespace Utility
{
	public static class Console
	{
		public static void Log(string message)
		{
			UnityEngine.Debug.Log(message);
		}

		public static void LogError(string message)
		{
			string message2;
			// The lock stops concurrent log calls from mixing their text in the shared builder.
			lock (Console.stringBuilder)
			{
				Console.stringBuilder.Length = 0;
				Console.stringBuilder.Append("<color=red>");
				Console.stringBuilder.Append(message);
				message2 = Console.stringBuilder.ToString();
			}
			UnityEngine.Debug.LogError(message2);
		}

		public static void LogException(Exception ex)
		{
			Console.LogException(ex, null);
		}

		public static void LogException(Exception ex, UnityEngine.Object context)
		{
			string text;
			lock (Console.stringBuilder)
			{
				Console.stringBuilder.Length = 0;
				Console.stringBuilder.Append("<color=red>").AppendLine(ex.ToString());
				text = Console.stringBuilder.ToString();
			}
			// The exception is logged twice: first as red plain text, then as a new Exception
			// whose message is the original's full text, with the given context, which may be
			// null.
			Exception ex2 = new Exception(ex.ToString());
			UnityEngine.Debug.Log(text);
			UnityEngine.Debug.LogException(ex2, context);
		}

		public static void LogWarning(string message)
		{
			string message2;
			lock (Console.stringBuilder)
			{
				Console.stringBuilder.Length = 0;
				Console.stringBuilder.Append("<color=orange>");
				Console.stringBuilder.Append(message);
				message2 = Console.stringBuilder.ToString();
			}
			UnityEngine.Debug.LogWarning(message2);
		}

		public static void SystemLog(string message)
		{
			string value;
			lock (Console.stringBuilder)
			{
				// The line holds the UTC time of day and the process age, computed as the current
				// local time minus the process start time.
				string text = DateTime.UtcNow.ToLongTimeString();
				string text2;
				using (Process process = Process.GetCurrentProcess())
				{
					text2 = TimeSpan.FromTicks(DateTime.Now.Ticks - process.StartTime.Ticks).ToString();
				}
				Console.stringBuilder.Length = 0;
				Console.stringBuilder.Append('[').Append(text).Append("|Age: ").Append(text2);
				// When the age has a fractional part, TimeSpan prints seven digits, so
				// 00:01:02.1234567 becomes 00:01:02.1234.
				Console.stringBuilder.Length -= 3;
				Console.stringBuilder.Append("] - ").AppendLine(message);
				value = Console.stringBuilder.ToString();
			}
			System.Console.WriteLine(value);
		}

		/// <summary>
		/// Shared by every method; 256 is only the starting capacity.
		/// </summary>
		private static StringBuilder stringBuilder = new StringBuilder(256);
	}
}
