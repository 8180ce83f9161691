using PlayerEvriVex;
using Svelto.ServiceLayer;

/// <summary>
/// Pings the game services for the server's frame count. The reply holds the current frame at index
/// 0 and the frames since the client's last ping at index 1; the answer is kept for the session,
/// and a later request answers from it until ClearCache drops it.
/// </summary>
internal sealed class RoomRequest : MessageServiceRequest, IAnswerOnComplete<InventoryData>, IRoomRequest, IServiceRequest
{
    static InventoryData _lastAnswer;

    public RoomRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<InventoryData> answer)
    {
        failureAnswer = answer;
        return this;
    }

    public void ClearCache()
    {
        _lastAnswer = null;
    }

    public override void Execute()
    {
        if (_lastAnswer == null)
        {
            base.Execute();
            return;
        }
        Answer(_lastAnswer);
    }

    protected override Message BuildRequest()
    {
        return Message.Create(nameof(IRoomRequest));
    }

    protected override void ProcessResponse(Message message)
    {
        InventoryData data = new InventoryData();
        data.CurrentClientFrame = message.GetInt(0);
        data.NumberOfFramesSinceLastClientPing = message.GetInt(1);
        successAction = delegate
        {
            _lastAnswer = data;
            Answer(data);
        };
    }

    void Answer(InventoryData data)
    {
        IServiceAnswer<InventoryData> answer = failureAnswer as IServiceAnswer<InventoryData>;
        if (answer != null && answer.succeed != null)
        {
            answer.succeed(data);
        }
    }
}
