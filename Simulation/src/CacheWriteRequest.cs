/*
 * Writes the injected bytes into ServiceCache.CachedBytes when executed, then calls the answer's
 * success callback if it has one. SetAnswer must be called before Execute, because Execute reads
 * _answer without a null check.
 */
using Svelto.ServiceLayer;
#pragma warning disable 0649
internal sealed class CacheWriteRequest : IServiceRequest<byte[]>, PagePayloadRequest, IAnswerOnComplete
{
    byte[] _bytes;
    IServiceAnswer _answer;

    public void Inject(byte[] bytes)
    {
        _bytes = bytes;
    }
    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        _answer = answer;
        return this;
    }
    public void Execute()
    {
        ServiceCache.CachedBytes = _bytes;

        if (_answer.succeed != null)
            _answer.succeed();
    }
}
#pragma warning restore 0649
