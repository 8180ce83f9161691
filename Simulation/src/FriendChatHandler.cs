/*
 * Turns a StartFriendChat social event into a string dispatched to every listener added through
 * SetChatCallback.
 */
using SocialServiceLayer;
internal sealed class FriendChatHandler : EventHandlerBase<string>, StartFriendChatEvent
{

    public FriendChatHandler()
    {
    }



    internal void SetChatCallback(System.Action<string> callback)
    {
        AddListener(callback);
    }

    public override SocialServiceLayer.Photon.SocialEventCode GetEventCode()
    {
        return SocialServiceLayer.Photon.SocialEventCode.StartFriendChat;
    }

    protected override void HandleSocialEvent(ExitGames.Client.Photon.EventData eventData)
    {
        // Reads parameter key 1 as a string; a missing key or another type throws.
        string text = (string)((System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[1];
        Dispatch(text);
    }
}
