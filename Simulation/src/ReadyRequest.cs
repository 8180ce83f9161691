/*
 * A service request that sends one message carrying a request id and parses a reply of four
 * unsigned integers into a CounterSet. The caller sets the id through Inject, the answer through
 * SetAnswer and completion callbacks through OnComplete. ProcessResponse does not deliver the
 * result itself. It stores a successAction closure that marks the task done, sets progress to 1
 * and then calls the answer's succeed handler and the completion callbacks.
 */
using System;

using PlayerEvriVex;

internal sealed class ReadyRequest : MessageServiceRequest, Svelto.ServiceLayer.IServiceRequest<uint>, Svelto.ServiceLayer.IAnswerOnComplete<CounterSet>, IRequestBinding, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.IAbstractTask, Svelto.Tasks.ITask
{
    private event Action<bool> _onComplete;

    private bool _done;

    private float _progress;

    private uint _requestID;

    public ReadyRequest() : base(ResourceStrings.Lookup(-700104367), ResourceStrings.Lookup(-700075640))
    {
    }

    public bool isDone
    {
        get
        {
            return this._done;
        }
    }

    private void SetDone(bool value)
    {
        this._done = value;
    }

    public float progress
    {
        get
        {
            return this._progress;
        }
    }

    private void SetProgress(float value)
    {
        this._progress = value;
    }

    public uint GetRequestId()
    {
        return this._requestID;
    }

    private void SetRequestId(uint value)
    {
        this._requestID = value;
    }

    /// <summary>
    /// Callbacks accumulate in a multicast event, and each one receives true when the success
    /// action runs.
    /// </summary>
    public Svelto.Tasks.IAbstractTask OnComplete(Action<bool> callback)
    {
        this._onComplete += callback;
        return this;
    }

    public void Inject(uint requestID)
    {
        this.SetRequestId(requestID);
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<CounterSet> answer)
    {
        // The answer is stored in the inherited failureAnswer field, and the success closure reads
        // it back from there too.
        this.failureAnswer = answer;
        return this;
    }

    protected override PlayerEvriVex.Message BuildRequest()
    {
        Message message = PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700082856));
        // The request id is the only payload. If Inject never ran, the default of 0 is sent.
        message.Add(this.GetRequestId());
        return message;
    }

    protected override void ProcessResponse(Message message)
    {
        CounterSet answer = new CounterSet();
        // The values are read in order from index 0 to 3 into Primary, Secondary, Tertiary and
        // Quaternary.
        uint index = 0;
        answer.Primary = message.GetUInt(index++);
        answer.Secondary = message.GetUInt(index++);
        answer.Tertiary = message.GetUInt(index++);
        answer.Quaternary = message.GetUInt(index++);
        this.successAction = delegate
        {
            // A failed cast yields null, which skips only the succeed call. Done, progress and the
            // completion callbacks still run.
            Svelto.ServiceLayer.IServiceAnswer<CounterSet> serviceAnswer = this.failureAnswer as Svelto.ServiceLayer.IServiceAnswer<CounterSet>;
            this.SetDone(true);
            this.SetProgress(1f);
            if (serviceAnswer != null && serviceAnswer.succeed != null)
            {
                serviceAnswer.succeed(answer);
            }
            if (this._onComplete != null)
            {
                this._onComplete(true);
            }
        };
    }
}
