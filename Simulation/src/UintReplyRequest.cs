/*
 * Request that, on Execute, passes ServiceCache.Revision to the stored answer's succeed callback.
 * SetAnswer must run first, because Execute reads answer without a null check.
 */
using Svelto.ServiceLayer;

internal sealed class UintReplyRequest : IAnswerOnComplete<uint>, ExecutableRequest, IServiceRequest
{
	IServiceAnswer<uint> answer;

	public IServiceRequest SetAnswer(IServiceAnswer<uint> answer)
	{
		this.answer = answer;
		return this;
	}

	public void Execute()
	{
		if (answer.succeed != null)
        {
            if (answer.succeed != null)
            {
                answer.succeed(ServiceCache.Revision);
            }
        }
	}
}
