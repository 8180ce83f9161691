using Mothership;
using UnityEngine;

/// <summary>
/// Builds per-device storage paths under the application data folder; the base path is computed
/// once and cached.
/// </summary>
internal static class StoragePaths
{
    private static string basePath;

    public static string GetLocationLabel()
    {
        string hash = ComputeDeviceHash();
        string label = string.Format(ResourceStrings.Lookup(-700075093), GetBasePath(), ResourceStrings.Lookup(-700075107) + hash + ResourceStrings.Lookup(-700075022));
        return label;
    }

    /// <summary>
    /// Hashes a device string with SHA-1 and concatenates the first four hash bytes as decimal
    /// numbers, so the result is 4 to 12 digits long (e.g. bytes 7, 200, 0, 31 give "7200031").
    /// </summary>
    public static string ComputeDeviceHash()
    {
        int i;
        System.Text.StringBuilder builder;
        System.Security.Cryptography.HashAlgorithm sha = new System.Security.Cryptography.SHA1CryptoServiceProvider();
        string source = ServiceLocator.GetInstance().GetUserName();
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(source);
        byte[] hash = sha.ComputeHash(bytes);
        builder = new System.Text.StringBuilder();
        for (i = 0; i < 4; i++)
        {
            builder.Append(hash[i]);
        }
        return builder.ToString();
    }

    public static string GetBasePath()
    {
        // Lazily cached; Application.dataPath must be read from the main thread, so the first call
        // has to happen there.
        if (basePath == null)
        {
            basePath = Application.dataPath + ResourceStrings.Lookup(-700075040);
        }
        return basePath;
    }

    public static string GetFilePath(string fileName)
    {
        // Only the last segment of a slash-separated name is kept, and it keeps its leading slash;
        // a name with no slash is appended as is.
        int slash = fileName.LastIndexOf('/');
        if (slash == -1)
        {
            return GetBasePath() + fileName;
        }
        return GetBasePath() + fileName.Substring(slash);
    }
}
