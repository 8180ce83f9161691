/// <summary>
/// Forwards the name of a friend who left chat to the registered callback.
/// </summary>
internal sealed class FriendLeftChatHandler : ChatEventHandlerBase<string>, IEventHandler<string>, IMessageHandler2, IEventHandler2
{
    private const byte UserParameterKey = 5;

    [System.Runtime.CompilerServices.SpecialName]
    public override ChatServiceLayer.Photon.ChatEventCode GetChatChatEventCode()
    {
        return ChatServiceLayer.Photon.ChatEventCode.FriendLeftChat;
    }

    protected override void Execute(ExitGames.Client.Photon.EventData eventData)
    {
        // The cast throws if parameter 5 is missing from the event or is not a string.
        string user = (string)eventData.Parameters[UserParameterKey];
        this.Dispatch(user);
    }

    internal void SetCallback(System.Action<string> callback)
    {
        this.AddListener(callback);
    }
}
