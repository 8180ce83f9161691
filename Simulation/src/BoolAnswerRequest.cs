/*
 * Ignores the injected progress state and, when executed, reports success with the value true to
 * the stored answer, if it has a success callback.
 */
using Svelto.ServiceLayer;

sealed class BoolAnswerRequest : IAnswerOnComplete<bool>, IServiceRequest<ProgressState>, PingRelationSource
{
	IServiceAnswer<bool> answer;

	public void Inject(ProgressState data)
	{
	}

	public IServiceRequest SetAnswer(IServiceAnswer<bool> serviceAnswer)
	{
		answer = serviceAnswer;

		return this;
	}

	public void Execute()
	{
		if(answer != null && answer.succeed != null)
		{
			answer.succeed(true);
		}
	}
}
