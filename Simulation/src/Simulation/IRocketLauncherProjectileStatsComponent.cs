using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// Damage and steering of a homing rocket.
	/// </summary>
	public interface IRocketLauncherProjectileStatsComponent
	{
		float centerDamage { get; set; }
		float edgeDamage { get; set; }
		float damageRadius { get; set; }
		Vector3 angularVelocity { get; set; }
		float maxRotationAccelerationRad { get; set; }
		float maxRotationSpeedRad { get; set; }
		float initialRotationSpeedRad { get; set; }
	}
}
