/*
 * Service request that discards its injected float and, on Execute, reports true to the stored
 * answer, but only when an answer with a succeed callback is set.
 */
using Svelto.ServiceLayer;

internal sealed class ConfirmRequest : IAnswerOnComplete<bool>, IServiceRequest<float>, ExposureRequest, IServiceRequest
{
    public void Inject(float inject)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        if (_answer != null && _answer.succeed != null)
        {
            _answer.succeed(true);
        }
    }

    IServiceAnswer<bool> _answer;
}
