using PlayerEvriVex;
using Svelto.ServiceLayer;

/// <summary>
/// Sells the robot in a garage slot to the game services; the reply holds what the sale paid, at
/// index 0.
/// </summary>
internal sealed class SellRobotServiceRequest : MessageServiceRequest, IAnswerOnComplete<uint>, IServiceRequest<uint>, SellRobotRequest, IServiceRequest
{
    uint _slot;

    public SellRobotServiceRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty)
    {
    }

    public void Inject(uint slot)
    {
        _slot = slot;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<uint> answer)
    {
        failureAnswer = answer;
        return this;
    }

    protected override Message BuildRequest()
    {
        Message message = Message.Create(nameof(SellRobotRequest));
        message.Add(_slot);
        return message;
    }

    protected override void ProcessResponse(Message message)
    {
        uint paid = message.GetUInt(0);
        successAction = delegate
        {
            IServiceAnswer<uint> answer = failureAnswer as IServiceAnswer<uint>;
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(paid);
            }
        };
    }
}
