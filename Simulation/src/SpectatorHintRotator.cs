/*
 * Keeps a list of spectator hints and shows a random one in the attached view on request. The
 * constructor picks the hint source by whether a world switch is pending, and injection starts
 * LoadHints as a task. The cache helpers read, compare, write and delete files in one directory
 * under Application.dataPath.
 */
using System.Collections.Generic;
using System.IO;
using Simulation;
using UnityEngine;
using Svelto.Tasks;

internal sealed partial class SpectatorHintRotator : IDependencyAware
{
    private readonly string _hintSource;

    private List<SpectatorHint> _hints;

    private SpectatorHintView _hintView;

    public SpectatorHintRotator()
    {
        string hintSource;
        if (WorldSwitcher.IsPendingSwitch())
        {
            hintSource = ResourceStrings.Lookup(-700156854);
        }
        else
        {
            hintSource = ResourceStrings.Lookup(-700156511);
        }
        _hintSource = hintSource;
        _hints = new List<SpectatorHint>();
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        TaskRunner.Instance.Run(LoadHints(), false);
    }

    public void SetHintView(SpectatorHintView hintView)
    {
        _hintView = hintView;
    }

    public void ShowNextHint()
    {
        ShowRandomHint();
    }

    private void ShowRandomHint()
    {
        // Random.Range with ints excludes the upper bound, so every index is valid; with no hints
        // yet, nothing changes. SetHintView must have been called first.
        if (_hints.Count > 0)
        {
            _hintView.SetCurrentHint(_hints[Random.Range(0, _hints.Count)]);
        }
    }

    private void SaveCachedFile(string fileName, string content)
    {
        string cacheDirectory = GetCacheDirectory();
        if (!Directory.Exists(cacheDirectory))
        {
            // CreateDirectory also builds any missing parent folders, and the write below
            // overwrites an existing file of the same name.
            Directory.CreateDirectory(cacheDirectory);
        }
        File.WriteAllText(cacheDirectory + ResourceStrings.Lookup(-700098133) + fileName, content);
    }

    private void ClearCache()
    {
        DirectoryInfo directoryInfo = new DirectoryInfo(GetCacheDirectory());
        // Deletes files only, not subfolders; GetFiles throws DirectoryNotFoundException if the
        // cache directory does not exist.
        foreach (FileInfo file in directoryInfo.GetFiles())
        {
            file.Delete();
        }
    }

    private bool IsCached(string fileName, string content)
    {
        if (Directory.Exists(GetCacheDirectory()) && File.Exists(GetCacheDirectory() + ResourceStrings.Lookup(-700098133) + fileName))
        {
            string cachedContent = File.ReadAllText(GetCacheDirectory() + ResourceStrings.Lookup(-700098133) + fileName);
            // This is an exact string comparison, so any change in content counts as not cached.
            return cachedContent == content;
        }
        return false;
    }

    private string GetCacheDirectory()
    {
        return Application.dataPath + ResourceStrings.Lookup(-700156539);
    }

    private void AddHint(Texture2D texture, string title)
    {
        _hints.Add(new SpectatorHint(texture, title));
    }
}
