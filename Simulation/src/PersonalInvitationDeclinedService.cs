/*
 * Reacts to a declined friend invitation: takes the name from the event, removes that name from
 * the shared friends list, and dispatches the name with the list to registered listeners.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using System;
using System.Collections.Generic;

internal sealed class PersonalInvitationDeclinedService : EventHandlerBase<NamedItems>, IEventHandler<NamedItems>, IEventHandler2, FriendAddedEvent
{
  public override SocialEventCode GetEventCode()
  {
    return SocialEventCode.FriendInviteDeclined;
  }

  /// <summary>
  /// Parameter 1 holds the name; any matching friend entry is removed before listeners receive the
  /// updated list.
  /// </summary>
  protected override void HandleSocialEvent(EventData a)
  {
    string who = (string) ((Dictionary<byte, object>) a.Parameters)[(byte) 1];
    // Find returns only the first entry whose text matches, so if the name appears more than once,
    // one copy is removed per event.
    PayloadEnvelope listItem = ChatSessionState.FriendsList.Find((Predicate<PayloadEnvelope>) (item => item.GetText() == who));
    if (listItem != null)
      ChatSessionState.FriendsList.Remove(listItem);
    // AsReadOnly wraps the live list rather than copying it.
    NamedItems notificationEvent = new NamedItems(who, ChatSessionState.FriendsList.AsReadOnly());
    Dispatch(notificationEvent);
  }

  internal void RegisterOnPersonalInvitationDeclined(Action<NamedItems> a)
  {
    AddListener(a);
  }
}
