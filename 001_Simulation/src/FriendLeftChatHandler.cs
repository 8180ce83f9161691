/// <summary>
/// Forwards the name of a friend who left chat to the registered callback.
/// </summary>
internal sealed class FriendLeftChatHandler : ChatEventHandlerBase<string>, IEventHandler<string>, IMessageHandler2, IEventHandler2
{
    private const byte UserParameterKey = 5;

    [System.Runtime.CompilerServices.SpecialName]
    public override ChatServiceLayer.Photon.ChatEventCode __nb207d6ecfce604554eeec20e()
    {
        return ChatServiceLayer.Photon.ChatEventCode.FriendLeftChat;
    }

    protected override void __n0b1b25ca3090aa04eacaf903(ExitGames.Client.Photon.EventData eventData)
    {
        // The cast throws if parameter 5 is missing from the event or is not a string.
        string user = (string)eventData.Parameters[UserParameterKey];
        this.ist(user);
    }

    internal void SetCallback(System.Action<string> callback)
    {
        this.iss(callback);
    }
}
