/*
 * Sends the injected string as the only field of a named message and turns the reply into a
 * PurchaseAnswer. ProcessResponse only builds a success action. When that action runs, it reads
 * field 0 as the success flag and field 1 as the text, then passes the result to the answer stored
 * by SetAnswer.
 */
using Svelto.ServiceLayer;

sealed class PlayerIOMessageRequest : MessageServiceRequest, IServiceRequest<string>, IAnswerOnComplete<PurchaseAnswer>, PurchaseRequest
{
	string payload;
	public PlayerIOMessageRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700074403), 0)
	{
	}

	protected override PlayerEvriVex.Message BuildRequest()
	{
		PlayerEvriVex.Message message = PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700082021));
		message.Add((string)payload);

		return message;
	}

	protected override void ProcessResponse(PlayerEvriVex.Message message)
	{
		successAction = delegate
		{
			IServiceAnswer<PurchaseAnswer> answer = failureAnswer as IServiceAnswer<PurchaseAnswer>;
			// The reply is dropped when no answer of the PurchaseAnswer type or no success
			// callback has been set.
			if(answer != null && answer.succeed != null)
			{
				bool success = message.GetBoolean(0u);
				string text = message.GetString(1u);
				var purchase = new PurchaseAnswer();
				purchase.SetSuccess(success);
				purchase.SetMessage(text);
				answer.succeed(purchase);
			}
		};
	}

	public void Inject(string data)
	{
		payload = data;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<PurchaseAnswer> serviceAnswer)
	{
		failureAnswer = serviceAnswer;

		return this;
	}
}
