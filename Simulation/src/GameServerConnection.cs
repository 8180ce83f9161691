using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

/// <summary>
/// Photon TCP connection settings for the game server; values are read through overrides.
/// </summary>
internal sealed class GameServerConnection : ConnectionProxy
{
	public GameServerConnection(string address) : base(address, ConnectionProtocol.Tcp)
	{
	}

	protected override string GetEndpoint()
	{
		return ResourceStrings.Lookup(-700100138);
	}

	protected override string GetLobbyEndpoint()
	{
		return ResourceStrings.Lookup(-700157591);
	}

	protected override string GetAuthEndpoint()
	{
		return ResourceStrings.Lookup(-700157623);
	}

	protected override string GetGameId()
	{
		return ResourceStrings.Lookup(-700097661);
	}

	protected override int GetRequestQueueLimit()
	{
		return 50;
	}

	protected override int GetSendQueueLimit()
	{
		return 200;
	}

	/// <summary>
	/// Timeouts and intervals are in milliseconds: 30 s timeout, 10 s connect, 500 ms ping.
	/// </summary>
	protected override int GetConnectTimeoutMs()
	{
		return 30000;
	}

	protected override int GetReceiveQueueLimit()
	{
		return 200;
	}

	protected override int ConnectionDisconnectReason()
	{
		return 1;
	}

	protected override int GetInitialRetryCount()
	{
		return 500;
	}

	protected override byte GetChannelCount()
	{
		return 0;
	}

	protected override byte GetPriorityLevel()
	{
		return 50;
	}

	protected override int GetTimeoutMs()
	{
		return 10000;
	}

	public override void OnOperationResponse(OperationResponse response)
	{
		// Return code 10 is raised as an exception instead of being passed to the base handler.
		if (response.ReturnCode == 10)
		{
			throw new System.Exception(ResourceStrings.Lookup(-700157266));
		}
		base.OnOperationResponse(response);
	}

	protected override void HandleReady()
	{
		Utility.Console.Log(ResourceStrings.Lookup(-700157381));
		RoomOptions options = new RoomOptions();
		// Room name is the prefix plus a fixed suffix, so clients using the same prefix share a
		// room.
		if (base.OpJoinOrCreateRoom(GetRoomNamePrefix() + ResourceStrings.Lookup(-700157341), 0, options))
		{
			Utility.Console.Log(ResourceStrings.Lookup(-700157359));
		}
	}
}
