using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// What a tesla ram is touching: whether it has a target, the target's kind, player and machine,
	/// and where and on which transform it was hit.
	/// </summary>
	public interface ITeslaTargetComponent
	{
		bool hasTarget { get; set; }
		TargetType targetType { get; set; }
		int playerId { get; set; }
		int machineId { get; set; }
		Vector3 hitPoint { get; set; }
		Transform hitObjectTransform { get; set; }
	}
}
