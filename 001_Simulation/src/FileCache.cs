using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the local file requests keep of the files they read or wrote this session: the hint-flags
/// save file, the thumbnails saved to disk by key, and each garage slot's revision.
/// </summary>
internal static class FileCache
{
    public static byte[] Data;

    public static Dictionary<string, Texture2D> savedImages = new Dictionary<string, Texture2D>();

    public static Dictionary<UniqueSlotIdentifier, uint> uniqueSlotIdentifiersAndRevisionsInformations = new Dictionary<UniqueSlotIdentifier, uint>();
}
