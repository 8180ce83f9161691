/*
 * Total RP earned, set outright or changed by a signed amount, with callbacks.
 */
using System;

public interface ITotalRPEarned
{
	void UpdateTotalRPEarned(uint p0);

	void OnTotalRPEarnedLoaded(Action<uint> p0);

	void OnTotalRPEarnedChanged(Action<uint> p0);

	void ChangeTotalRPEarned(int p0);
}
