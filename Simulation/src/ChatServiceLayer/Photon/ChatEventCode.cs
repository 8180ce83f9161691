/*
 * Photon chat event codes as bytes, numbered zero to six by position.
 */
namespace ChatServiceLayer.Photon
{
	public enum ChatEventCode : byte
	{
		DuplicateLogin,
		ChatMessage,
		PrivateChatMessage,
		Sanction,
		FriendChatStarted,
		FriendChatResponse,
		FriendLeftChat
	}
}
