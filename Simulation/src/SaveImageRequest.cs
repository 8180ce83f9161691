using System.IO;
using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// Stores a received image in the in-memory cache and writes it as a PNG under the base storage
/// path.
/// </summary>
internal sealed class SaveImageRequest : IServiceRequest<ImageSaveData>, IDataRequest, IServiceRequest
{
    public void Inject(ImageSaveData answer)
    {
        imageData = answer;
    }

    public void Execute()
    {
        // The directory must exist before WriteAllBytes, which does not create folders.
        if (!Directory.Exists(StoragePaths.GetBasePath()))
        {
            Directory.CreateDirectory(StoragePaths.GetBasePath());
        }

        // Saving the same key again replaces the cached image and the file.
        FileCache.workshopIconsCache.Add(imageData.key, imageData.texture);
        var path = StoragePaths.GetFilePath(ResourceStrings.Lookup(-700098133) + imageData.key);
        File.WriteAllBytes(path, imageData.texture.EncodeToPNG());
    }

    private ImageSaveData imageData;
}
