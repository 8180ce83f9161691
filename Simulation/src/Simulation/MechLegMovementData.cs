/*
 * Serializable movement tuning of a mech leg, set per cube; MechLegTuning reads it, scaling the
 * forces by the leg's speed.
 */
using System;

namespace Simulation
{
	[Serializable]
	public sealed class MechLegMovementData
	{
		public float idealHeight = 2f;

		public float idealCrouchingHeight = 1.2f;

		public float idealHeightRange = 0.5f;

		public float idealSlideHeight = 1.5f;

		public float jumpHeight = 2f;

		public float maxUpwardsForce = 40f;

		public float maxBobForce = 10f;

		public float maxBobHeight = 0.2f;

		public float maxLateralForce = 30f;

		public float maxDampingForce = 20f;

		public float maxStoppedForce = 20f;

		public float movingTooFastForce = 20f;

		public float upwardsDampingForce = 10f;

		public float lateralDampForce = 10f;

		public float swaggerForce = 5f;

		public float maxLateralSpeed = 8f;

		public float maxWorkingSpeed = 12f;

		public float maxTurnRate = 90f;

		public float turnAcceleration = 180f;

		public float turningDrift = 0.5f;

		public float inAirTurnAmount = 0.3f;

		public float crouchingSpeedScale = 0.5f;
	}
}
