/*
 * Request that sends three fields of an OptionsData and ignores the content of the response. Once
 * the response is processed, the answer's succeed callback gets true.
 */
using PlayerEvriVex;
using Svelto.ServiceLayer;

internal sealed class UpgradeRequest : MessageServiceRequest, IUpgradeMarker, IAnswerOnComplete<bool>, IServiceRequest<OptionsData>, IServiceRequest
{
    OptionsData options;

    public UpgradeRequest(OptionsData value) : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700082935))
    {
        options = value;
    }

    /// <summary>
    /// After this constructor, Inject must be called before BuildRequest, which reads options.
    /// </summary>
    public UpgradeRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700082935))
    {
    }

    public void Inject(OptionsData value)
    {
        options = value;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
    {
        failureAnswer = answer;
        return this;
    }

    protected override Message BuildRequest()
    {
        Message message = Message.Create(ResourceStrings.Lookup(-700082840));
        // The message carries wasUpdated, successfully and isLocal in this order, so reordering
        // these calls changes the message layout.
        message.Add(options.wasUpdated);
        message.Add(options.successfully);
        message.Add(options.isLocal);
        return message;
    }

    protected override void ProcessResponse(Message message)
    {
        // The response is not read, so the answer is told true whenever the success action runs.
        successAction = delegate ()
        {
            var cast = (failureAnswer as IServiceAnswer<bool>);
            if (cast != null && cast.succeed != null)
                cast.succeed(true);
        };
    }
}
