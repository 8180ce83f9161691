/*
 * Handles a friend-removed social event: it takes the friend's name from event parameter 1,
 * removes the first friends-list entry whose text equals that name, and dispatches the name with a
 * read-only view of the updated list. The dispatch happens even when no entry matched.
 */
using System;
using SocialServiceLayer.Photon;

internal sealed class FriendRemovedEventHandler : EventHandlerBase<NamedItems>, IEventHandler<NamedItems>, IEventHandler2, FriendBlockedEvent
{
    public FriendRemovedEventHandler() : base()
    {
    }

    public override SocialEventCode GetEventCode() { return SocialEventCode.FriendRemoved; }

    protected override void HandleSocialEvent(ExitGames.Client.Photon.EventData eventData)
    {
        PayloadEnvelope removed;
        NamedItems items;
        string friendName = (string)eventData.Parameters[(byte)1];
        removed = ChatSessionState.FriendsList.Find(friend => { return friend.GetText() == friendName; });
        if(removed != null)
        {
            ChatSessionState.FriendsList.Remove(removed);
        }
        items = new NamedItems(friendName, ChatSessionState.FriendsList.AsReadOnly());
        Dispatch(items);
    }

    internal void AddFriendRemovedListener(Action<NamedItems> listener)
    {
        AddListener(listener);
    }
}
