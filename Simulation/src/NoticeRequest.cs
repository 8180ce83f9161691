using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Puts a sanction or note on a player (chat operation 7): 8 the player, 10 the kind, 2 the text,
/// 11 whether it stays, 12 its duration when there is one.
/// </summary>
internal sealed class NoticeRequest : DialogRequestBase, NoticeServiceRequest
{
    ClientInfo info;

    public NoticeRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700098242), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 7;
    }

    public void Inject(ClientInfo dependency)
    {
        info = dependency;
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>
        {
            { 8, info.Name },
            { 10, info.Owner.Source },
            { 2, info.Owner.Text },
            { 11, info.IsActive }
        };
        if (info.Level > 0)
        {
            parameters[12] = info.Level;
        }
        return new OperationRequest { OperationCode = GetOperationCode(), Parameters = parameters };
    }
}
