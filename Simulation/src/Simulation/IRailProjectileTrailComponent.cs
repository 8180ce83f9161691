/*
 * The rail projectile's visuals and smoke-trail settings. The fade state (allowFadeSmoke,
 * currentSmokeFadeAmount) is settable; the rest is set up on the prefab.
 */
using UnityEngine;

namespace Simulation
{
	public interface IRailProjectileTrailComponent
	{
		Transform smoke { get; }
		Material smokeMaterial { get; }
		GameObject projectileMesh { get; }
		GameObject projectileGlow { get; }
		TrailRenderer projectileTrail { get; }
		Vector3 originalSmokeScale { get; }
		float originalBeamCollapseTime { get; }
		float beamCollapseTimeMultiplier { get; }
		float smokeRotateRate { get; }
		float smokeDiameterScaleRate { get; }
		float tilingScale { get; }
		float smokeFadeDelay { get; }
		float smokeFadeUnitsPerSecond { get; }
		bool allowFadeSmoke { get; set; }
		float currentSmokeFadeAmount { get; set; }
	}
}
