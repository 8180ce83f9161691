using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the game keeps in memory of its local files: the save file's bytes, the stored state of
/// each garage slot, and the robot thumbnails.
/// </summary>
internal static class FileCache
{
    public static byte[] Data;

    public static Dictionary<UniqueSlotIdentifier, uint> uniqueSlotIdentifiersAndRevisionsInformations = new Dictionary<UniqueSlotIdentifier, uint>();

    public static LruCache<string, Texture2D> workshopIconsCache = new LruCache<string, Texture2D>(150);
}
