using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Changes the player's chat list by one player (8); answers whether it was done (17), the
/// server's message (2) and the list as it now is (18).
/// </summary>
internal abstract class ChatListRequest : DialogRequestBase
{
    string userName;

    protected ChatListRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700099432), 0)
    {
    }

    public void Inject(string name)
    {
        userName = name;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<MessageOptions> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode(), Parameters = new Dictionary<byte, object> { { 8, userName } } };
    }

    protected override void HandleResponse(OperationResponse response)
    {
        IServiceAnswer<MessageOptions> answer = serviceAnswer as IServiceAnswer<MessageOptions>;
        if (answer != null && answer.succeed != null)
        {
            MessageOptions options = new MessageOptions();
            options.IsEnabled = (bool)response.Parameters[17];
            options.Title = (string)response.Parameters[2];
            options.Tags = new List<string>((string[])response.Parameters[18]);
            answer.succeed(options);
        }
    }
}
