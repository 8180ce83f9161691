/*
 * Serializable setting of the alignment rectifier's effect: the particle effect prefab played on
 * a machine while it rights itself.
 */
using UnityEngine;

namespace Simulation
{
	[System.Serializable]
	public sealed class AlignmentRectifierData
	{
		public GameObject particleEffectTemplate;
	}
}
