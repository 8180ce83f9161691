using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Fetches the names on the player's chat list (chat operation 10, answered under 18).
/// </summary>
internal sealed class LoadCubeListRequest : DialogRequestBase, CubeListRequest
{
    public LoadCubeListRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700099432), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 10;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<IList<string>> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode(), Parameters = new Dictionary<byte, object>() };
    }

    protected override void HandleResponse(OperationResponse response)
    {
        IServiceAnswer<IList<string>> answer = serviceAnswer as IServiceAnswer<IList<string>>;
        if (answer != null && answer.succeed != null)
        {
            answer.succeed(new List<string>((string[])response.Parameters[18]));
        }
    }
}
