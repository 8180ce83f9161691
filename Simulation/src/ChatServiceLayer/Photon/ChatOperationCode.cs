/*
 * Photon chat operation byte codes, numbered from one.
 */
namespace ChatServiceLayer.Photon
{
	public enum ChatOperationCode : byte
	{
		JoinChatChannel = 1,
		ChatMessage,
		PrivateChatMessage,
		/// <summary>
		/// Value 5 skips 4, so the codes from AcknowledgeSanction onward run from 6.
		/// </summary>
		LeaveChannel = 5,
		AcknowledgeSanction,
		AddOrUpdateSanction,
		StartFriendChat,
		FriendChatResponse,
		GetChatIgnores,
		IgnoreUser,
		UnignoreUser,
		UpdatePlayerLevel,
		LeagueChanged
	}
}
