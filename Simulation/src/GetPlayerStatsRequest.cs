/*
 * Requests a set of four counters from the server and reports them through the stored answer and
 * through the OnComplete callbacks.
 */
using System;
using PlayerEvriVex;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class GetPlayerStatsRequest : MessageServiceRequest, IAnswerOnComplete<CounterSet>, IStatsListener, ITask
{
    public GetPlayerStatsRequest() : base(ResourceStrings.Lookup(-700082153), ResourceStrings.Lookup(-700082997))
    {
    }

    private event Action<bool> completed;

    private bool done;
    public bool isDone
    {
        get
        {
            return done;
        }
        private set
        {
            done = value;
        }
    }

    private float progressValue;
    public float progress
    {
        get
        {
            return progressValue;
        }
        private set
        {
            progressValue = value;
        }
    }

    public IAbstractTask OnComplete(Action<bool> act)
    {
        completed += act;
        return this;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<CounterSet> answer)
    {
        // The answer is kept in the failureAnswer field, and ProcessResponse's callback casts it
        // back to reach succeed.
        failureAnswer = answer;
        return this;
    }

    protected override Message BuildRequest()
    {
        Message message = PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700083182), new object[0]);
        return message;
    }

    protected override void ProcessResponse(Message message)
    {
        CounterSet stats;
        uint index;
        stats = new CounterSet();
        // The four unsigned values are read from positions 0, 1, 2 and 3 in order, because
        // post-increment advances index after each read.
        index = 0u;
        stats.Primary = message.GetUInt(index++);
        stats.Secondary = message.GetUInt(index++);
        stats.Tertiary = message.GetUInt(index++);
        stats.Quaternary = message.GetUInt(index++);
        // Nothing is reported here. The parsed stats are captured in successAction, which marks
        // the task done with progress 1, then calls succeed if it is set, and finally calls the
        // completed listeners with true.
        successAction = () =>
        {
            var answer = failureAnswer as IServiceAnswer<CounterSet>;
            isDone = true;
            progress = 1F;
            if(answer != null && answer.succeed != null)
            {
                answer.succeed(stats);
            }
            if(completed != null)
            {
                completed(true);
            }
        };
    }
}
