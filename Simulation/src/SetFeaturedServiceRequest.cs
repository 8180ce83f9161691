using PlayerEvriVex;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the game services to feature a robot of the shop; the reply holds whether it was, at index 0.
/// </summary>
internal sealed class SetFeaturedServiceRequest : MessageServiceRequest, IAnswerOnComplete<bool>, IServiceRequest<uint>, SetFeaturedRequest, IServiceRequest
{
    uint _robotId;

    public SetFeaturedServiceRequest() : base(ResourceStrings.Lookup(-700104367), ResourceStrings.Lookup(-700075640))
    {
    }

    public void Inject(uint robotId)
    {
        _robotId = robotId;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
    {
        failureAnswer = answer;
        return this;
    }

    protected override Message BuildRequest()
    {
        Message message = Message.Create(nameof(SetFeaturedRequest));
        message.Add(_robotId);
        return message;
    }

    protected override void ProcessResponse(Message message)
    {
        bool featured = message.GetBoolean(0);
        successAction = delegate
        {
            IServiceAnswer<bool> answer = failureAnswer as IServiceAnswer<bool>;
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(featured);
            }
        };
    }
}
