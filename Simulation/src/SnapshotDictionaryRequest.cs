using System.Collections.Generic;
using PlayerEvriVex;
using Svelto.ServiceLayer;

/// <summary>
/// Sends the quick-match player conditions to the game services: the number of pairs, then each
/// player id and its count. The reply holds whether they were taken, at index 0.
/// </summary>
internal sealed class SnapshotDictionaryRequest : MessageServiceRequest, IAnswerOnComplete<bool>, IServiceRequest<ProgressState>, PingRelationSource, IServiceRequest
{
    Dictionary<uint, uint> _counts;

    public SnapshotDictionaryRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty)
    {
    }

    public void Inject(ProgressState state)
    {
        _counts = new Dictionary<uint, uint>(state.ItemCounts);
    }

    public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
    {
        failureAnswer = answer;
        return this;
    }

    protected override Message BuildRequest()
    {
        Message message = Message.Create(nameof(PingRelationSource));
        message.Add(_counts.Count);
        foreach (KeyValuePair<uint, uint> count in _counts)
        {
            message.Add(count.Key, count.Value);
        }
        return message;
    }

    protected override void ProcessResponse(Message message)
    {
        bool taken = message.GetBoolean(0);
        successAction = delegate
        {
            IServiceAnswer<bool> answer = failureAnswer as IServiceAnswer<bool>;
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(taken);
            }
        };
    }
}
