using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Asks the web services for the premium time the player has left (operation 15); parameter 1 of
/// the answer holds it in seconds. Runs as a task of the loading batches.
/// </summary>
internal sealed class GetPremiumTimespanRequest : ServiceRequestBase2<TimeSpan>, IAnswerOnComplete<TimeSpan>, ITimeSpanRequest, IServiceRequest, IAbstractTask, ITask
{
    Action<bool> onComplete;

    bool destroyOnComplete;

    public GetPremiumTimespanRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty, 0)
    {
    }

    public bool isDone { get; private set; }

    public float progress { get; private set; }

    public IAbstractTask OnComplete(Action<bool> callback)
    {
        onComplete += callback;
        return this;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<TimeSpan> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    public void ForcesDestroyOnComplete()
    {
        destroyOnComplete = true;
    }

    protected override void HandleResponse(OperationResponse response)
    {
        base.HandleResponse(response);
        if (destroyOnComplete)
        {
            serviceAnswer = null;
            onComplete = null;
        }
    }

    protected override byte GetOperationCode()
    {
        return 15;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() };
    }

    protected override TimeSpan ParseResponse(OperationResponse response)
    {
        TimeSpan remaining = TimeSpan.FromSeconds(Convert.ToDouble(response.Parameters[1]));
        isDone = true;
        progress = 1f;
        if (onComplete != null)
        {
            onComplete(true);
        }
        return remaining;
    }
}
