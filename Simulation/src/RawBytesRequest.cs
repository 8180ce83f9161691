using System;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Answers synchronously with a copy of ServiceCache.PendingBytes, so callers cannot change the
/// shared buffer.
/// </summary>
internal sealed class RawBytesRequest : IAnswerOnComplete<byte[]>, FetchTowersRequest, IServiceRequest
{
    private IServiceAnswer<byte[]> answer;

    public IServiceRequest SetAnswer(IServiceAnswer<byte[]> answer)
    {
        this.answer = answer;
        return this;
    }

    public void Execute()
    {
        // This throws if SetAnswer was not called first.
        if (this.answer.succeed != null)
        {
            byte[] array = new byte[ServiceCache.PendingBytes.Length];
            Array.Copy(ServiceCache.PendingBytes, array, ServiceCache.PendingBytes.Length);
            if (this.answer.succeed != null)
            {
                this.answer.succeed(array);
            }
        }
    }
}
