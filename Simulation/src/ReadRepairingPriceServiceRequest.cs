using PlayerEvriVex;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the game services for the price of repairing the burnt serial pieces; the request is done
/// when the reply comes.
/// </summary>
internal sealed class ReadRepairingPriceServiceRequest : MessageServiceRequest, IAnswerOnComplete, ReadRepairingPriceAnswerRequest, IServiceRequest
{
    public ReadRepairingPriceServiceRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        failureAnswer = answer;
        return this;
    }

    protected override Message BuildRequest()
    {
        return Message.Create(nameof(ReadRepairingPriceAnswerRequest));
    }

    protected override void ProcessResponse(Message message)
    {
        successAction = delegate
        {
            IServiceAnswer answer = failureAnswer as IServiceAnswer;
            if (answer != null && answer.succeed != null)
            {
                answer.succeed();
            }
        };
    }
}
