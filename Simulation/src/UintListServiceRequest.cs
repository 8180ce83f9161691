using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Requests a list of uint ids and caches them in CachedGameData.ownedIds. Later runs answer from
/// the cache until ClearCache is called.
/// </summary>
internal sealed class UintListServiceRequest : MessageServiceRequest, IAnswerOnComplete<List<uint>>, IListRequest, IServiceRequest, IAbstractTask, ITask
{
    private event Action<bool> onComplete;
    private bool done;
    private float progressValue;

    public UintListServiceRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700082803))
    {
        this.serviceBehaviour = new ServiceBehaviour(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700082803));
    }

    public IServiceRequest SetAnswer(IServiceAnswer<List<uint>> answer)
    {
        this.failureAnswer = answer;
        return this;
    }

    public IAbstractTask OnComplete(Action<bool> callback)
    {
        this.onComplete += callback;
        return this;
    }

    public bool isDone
    {
        get
        {
            return this.done;
        }
    }

    private void SetDone(bool value)
    {
        this.done = value;
    }

    public float progress
    {
        get
        {
            return this.progressValue;
        }
    }

    private void SetProgress(float value)
    {
        this.progressValue = value;
    }

    public void ClearCache()
    {
        CachedGameData.ownedIds = null;
    }

    public override void Execute()
    {
        if (CachedGameData.ownedIds == null)
        {
            base.Execute();
            return;
        }
        // The cache hit answers through the same path as a fresh reply and passes a copy of the
        // list, so callers cannot change the cache.
        this.Complete(this.failureAnswer as IServiceAnswer<List<uint>>);
    }

    protected override PlayerEvriVex.Message BuildRequest()
    {
        PlayerEvriVex.Message result = PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700082708), new object[0]);
        return result;
    }

    private void Complete(IServiceAnswer<List<uint>> answer)
    {
        this.SetDone(true);
        this.SetProgress(1f);
        if (answer != null && answer.succeed != null)
        {
            answer.succeed(new List<uint>(CachedGameData.ownedIds));
        }
        if (this.onComplete != null)
        {
            this.onComplete(true);
        }
    }

    /// <summary>
    /// Layout of the reply: the count is at index 0, followed by count uints from index 1.
    /// </summary>
    protected override void ProcessResponse(PlayerEvriVex.Message message)
    {
        int count = message.GetInt(0u);
        uint offset = 1u;
        CachedGameData.ownedIds = new List<uint>(count);
        for (int i = 0; i < count; i++)
        {
            CachedGameData.ownedIds.Add(message.GetUInt((uint)i + offset));
        }
        // The answer is sent when the base class invokes successAction, not directly inside
        // HandleMessage.
        this.successAction = delegate()
        {
            IServiceAnswer<List<uint>> answer = this.failureAnswer as IServiceAnswer<List<uint>>;
            this.Complete(answer);
        };
    }
}
