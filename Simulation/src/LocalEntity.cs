/// <summary>
/// The server's own chat channel: joined by logging in to the chat server under the server's name;
/// its messages come in under the channel type's name.
/// </summary>
internal sealed class LocalEntity : ChatChannelBase
{
    public LocalEntity(IServiceClient serviceClient, ChatPresenterBase presenter, string serverName) : base(presenter)
    {
        channelId = ChatChannelType.Mothership.ToString();
        chatService = serviceClient;
        roomCache = GetOrCreateRoom();
        Detach();
        chatService.LoginWithName(serverName, HandleError);
    }

    public override ChatChannelType GetChannelType()
    {
        return ChatChannelType.Mothership;
    }
}
