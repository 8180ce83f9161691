/// <summary>
/// A chat channel that takes its type from the constructor.
/// </summary>
internal sealed class RoomSession : ChatChannelBase
{
    private ChatChannelBase.ChatChannelType channelType;

    public RoomSession(IServiceClient serviceClient, ChatPresenterBase presenter, ChatChannelBase.ChatChannelType channelType, string channelName, int roomIndex, bool skipJoin) : base(presenter)
    {
        this.channelType = channelType;
        channelId = channelName;
        chatService = serviceClient;
        roomCache = GetOrCreateRoom();
        Detach();
        // Single-player channels never join a room, and skipJoin lets a caller set up the channel
        // without joining.
        if (!skipJoin && channelType != ChatChannelBase.ChatChannelType.SinglePlayer)
        {
            this.Rejoin(roomIndex);
        }
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override ChatChannelBase.ChatChannelType GetChannelType()
    {
        return this.channelType;
    }
}
