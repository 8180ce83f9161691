/*
 * Handles the friend-invite-received social event. It reads the friend's name from event parameter
 * 1 and looks it up in the shared ChatSessionState.FriendsList. A new name is appended as a
 * pending entry, and an existing entry is set back to pending. It then dispatches a NamedItems
 * event with the name and a read-only view of that same list to the callbacks registered through
 * Listen.
 */
using System.Collections.Generic;
using SocialServiceLayer.Photon;

sealed class FriendInviteReceivedHandler : EventHandlerBase<NamedItems>, IEventHandler<NamedItems>, IEventHandler2, FriendsUpdatedEvent
{
    public override SocialEventCode GetEventCode() { return SocialEventCode.FriendInviteReceived; }

    protected override void HandleSocialEvent(ExitGames.Client.Photon.EventData eventData)
    {
        string friendName = (string)eventData.Parameters[(byte)1];

        List<PayloadEnvelope> outgoingInvites = ChatSessionState.FriendsList;

        if(outgoingInvites.Exists( friend => friend.GetText() == friendName) == false)
        {
            outgoingInvites.Add(new PayloadEnvelope(friendName, FriendInviteStatus.InvitePending));
        }
        else
        {
            Utility.Console.LogWarning(ResourceStrings.Lookup(-700166776));

            // First cannot fail here because Exists just matched the same predicate; if several
            // entries share the name, only the earliest is updated.
            PayloadEnvelope userToUpdate = System.Linq.Enumerable.First(outgoingInvites, fr => fr.GetText() == friendName);

            userToUpdate.SetSender(FriendInviteStatus.InvitePending);
        }

        NamedItems messageEvent = new NamedItems(friendName, outgoingInvites.AsReadOnly());

        Dispatch(messageEvent);
    }

    internal void Listen(System.Action<NamedItems> onMessageEvent)
    {
        AddListener(onMessageEvent);
    }
}
