using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Tells the chat service to take the player's level anew (chat operation 13).
/// </summary>
internal sealed class QueryRequest : DialogRequestBase, IQueryRequest
{
    public QueryRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700099550), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 13;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode(), Parameters = new Dictionary<byte, object>() };
    }
}
