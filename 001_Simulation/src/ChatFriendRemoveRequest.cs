using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Takes a player off the player's chat list (chat operation 12, 8 the player); answers whether it was done (17), the server's
/// message (2) and the list as it now is (18).
/// </summary>
internal sealed class ChatFriendRemoveRequest : DialogRequestBase, FriendRemoveRequest
{
    string userName;

    public ChatFriendRemoveRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700099432), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 12;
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
