/*
 * Serializable drag setting, which SkiManager reads for its stopped, intended and full speed
 * curve.
 */
using System;

namespace Simulation
{
	[Serializable]
	public sealed class Speed
	{
		public float drag;
	}
}
