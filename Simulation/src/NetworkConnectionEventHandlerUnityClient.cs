/*
 * Handles Unity's built-in network messages for a client. Each one is logged and passed to the
 * connection status handler, which must be set first.
 */
using UnityEngine;

public sealed class NetworkConnectionEventHandlerUnityClient : MonoBehaviour
{
	private IConnectionStatusHandlerClient  _connectionStatusHandler;
	
	public IConnectionStatusHandlerClient connectionStatusHandler
	{
		private get
		{
			return _connectionStatusHandler;
		}
		
		set
		{
			_connectionStatusHandler = value;
		}
	}
	
	private void OnDisconnectedFromServer( NetworkDisconnection info )
	{
		Utility.Console.Log( info.ToString() );
		
		// A clean disconnect and a lost connection go to different handler calls; any other value
		// is only logged.
		switch ( info )
		{
		case NetworkDisconnection.Disconnected:
			connectionStatusHandler.OnDisconnected();	
			break;
		case NetworkDisconnection.LostConnection:
			connectionStatusHandler.OnConnectionLost();	
			break;
			
		}
	}
	
	
	private void OnFailedToConnect( NetworkConnectionError info )
	{
		Utility.Console.Log( info.ToString() );		
		// The error's name is passed as the failure reason.
		connectionStatusHandler.OnConnectionFailed( info.ToString() );	
	}
}
