/*
 * Parallel tasks for a world switch in progress, plus an event once the switch is done.
 */
using System;
using Svelto.Tasks;

public interface IDispatchWorldSwitching
{
	event Action<bool> OnWorldJustSwitched;

	ParallelTaskCollection OnWorldIsSwitching { get; }
}
