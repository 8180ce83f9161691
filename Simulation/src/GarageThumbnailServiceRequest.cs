using System.IO;
using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// Loads a garage thumbnail saved on this machine: the one saved this session by its key, else the
/// PNG file SaveImageRequest wrote. With neither, the request fails, so the caller can fall back.
/// </summary>
internal sealed class GarageThumbnailServiceRequest : IAnswerOnComplete<Texture2D>, IServiceRequest<ThumbnailDescriptor>, GarageThumbnailRequest, IServiceRequest
{
    ThumbnailDescriptor _descriptor;

    IServiceAnswer<Texture2D> _answer;

    public void Inject(ThumbnailDescriptor descriptor)
    {
        _descriptor = descriptor;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<Texture2D> answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        Texture2D texture;
        if (!FileCache.workshopIconsCache.TryGetValue(_descriptor.Path, out texture))
        {
            string path = StoragePaths.GetFilePath(ResourceStrings.Lookup(-700098133) + _descriptor.Path);
            if (File.Exists(path))
            {
                texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(path));
                FileCache.workshopIconsCache.Add(_descriptor.Path, texture);
            }
        }
        if (texture != null)
        {
            if (_answer != null && _answer.succeed != null)
            {
                _answer.succeed(texture);
            }
        }
        else if (_answer != null && _answer.failed != null)
        {
            _answer.failed(new ServiceBehaviour(ResourceStrings.Lookup(-700098106), string.Empty));
        }
    }
}
