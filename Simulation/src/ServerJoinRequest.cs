/*
 * Service request that sends a frame-counter snapshot to the server and completes once the server
 * replies. Inject copies the counters, and BuildRequest packs the timestamp, score, lives, kills,
 * deaths and assists in that order. ProcessResponse reads a success flag, logs an error when it is
 * false, and in both cases sets successAction to AnswerOnComplete. AnswerOnComplete marks the task
 * done and reports true to the stored answer and to every OnComplete subscriber.
 */
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class ServerJoinRequest : MessageServiceRequest, IAnswerOnComplete<bool>, IServiceRequest<FrameCounters>, PlacementSlot, Svelto.Tasks.IAbstractTask
{
    public ServerJoinRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700082582))
    {
        
    }
    
    public void Inject(FrameCounters shipStateData)
    {
        // Inject must run before BuildRequest, which reads shipState.
        shipState = new FrameCounters(shipStateData);
    }

    public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
    {
        // The answer is kept in failureAnswer and cast back in AnswerOnComplete.
        this.failureAnswer = answer;
        return this;
    }

    #region Value Send
    protected override PlayerEvriVex.Message BuildRequest()
    {
        PlayerEvriVex.Message message = PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700082249));
        message.Add(shipState.GetTimestamp());
        message.Add(shipState.Score);
        message.Add(shipState.Lives);
        message.Add(shipState.Kills);
        message.Add(shipState.Deaths);
        message.Add(shipState.Assists);
        return message;
    }
    #endregion

    #region Value Handlers
    protected override void ProcessResponse(PlayerEvriVex.Message message)
    {
        uint index = 0;
        bool success = message.GetBoolean(index++);

        if(success == false)
        {
            RemoteLogger.LogError(ResourceStrings.Lookup(-700082262), ResourceStrings.Lookup(-700082381) + shipState.GetTimestamp(), null, null);
        }
        
        // Completion is set up on failure too, so callers are told true either way.
        successAction = this.AnswerOnComplete;
    }

    void AnswerOnComplete()
    {
        IServiceAnswer<bool> answer = this.failureAnswer as IServiceAnswer<bool>;
        this.isDone = true;
        this.progress = 1f;

        if (answer != null && answer.succeed != null)
        {
            answer.succeed(true);
        }

        if(onComplete != null)
        {
            onComplete(true);
        }
    }
    #endregion
    FrameCounters shipState;
    event System.Action<bool> onComplete;
    public bool isDone { get; private set; }
    public float progress { get; private set; }


    #region IAnswerOnComplete INTERFACE
    public IAbstractTask OnComplete(System.Action<bool> result)
    {
       // Repeated calls add more subscribers, and all of them are invoked on completion.
       onComplete += result;
        return this;
    }
    #endregion
}
