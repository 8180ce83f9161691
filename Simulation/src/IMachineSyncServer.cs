/*
 * Server side of machine sync, handed a Unity BitStream to write into.
 */
using UnityEngine;

public interface IMachineSyncServer
{
	void SendData(BitStream p0);
}
