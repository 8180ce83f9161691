/*
 * A leg cube. Its leg state is a ground state (FaceRotationTracker), a step record (RotorState)
 * and a tuning reader; UpdateCachedValues also finds where the foot IK target is and places the
 * retracted foot position, which the balance controller, the foot placer and the animator read.
 */
using UnityEngine;

namespace Simulation
{
	public sealed class CubeLeg : CubeLegBase
	{
		/// <summary>
		/// How far ahead of the leg base, along its forward, the foot rests.
		/// </summary>
		public float footOffsetToLegBase = 0.5f;

		public float animationTimeSlowStep = 0.6f;

		/// <summary>
		/// Foot position in the leg's local space while the leg is off the ground.
		/// </summary>
		public Vector3 retractedOffset = new Vector3(0f, -1f, 0.5f);

		/// <summary>
		/// Local direction of the sideways sway force while walking.
		/// </summary>
		public Vector3 swaggerDirection = Vector3.right;

		public DiminishingReturnsScalar diminishingReturns;

		internal FaceRotationTracker legData { get; private set; }

		internal RotorState legGraphics { get; private set; }

		internal CubeLegTuning movement { get; private set; }

		public Vector3 exactFootPosition { get; private set; }

		public Vector3 retractedPosition { get; private set; }

		protected override void CreateLegState()
		{
			legData = new FaceRotationTracker(T, holdDuration);
			legGraphics = new RotorState();
			movement = new CubeLegTuning(this);
		}

		protected override Vector3 GetRestingFootPosition()
		{
			return retractedPosition;
		}

		public override void UpdateCachedValues()
		{
			base.UpdateCachedValues();
			exactFootPosition = footIKTransform != null ? footIKTransform.position : footPosition;
			retractedPosition = T.TransformPoint(retractedOffset);
		}
	}
}
