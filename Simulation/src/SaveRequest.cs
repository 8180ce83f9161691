/*
 * Stores the injected buffer in ServiceCache.PendingBytes and then calls the answer's success
 * callback, if set, with no network exchange; SetAnswer must come before Execute.
 */
using Svelto.ServiceLayer;
using Svelto.Tasks;

sealed class SaveRequest : IServiceRequest<byte[]>, BlobPayloadRequest, IAnswerOnComplete
{
    public void Inject(byte[] buffer)
    {
        _msg = buffer;
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        ServiceCache.PendingBytes = _msg;

        if (_answer.succeed != null)
        {
            _answer.succeed();
        }
    }

    byte[] _msg;
    IServiceAnswer _answer;
}
