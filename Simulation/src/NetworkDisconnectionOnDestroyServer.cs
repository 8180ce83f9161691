/*
 * On destroy, stops the server through the assigned connection; when none was set it does nothing.
 */
#region

using UnityEngine;

#endregion

public sealed class NetworkDisconnectionOnDestroyServer : MonoBehaviour
{
	private INetworkConnectionServer        _networkConnection;

	public INetworkConnectionServer networkConnection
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
			networkConnection.StopServer();
		}
	}
}
