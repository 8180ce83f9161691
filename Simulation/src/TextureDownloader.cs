using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Svelto.Tasks;

internal sealed partial class TextureDownloader
{
    Action<Texture2D> _onTextureLoaded = delegate { };
    string _updateFolder = ResourceStrings.Lookup(-700116647);
    List<string> _bundleFiles = new List<string>();

    public TextureDownloader(Action<Texture2D> onTextureLoaded)
    {
        _onTextureLoaded = onTextureLoaded;
    }

    public void StartDownload() { TaskRunner.Instance.Run(xlm(), false); }

    /// <summary>
    /// Deletes every file whose name is not in _bundleFiles; if that list is empty, every file
    /// passed in is removed.
    /// </summary>
    void DeleteStaleFiles(string[] files)
    {
        for (int i = 0; i < files.Length; i++)
        {
            string fileName = Path.GetFileName(files[i]);
            if (!_bundleFiles.Contains(fileName))
            {
                File.Delete(files[i]);
            }
        }
    }

    /// <summary>
    /// Plain concatenation, so the folder string must carry its own leading separator.
    /// </summary>
    string GetUpdatePath() { return Application.persistentDataPath + _updateFolder; }
}
