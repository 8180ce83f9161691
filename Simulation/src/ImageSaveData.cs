using Mothership.Garage.Thumbnail;
using UnityEngine;

/// <summary>
/// A thumbnail to keep: its key, its picture and its kind.
/// </summary>
internal sealed class ImageSaveData
{
    public string key;
    public Texture2D texture;
    public ThumbnailType thumbnailType;
}
