/*
 * Fetches one unsigned value from the server, hands it back as a one-element array through the
 * stored answer, and then notifies the OnComplete listeners.
 */
using System;
using PlayerEvriVex;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class GetUintArrayRequest : MessageServiceRequest, IAnswerOnComplete<uint[]>, PlayerLevelRequest, ITask
{
    private Action<bool> final;
    private bool doned;
    private float progressionRange;
    /// <summary>
    /// The same array is reused: every response overwrites element 0 and passes this same instance
    /// to succeed, so a caller that keeps it sees later values.
    /// </summary>
    private uint[] stock = new uint[1];

    public GetUintArrayRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700081282))
    {
    }

    public bool isDone { get { return doned; } private set { doned = value; } }
    public float progress { get { return progressionRange; } private set { progressionRange = value; } }

    protected override Message BuildRequest()
    {
        return PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700081327));
    }

    protected override void ProcessResponse(Message message)
    {
        stock[0] = message.GetUInt(0u);
        end();
    }

    public IAbstractTask OnComplete(Action<bool> act)
    {
        final += act;
        return this;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<uint[]> answer)
    {
        failureAnswer = answer;
        return this;
    }

    private void end()
    {
        // The response only schedules fire as successAction. fire then sets done and progress 1,
        // answers, and notifies the listeners.
        successAction = () => fire();
    }

    private void fire()
    {
        doned = true;
        progressionRange = 1f;
        if(failureAnswer as IServiceAnswer<uint[]> != null && (failureAnswer as IServiceAnswer<uint[]>).succeed != null)
        {
            (failureAnswer as IServiceAnswer<uint[]>).succeed(stock);
        }
        if(final != null)
        {
            final(true);
        }
    }
}
