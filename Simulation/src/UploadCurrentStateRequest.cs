using PlayerEvriVex;
using Svelto.ServiceLayer;

/// <summary>
/// Tells the game services the client's state is to be kept; the reply holds whether it was, at
/// index 0.
/// </summary>
internal sealed class UploadCurrentStateRequest : MessageServiceRequest, IAnswerOnComplete<bool>, IUploadCurrentStateRequest, IServiceRequest
{
    public UploadCurrentStateRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
    {
        failureAnswer = answer;
        return this;
    }

    protected override Message BuildRequest()
    {
        return Message.Create(nameof(IUploadCurrentStateRequest));
    }

    protected override void ProcessResponse(Message message)
    {
        bool kept = message.GetBoolean(0);
        successAction = delegate
        {
            IServiceAnswer<bool> answer = failureAnswer as IServiceAnswer<bool>;
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(kept);
            }
        };
    }
}
