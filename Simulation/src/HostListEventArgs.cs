/*
 * Event arguments that hold the host data array exactly as the constructor received it.
 */
using System;
using UnityEngine;

sealed class HostListEventArgs : EventArgs
{
	public HostData[] Hosts;

	public HostListEventArgs(HostData[] hosts)
	{
		Hosts = hosts;
	}
}
