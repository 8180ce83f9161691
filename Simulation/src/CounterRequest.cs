using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Request with operation code 72 whose response carries one integer under parameter key 74.
/// </summary>
internal sealed class CounterRequest :
    ServiceRequestBase2<IntBox>,
    IAnswerOnComplete<IntBox>,
    DeathInfoRequest,
    IServiceRequest
{
    public CounterRequest()
        : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700086181), 0)
    {
    }

    void IServiceRequest.Execute()
    {
        base.Execute();
    }

    protected override byte GetOperationCode()
    {
        return 72;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<IntBox> value)
    {
        serviceAnswer = value;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest
        {
            OperationCode = GetOperationCode()
        };
    }

    protected override IntBox ParseResponse(OperationResponse a)
    {
        // The unboxing cast throws if the key is absent or the value is not an int.
        int value = (int)a.Parameters[74];
        return new IntBox(value);
    }
}
