/*
 * Service request with no remote call: Execute creates a new FiringStub and passes it to the
 * answer's succeed callback, and does nothing if no answer or no callback is set.
 */
using UnityEngine;
using SocialServiceLayer;
using Svelto.ServiceLayer;

internal sealed class EmptyAnswerRequest : IAnswerOnComplete<FiringStub>, ConfigRequest, IServiceRequest
{
    IServiceAnswer<FiringStub> answer;

    public EmptyAnswerRequest()
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<FiringStub> value)
    {
        answer = value;
        return this;
    }

    public void Execute()
    {
        FiringStub result;
        result = new FiringStub();
        if (answer != null && answer.succeed != null)
        {
            answer.succeed(result);
        }
    }
}
