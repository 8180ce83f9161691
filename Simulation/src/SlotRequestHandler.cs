using ExitGames.Client.Photon;

/// <summary>
/// Fetches the game client settings (operation 34): the flags that tell the error popups what to
/// show and whether analytics is on. Keys 1 to 8 carry the flags in ConfigFlags' field order; a
/// key the server leaves out keeps its flag off.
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
        flags.IsEnabled = Flag(response, 1);
        flags.IsVisible = Flag(response, 2);
        flags.IsLocked = Flag(response, 3);
        flags.IsActive = Flag(response, 4);
        flags.IsReady = Flag(response, 5);
        flags.Label = Text(response, 6);
        flags.Description = Text(response, 7);
        flags.IsHidden = Flag(response, 8);
        return flags;
    }

    static bool Flag(OperationResponse response, byte key)
    {
        object value;
        return response.Parameters.TryGetValue(key, out value) && (bool)value;
    }

    static string Text(OperationResponse response, byte key)
    {
        object value;
        return response.Parameters.TryGetValue(key, out value) ? (string)value : null;
    }
}
