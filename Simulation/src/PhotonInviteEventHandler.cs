/*
 * Handles two social events from the Photon chat layer and passes the results to listeners. When
 * the platoon leader changes, the shared current party is updated and a clone of it is queued for
 * subscribers. When a platoon invite arrives, the sender is added to the shared pending-invite
 * list. The callback then gets that sender and the whole list.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

#region Client network commands    
#region No Parameter Events
internal sealed class PhotonCloneEventHandler : EventHandlerBase<Party>, IEventHandler<Party>, IEventHandler2, IEventReceiver2
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonLeaderChanged;
    }

    protected override void HandleSocialEvent(EventData eventData)
    {
        // This is the name of the new platoon leader.
        string leader = (string)eventData.Parameters[17];

        // The title is set before cloning, so the queued object already carries the new leader.
        ChatSessionState.CurrentParty.SetTitle(leader);

        Dispatch((Party)ChatSessionState.CurrentParty.Clone());
    }

    internal void SubscribeClone(Action<Party> callback)
    {
        AddListener(callback);
    }
}

internal sealed class PhotonInviteEventHandler : BinaryEventBase<string, string[]>, DualDataListener<string, string[]>, IInviteEvents, IEventHandler2
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonInviteReceived;
    }

    protected override void HandleSocialEvent(EventData eventData)
    {
        string sender = (string)eventData.Parameters[17];

        // The list is created the first time an invite arrives. The same sender is added again on
        // every invite from them.
        if (ChatSessionState.pendingInvites == null)
            ChatSessionState.pendingInvites = new List<string>();

        ChatSessionState.pendingInvites.Add(sender);

        // The sender is also the last element of the array, because it was just appended.
        Dispatch(sender, ChatSessionState.pendingInvites.ToArray());
    }

    void DualDataListener<string, string[]>.SetCallBack(Action<string, string[]> callback)
    {
        SetHandler(callback);
    }
}
#endregion
#endregion
