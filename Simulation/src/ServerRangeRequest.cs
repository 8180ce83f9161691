using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Fetches two counts from the server and caches them in CachedGameData.idList, so later runs can
/// finish without a round trip.
/// </summary>
sealed class ServerRangeRequest : ServiceRequestBase2<uint[]>, IAnswerOnComplete<uint[]>, IServiceRequest<Boolean>, IProgressObservable
{
    new const Byte CODE = 66;

    protected override Byte GetOperationCode()
    {
        return CODE;
    }

    Action<Boolean> onComplete;
    Boolean repeated;

    public ServerRangeRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700086490), 0)
    {
    }

    public void Inject(Boolean isRepeated)
    {
        repeated = isRepeated;
    }

    public IAbstractTask OnComplete(Action<Boolean> callback)
    {
        this.onComplete += callback;

        return this;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<uint[]> answer)
    {
        this.serviceAnswer = answer;
        return this;
    }

    /// <summary>
    /// Goes to the server only when nothing is cached yet or the caller asked for a repeat;
    /// otherwise it completes at once from the cache.
    /// </summary>
    public override void Execute()
    {
        if (CachedGameData.idList == null || repeated == true)
            base.Execute();
        else
            Complete();
    }

    protected override OperationRequest BuildOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.Parameters = new System.Collections.Generic.Dictionary<Byte, Object>();
        request.OperationCode = this.GetOperationCode();
        return request;
    }

    protected override uint[] ParseResponse(OperationResponse message)
    {
        // Parameter 74 fills slot 0 of the result and parameter 75 fills slot 1.
        uint blocks = Convert.ToUInt32(message.Parameters[(byte)74]);
        uint cubes = Convert.ToUInt32(message.Parameters[(byte)75]);

        var response = new uint[2];
        response[0] = blocks;
        // The second count is capped at Int32.MaxValue so it still fits a signed int; for example
        // 3000000000 becomes 2147483647.
        cubes = Math.Min(cubes, (uint)Int32.MaxValue);
        cubes = Math.Max(cubes, 0u);
        response[1] = cubes;

        // The cache is written before Complete so that callbacks already see the new values.
        CachedGameData.idList = response;
        Complete();

        return response;
    }

    public override void OnOperationError(Exception exception)
    {
        // Listeners are told it is done even on failure, and they always receive true.
        Complete();
        base.OnOperationError(exception);
    }

    void Complete()
    {
        this.isDone = true;
        this.progress = 1.0f;

        if (onComplete != null)
            onComplete.Invoke(true);
    }

    public Boolean isDone { get; private set; }
    public Single progress { get; private set; }
}
