using System.Collections;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

/// <summary>
/// Downloads a robot shop thumbnail by its key and answers it as a texture; a download that fails
/// reaches the failed callback.
/// </summary>
internal sealed class ShopThumbnailLoadServiceRequest : IAnswerOnComplete<Texture2D>, IServiceRequest<string>, ShopThumbnailLoadRequest, IServiceRequest
{
    string _key;

    IServiceAnswer<Texture2D> _answer;

    public void Inject(string key)
    {
        _key = key;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<Texture2D> answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        TaskRunner.Instance.Run(Download());
    }

    IEnumerator Download()
    {
        WWW request = new WWW(_key);
        yield return request;
        if (string.IsNullOrEmpty(request.error))
        {
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(request.bytes);
            if (_answer != null && _answer.succeed != null)
            {
                _answer.succeed(texture);
            }
        }
        else if (_answer != null && _answer.failed != null)
        {
            _answer.failed(new ServiceBehaviour(ResourceStrings.Lookup(-700098106), request.error));
        }
    }
}
