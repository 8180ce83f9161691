/*
 * Client side of machine sync, handed a Unity BitStream to read from.
 */
using UnityEngine;

public interface IMachineSyncClient
{
	void ReceiveData(BitStream p0);
}
