using Svelto.ServiceLayer;
using Svelto.Tasks;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;

/// <summary>
/// Asks the server for a timed event window and reports it as a TimeWindow.
/// </summary>
sealed class ProfileSyncRequest : ServiceRequestBase2<TimeWindow>, IAnswerOnComplete<TimeWindow>, ILoadLevelUpRequest, IServiceRequest, IAbstractTask, ITask
{
    Action<bool> onComplete;

    bool done;

    float currentProgress;

    public ProfileSyncRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700086292), 0)
    {
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    void AddCompleteListener(Action<bool> value)
    {
        onComplete += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    void RemoveCompleteListener(Action<bool> value)
    {
        onComplete -= value;
    }

    protected override byte GetOperationCode()
    {
        return 70;
    }

    public IAbstractTask OnComplete(Action<bool> callback)
    {
        onComplete += callback;
        return this;
    }

    public bool isDone
    {
        get { return done; }
    }

    void SetDone(bool value)
    {
        done = value;
    }

    public float progress
    {
        get { return currentProgress; }
    }

    void SetProgress(float value)
    {
        currentProgress = value;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        OperationRequest request = new OperationRequest()
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };

        return request;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<TimeWindow> answer)
    {
        serviceAnswer = answer;

        return this;
    }

    protected override TimeWindow ParseResponse(OperationResponse response)
    {
        SetDone(true);
        SetProgress(1.0f);

        TimeWindow parser = new TimeWindow();

        // Key 80 holds the active flag; keys 81 to 83 are read only when it is set and stay
        // default otherwise.
        parser.IsValid = Convert.ToBoolean(response.Parameters[(byte)80]);

        if (parser.IsValid == true)
        {
            parser.Start = Convert.ToUInt32(response.Parameters[(byte)81]);
            parser.End = Convert.ToUInt32(response.Parameters[(byte)82]);
            parser.Duration = Convert.ToUInt32(response.Parameters[(byte)83]);
        }

        // Listeners are told true before the parsed value is returned.
        if (onComplete != null)
            onComplete(true);

        return parser;
    }

    public override void OnOperationError(System.Exception ex)
    {
        SetDone(true);
        SetProgress(1.0f);

        // Failures also report true to listeners, so the callback argument does not separate
        // success from failure.
        if (onComplete != null)
            onComplete(true);

        base.OnOperationError(ex);
    }
}
