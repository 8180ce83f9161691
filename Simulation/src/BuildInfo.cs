/*
 * What this build is: its build number (the last part of the version file's text), the platform it
 * runs on, and the A/B test the server put the player in at log-in.
 */
using ABTesting;
using UnityEngine;

internal static class BuildInfo
{
    static TestInfo _abTest;

    /// <summary>
    /// The number after the last dot of the version text; 0 without a version file or number.
    /// </summary>
    public static int GetBuildNumber()
    {
        TextAsset versionFile = Resources.Load("VersionFile") as TextAsset;
        int buildNumber;
        if (versionFile == null || !int.TryParse(versionFile.text.Substring(versionFile.text.LastIndexOf('.') + 1).Trim(), out buildNumber))
        {
            return 0;
        }
        return buildNumber;
    }

    public static string GetPlatformName()
    {
        return Application.platform.ToString();
    }

    public static string GetPlatformScope()
    {
        return GetPlatformName();
    }

    public static void AssignAbTest(TestInfo testInfo)
    {
        _abTest = testInfo;
    }

    public static string GetAbTestName()
    {
        return _abTest == null ? null : _abTest.ActiveTestName;
    }

    public static string GetAbTestGroup()
    {
        return _abTest == null ? null : _abTest.TestGroup.ToString();
    }
}
