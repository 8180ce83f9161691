using System.Collections.Generic;
using Simulation;
using UnityEngine;

/// <summary>
/// Base for leg controllers: keeps the leg list and the shared registry in step and finds ground
/// under each foot by raycast.
/// </summary>
abstract class LegFootPlacer
{
	protected CubeLegAnimator legRegistry;
	protected bool isGrounded;

	public abstract void ApplyGravity(float timeMul);

	public abstract void ApplyStep(float timeMul);
	protected List<CubeLeg> legs = new List<CubeLeg>();
	protected float groundDistance = float.MaxValue;
	protected int groundMask = PhysicsLayers.GroundMask;

	public virtual void AddLeg(CubeLeg cubeLeg)
	{
		// A re-added leg starts enabled even if it was disabled before removal.
		cubeLeg.legData.isAnimating = false;
		legs.Add(cubeLeg);
		legRegistry.AddLeg(cubeLeg);
	}

	public virtual void RemoveLeg(CubeLeg cubeLeg)
	{
		legs.Remove(cubeLeg);
		legRegistry.RemoveLeg(cubeLeg);
	}

	public virtual void Reset()
	{
	}

	protected void UpdateLegVelocity(CubeLeg cubeLeg, float timeMul)
	{
		// Finite-difference velocity; timeMul must be non-zero. Example: a move of 0.5 over
		// timeMul 0.25 gives speed 2.
		cubeLeg.legData.velocity = (cubeLeg.position - cubeLeg.legData.originPosition) / timeMul;
		cubeLeg.legData.speed = cubeLeg.legData.velocity.magnitude;
		cubeLeg.legData.originPosition = cubeLeg.position;

		Debug.DrawRay(cubeLeg.forcePoint, cubeLeg.legData.velocity, Color.yellow);
	}

	/// <summary>
	/// Tries a forward probe, then a steeper swept probe; with neither hit, or when isGrounded is
	/// set, the leg is marked ungrounded.
	/// </summary>
	protected void PlaceFoot(CubeLeg cubeLeg, float timeMul)
	{
		if (!isGrounded)
		{
			RaycastHit hit;

			// Fraction of max speed, clamped to 0..1, that scales both probe tilts.
			float speedFactor = Mathf.Clamp01(cubeLeg.legData.speed / cubeLeg.movement.GetMaxSpeed());

			Vector3 origin = cubeLeg.position + cubeLeg.forward * cubeLeg.footOffsetToLegBase;

			Vector3 rayDirection = cubeLeg.down;

			if (!cubeLeg.legData.isSnapped)
			{
				// A moving leg leans its probe along travel, so the foot lands ahead instead of
				// under the leg.
				rayDirection += cubeLeg.legData.velocity.normalized * cubeLeg.validLegRadius * speedFactor;
			}

			if (TryPlaceFoot(cubeLeg, origin, rayDirection, cubeLeg.maxLegLength, out hit, timeMul))
			{
				cubeLeg.legData.SetHeld(true);
				groundDistance = Vector3.Distance(origin, hit.point);
				return;
			}

			// The fallback starts a quarter of the foot offset forward and tilts up to 45 degrees
			// by sideways motion.
			origin = cubeLeg.position + cubeLeg.forward * cubeLeg.footOffsetToLegBase * 0.25f;

			float forwardSpeed = Vector3.Dot(cubeLeg.forward, cubeLeg.legData.velocity);

			Vector3 sideVelocity = cubeLeg.legData.velocity - cubeLeg.forward * forwardSpeed;

			Vector3 tbPlaneNormal = Vector3.Cross(sideVelocity.normalized, cubeLeg.down);

			rayDirection = Quaternion.AngleAxis(45f * speedFactor, tbPlaneNormal) * cubeLeg.down;

			if (TryPlaceFoot(cubeLeg, origin, rayDirection, cubeLeg.maxLegLength, out hit, timeMul))
			{
				cubeLeg.legData.SetHeld(true);
				// Measured from the leg position, not the probe origin as in the first probe.
				groundDistance = Vector3.Distance(cubeLeg.position, hit.point);
				return;
			}
		}

		cubeLeg.legData.SetHeld(false);
		groundDistance = float.MaxValue;
	}

	bool TryPlaceFoot(CubeLeg cubeLeg, Vector3 cubeLegPosition, Vector3 rayDirection, float maxLength,
		        out RaycastHit hit, float timeMul)
	{
		Debug.DrawRay(cubeLegPosition, rayDirection * maxLength, Color.green);
		if (Physics.Raycast(cubeLegPosition, rayDirection, out hit, maxLength, groundMask) && FacesRay(hit, rayDirection))
		{
			// Retarget when a step may start, or when the current target has drifted outside the
			// leg radius.
			if (cubeLeg.legGraphics.Up && !cubeLeg.legGraphics.Down ||
			    !IsWithinReach(cubeLeg, hit.point, cubeLeg.validLegRadius, timeMul))
			{
				cubeLeg.legData.targetPosition =
					hit.point + cubeLeg.legData.velocity * (timeMul);

				if (cubeLeg.legData.isSnapped)
				{
					cubeLeg.legData.offsetPosition = cubeLeg.legData.targetPosition;
				}
			}
			return true;
		}
		return false;
	}

	bool IsWithinReach(CubeLeg cubeLeg, Vector3 point, float validLegRadius, float timeMul)
	{
		// Compares squared lengths, so no square root is needed.
		return (cubeLeg.position + cubeLeg.forward * cubeLeg.footOffsetToLegBase + cubeLeg.down * cubeLeg.legData.scaleFactor
		        - cubeLeg.legData.targetPosition + cubeLeg.legData.velocity * timeMul).sqrMagnitude <=
		       validLegRadius * validLegRadius;
	}

	/// <summary>
	/// Accepts surfaces whose normal opposes the ray or lies within about 5 degrees of
	/// perpendicular (0.087156 is roughly sin 5 degrees), rejecting back faces.
	/// </summary>
	bool FacesRay(RaycastHit hit, Vector3 down)
	{
		float angle = Vector3.Dot(hit.normal, down);
		return angle < 0.087156f;
	}
}
