/*
 * Disconnects every server connection in the public map that is still connected when the
 * application quits, and skips null entries.
 */
using PlayerEvriVex;
using System.Collections.Generic;
using UnityEngine;

internal sealed class LobbyQuitListener : MonoBehaviour
{
	public Dictionary<string, Connection> connections = new Dictionary<string, Connection>();

	private void OnApplicationQuit()
	{
		foreach (Connection current in this.connections.Values)
		{
			if (current != null && current.Connected)
			{
				current.Disconnect();
			}
		}
	}
}
