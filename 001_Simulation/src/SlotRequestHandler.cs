using ExitGames.Client.Photon;

/// <summary>
/// Fetches the game client settings (operation 34): the flags that tell the error popups what to
/// show and whether analytics is on. Keys 1 to 8 carry the flags in ConfigFlags' field order.
/// </summary>
internal sealed class SlotRequestHandler : ServiceRequestBase2<ConfigFlags>, Svelto.ServiceLayer.IAnswerOnComplete<ConfigFlags>, SlotRequest, Svelto.ServiceLayer.IServiceRequest
{
    public SlotRequestHandler() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700068491), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return 34;
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<ConfigFlags> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new System.Collections.Generic.Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    protected override ConfigFlags ParseResponse(OperationResponse response)
    {
        ConfigFlags flags = new ConfigFlags();
        flags.IsEnabled = (bool)response.Parameters[1];
        flags.IsVisible = (bool)response.Parameters[2];
        flags.IsLocked = (bool)response.Parameters[3];
        flags.IsActive = (bool)response.Parameters[4];
        flags.IsReady = (bool)response.Parameters[5];
        flags.Label = (string)response.Parameters[6];
        flags.Description = (string)response.Parameters[7];
        flags.IsHidden = (bool)response.Parameters[8];
        return flags;
    }
}
