using Mothership.Garage.Thumbnail;
using UnityEngine;

/// <summary>
/// A thumbnail to keep on disk: its key, its texture and the kind of thumbnail it is.
/// </summary>
internal sealed class ImageSaveData
{
    public string key;

    public Texture2D texture;

    public ThumbnailType thumbnailType;
}
