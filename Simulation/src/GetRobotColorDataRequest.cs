using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the web services for the colour data of a player's robot (operation 33): the player's name
/// under parameter 38 and the garage slot under 31, as the colour operations send them; the answer
/// holds the data under 33.
/// </summary>
internal sealed class GetRobotColorDataRequest : ServiceRequestBase2<byte[]>, IAnswerOnComplete<byte[]>, IServiceRequest<AssetVersion>, CompressRobotRequest, IServiceRequest
{
    AssetVersion _asset;

    public GetRobotColorDataRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty, 0)
    {
    }

    public void Inject(AssetVersion asset)
    {
        _asset = asset;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<byte[]> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 33;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[38] = _asset.AssetName;
        parameters[31] = (int)_asset.Version;
        return new OperationRequest { Parameters = parameters, OperationCode = GetOperationCode() };
    }

    protected override byte[] ParseResponse(OperationResponse response)
    {
        return (byte[])response.Parameters[33];
    }
}
