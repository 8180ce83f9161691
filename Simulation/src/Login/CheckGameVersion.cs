/*
 * Compares this build with the latest one that the server configuration names. An older build
 * stops the log-in: the exception goes to the log, where the log-in screen turns it into a dialog
 * that quits. Otherwise the build number and the A/B test the configuration assigns are passed on.
 */
using System;
using ABTesting;
using PlayerEvriVex;
using UnityEngine;

namespace Login
{
	internal sealed class CheckGameVersion
	{
		public static readonly CheckGameVersion instance = new CheckGameVersion();

		public void CheckLatestBuild(Client client, Action<int, TestInfo> onChecked)
		{
			int build = BuildInfo.GetBuildNumber();

			long latestBuild;
			if (LocalizationLookup.TryGetLocalized("latestBuild", out latestBuild) && latestBuild > build)
			{
				Debug.LogException(new CheckGameVersionException(build, latestBuild));
				return;
			}

			TestInfo testInfo = new TestInfo();
			string testName;
			long testGroup;
			if (LocalizationLookup.TryGetLocalized("abTestName", out testName) && LocalizationLookup.TryGetLocalized("abTestGroup", out testGroup))
			{
				testInfo.ActiveTestName = testName;
				testInfo.TestGroup = (int)testGroup;
			}
			onChecked(build, testInfo);
		}
	}
}
