/*
 * The anti-gravity cubes of a machine. No cube kind of this build is one, so a machine has none:
 * InitialiseMachineAntiGravCubes finds nothing to register with the ticker.
 */
using Svelto.Ticker;
using UnityEngine;

internal sealed class AntiGravCubeManager
{
	public void InitialiseMachineAntiGravCubes(GameObject machine, ITicker ticker)
	{
	}
}
