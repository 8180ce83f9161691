/*
 * Configures a TCP connection proxy with fixed endpoints, queue limits and timeouts. When the
 * proxy is ready, it registers the payload type with Photon before starting the connection.
 */
using System;
using ExitGames.Client.Photon;

internal class GameServerConnection2 : ConnectionProxy
{
	public GameServerConnection2(string name) : base(name, ConnectionProtocol.Tcp)
	{
	}

	protected override string GetEndpoint()
	{
		return ResourceStrings.Lookup(-700100596);
	}

	protected override string GetLobbyEndpoint()
	{
		return ResourceStrings.Lookup(-700166296);
	}

	protected override string GetAuthEndpoint()
	{
		return ResourceStrings.Lookup(-700166322);
	}

	protected override string GetGameId()
	{
		return ResourceStrings.Lookup(-700097661);
	}

	protected override int GetRequestQueueLimit()
	{
		return 100;
	}

	protected override int GetSendQueueLimit()
	{
		return 200;
	}

	/// <summary>
	/// 30000 ms gives a 30 second limit for connecting, against 10 seconds from GetTimeoutMs.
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
		return 0;
	}

	protected override byte GetChannelCount()
	{
		return 8;
	}

	protected override byte GetPriorityLevel()
	{
		return 50;
	}

	protected override int GetTimeoutMs()
	{
		return 10000;
	}

	protected override void HandleReady()
	{
		Utility.Console.Log(ResourceStrings.Lookup(-700168003));
		// PayloadEnvelope is registered as custom type code 0 before tryConnect, so its values can
		// be serialized and deserialized on the connection that call opens.
		PhotonPeer.RegisterType(typeof(PayloadEnvelope), 0, new SerializeMethod(PayloadEnvelope.Serialize), new DeserializeMethod(PayloadEnvelope.Deserialize));
		this.tryConnect();
	}
}
