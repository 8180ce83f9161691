using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Reads one float from the server reply and caches it in CachedGameData.eventData; later calls
/// answer from that cache.
/// </summary>
sealed class ProfileFetchRequest : ServerRequest, IAnswerOnComplete<FloatValue>, CubeCountStateRequest, IServiceRequest
{
    new const Byte CODE = 34;

    protected override Byte GetOperationCode()
    {
        return CODE;
    }

    Action<Boolean> onComplete;

    public ProfileFetchRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700084309), 3)
    {
    }

    public Boolean isDone { get; private set; }
    public Single progress { get; private set; }

    public IAbstractTask OnComplete(Action<Boolean> callback)
    {
        this.onComplete += callback;

        return this;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<FloatValue> answer)
    {
        this.serviceAnswer = answer;
        return this;
    }

    public override void Execute()
    {
        // With a cached value, succeed is called straight away and no request is sent.
        if (CachedGameData.eventData == null)
            base.Execute();
        else
        {
            var answer = serviceAnswer as IServiceAnswer<FloatValue>;
            if (answer != null)
                if (answer.succeed != null)
                    answer.succeed(new FloatValue(CachedGameData.eventData));

            Complete();
        }
    }

    protected override OperationRequest BuildOperationRequest()
    {
        OperationRequest request          = new OperationRequest();
        request.Parameters                = new System.Collections.Generic.Dictionary<Byte, Object>();
        request.OperationCode             = this.GetOperationCode();

        return request;
    }

    protected override void HandleResponse(OperationResponse message)
    {
        // Expects parameter 36 to be a dictionary of hashtables keyed by string; a missing key or
        // a wrong type throws here.
        var returnData = (Dictionary<String, Hashtable>)message.Parameters[36];
        var entry      = returnData[ResourceStrings.Lookup(-700084344)];
        var value      = Convert.ToSingle(entry[ResourceStrings.Lookup(-700084253)]);

        CachedGameData.eventData = new FloatValue(value);

        var answer = serviceAnswer as IServiceAnswer<FloatValue>;
        // Success is posted through onCompleted rather than called here, so the answer arrives
        // after this handler returns.
        onCompleted = delegate
        {
            if (answer != null && answer.succeed != null)
            {
                answer.succeed(new FloatValue(CachedGameData.eventData));
            }
        };

        Complete();
    }

    void Complete()
    {
        this.isDone   = true;
        this.progress = 1.0f;

        if (onComplete != null)
            onComplete(true);
    }
}
