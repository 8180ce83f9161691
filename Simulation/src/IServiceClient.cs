/// <summary>
/// A chat service client with add and remove pairs for connect and disconnect listeners. It
/// connects, logs in by name, joins rooms and chat channels, creates rooms, requests channel info,
/// sends messages and notices, and removes friends. Most of these report failures through an
/// Exception callback, channel joins also through a ChatReasonCode, and Disconnect takes a
/// completion callback.
/// </summary>
internal interface IServiceClient
{
	void AddDisconnectListener(System.Action listener);
	void RemoveDisconnectListener(System.Action listener);
	void AddConnectListener(System.Action listener);
	void RemoveConnectListener(System.Action listener);
	void LoginWithName(string name, System.Action<System.Exception> onError);
	void JoinRoom(ChatChannelBase.ChatChannelType channelType, string roomName, System.Action<System.Exception> onError, int attempts);
	void JoinChatChannel(ChatChannelBase.ChatChannelType channelType, string channelName, string password, System.Action onSuccess, System.Action<ChatReasonCode> onFailed, System.Action<System.Exception> onError, bool autoJoin);
	void CreateRoom(string roomName, string password, string topic, System.Action onSuccess, System.Action<System.Exception> onError);
	void Connect(System.Action<System.Exception> onError);
	void RequestChannelInfo(string channelName, System.Action<System.Exception> onError);
	void SendMessageTo(string target, IMessageHandler handler);
	void RemoveFriend(string friendName);
	void SendNotice(MessageKind kind, string target, System.Action<System.Exception> onError, string text, bool persistent, int duration);
	bool IsConnectedToChat();
	bool IsLoggedIn();
	void Disconnect(System.Action onDisconnected);
}
