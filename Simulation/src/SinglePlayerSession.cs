/*
 * Chat channel for single-player play. The constructor sets its channel id and service, gets or
 * creates its room cache and then detaches; sending does nothing.
 */
using System;

internal sealed class SinglePlayerSession : ChatChannelBase
{
  public SinglePlayerSession(IServiceClient serviceClient, ChatPresenterBase presenter) : base(presenter)
  {
    channelId = ResourceStrings.Lookup(-700088987);
    chatService = serviceClient;
    roomCache = GetOrCreateRoom();
    Detach();
  }

  public override ChatChannelType GetChannelType()
  {
    return ChatChannelType.SinglePlayer;
  }

  public override void SendMessage(TaggedRequest message, Action onSent)
  {
    //Noop.
  }

  public override void LeaveChannel()
  {
    // The friend removal is skipped when there is no chat service, but the room cache entry is
    // always removed.
    if (chatService != null)
      chatService.RemoveFriend(channelId);

    ChatRoomCache.Remove(channelId);
  }
}
