/*
 * On destroy, disconnects the client connection if one was assigned; when none was set it does
 * nothing.
 */
#region

using UnityEngine;

#endregion

public sealed class NetworkDisconnectionOnDestroyClient : MonoBehaviour
{
	private INetworkConnectionClient        _networkConnection;

	public INetworkConnectionClient networkConnection
	{
		private get
		{
			return _networkConnection;
		}

		set
		{
			_networkConnection = value;
		}
	}

	private void OnDestroy()
	{
		if ( networkConnection != null )
		{
			networkConnection.Disconnect();
		}
	}
}
