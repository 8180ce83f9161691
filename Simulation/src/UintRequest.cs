using PlayerEvriVex;
using Svelto.ServiceLayer;

/// <summary>
/// Sends one uint and reports the uint from the first field of the response. The answer is stored
/// in failureAnswer, but its succeed callback is what gets invoked.
/// </summary>
internal sealed class UintRequest : MessageServiceRequest, IServiceRequest<uint>, IAnswerOnComplete<uint>, IRequestMarker2, IServiceRequest
{
    public UintRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700074277))
    {
    }

    public void Inject(uint value)
    {
        this.requestValue = value;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<uint> answer)
    {
        this.failureAnswer = answer;
        return this;
    }

    protected override Message BuildRequest()
    {
        Message message = Message.Create(ResourceStrings.Lookup(-700074448), new object[0]);
        message.Add(this.requestValue);
        return message;
    }

    protected override void ProcessResponse(Message response)
    {
        uint thisMap = response.GetUInt(0u);
        this.successAction = delegate()
        {
            IServiceAnswer<uint> serviceAnswer = this.failureAnswer as IServiceAnswer<uint>;
            // A missing answer or a missing succeed callback turns the result into a no-op.
            if (serviceAnswer != null && serviceAnswer.succeed != null)
            {
                serviceAnswer.succeed(thisMap);
            }
        };
    }

    private uint requestValue;
}
