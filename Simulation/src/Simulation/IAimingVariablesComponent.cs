using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// Where a weapon aims: the target point, the auto-aim point while auto-aim is on, and how fast the aim turns.
	/// </summary>
	public interface IAimingVariablesComponent
	{
		Vector3 targetPoint { get; set; }
		bool autoAimEnabled { get; set; }
		Vector3 autoAimPoint { get; set; }
		bool changingAimQuickly { get; }
		float sqrRotationVelocity { get; }
		bool largeAimOffset { get; }
		Vector3 direction { get; }
	}
}
