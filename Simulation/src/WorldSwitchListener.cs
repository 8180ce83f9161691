/*
 * Sends a ClientUnregistered network event when the world switches. On injection it adds an
 * UnregisterClient iterator to OnWorldIsSwitching. Being an iterator, its body does not run when
 * created. It runs only when the enumerator is first advanced, sends the event with a new
 * BinaryPayload2 and ends.
 */
#pragma warning disable 109

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime;

internal sealed class WorldSwitchListener : IDependencyAware
{
	private IDispatchWorldSwitching __worldSwitching;

	private NetworkSender __networkSender;
	
	public WorldSwitchListener()
	{
	
	}
	
	void IDependencyAware.OnDependenciesInjected()
	{
		this.WorldSwitching.OnWorldIsSwitching.Add(this.UnregisterClient());
	}
	
	[Svelto.IoC.Inject]
	internal IDispatchWorldSwitching WorldSwitching
	{
		get
		{
			return this.__worldSwitching;
		}
		private set
		{
			this.__worldSwitching = value;
		}
	}
	
	[Svelto.IoC.Inject]
	internal NetworkSender ClientEvents
	{
		private get
		{
			return this.__networkSender;
		}
		set
		{
			this.__networkSender = value;
		}
	}
	
	[System.Diagnostics.DebuggerHidden]
	private IEnumerator UnregisterClient()
	{
		this.ClientEvents.SendEvent(NetworkEvents.NetworkEvent.ClientUnregistered, new BinaryPayload2());
		yield break;
	}
}
