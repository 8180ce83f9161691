using System.Collections;
using System.IO;
using UnityEngine;

internal sealed partial class SpectatorHintRotator
{
    /// <summary>
    /// Downloads the hint list from the hint source and keeps a copy in the cache directory, which
    /// is emptied first when the list has changed. Each line of the list is a picture's address and
    /// the hint's title separated by a tab; every picture is downloaded and added as a hint.
    /// </summary>
    private IEnumerator LoadHints()
    {
        WWW list = new WWW(_hintSource);
        yield return list;
        if (!string.IsNullOrEmpty(list.error))
        {
            yield break;
        }
        string fileName = Path.GetFileName(_hintSource);
        if (!IsCached(fileName, list.text))
        {
            if (Directory.Exists(GetCacheDirectory()))
            {
                ClearCache();
            }
            SaveCachedFile(fileName, list.text);
        }
        foreach (string line in list.text.Split('\n'))
        {
            string[] fields = line.Trim().Split('\t');
            if (fields.Length < 2)
            {
                continue;
            }
            WWW picture = new WWW(fields[0]);
            yield return picture;
            if (string.IsNullOrEmpty(picture.error))
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(picture.bytes);
                AddHint(texture, fields[1]);
            }
        }
    }
}
