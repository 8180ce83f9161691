/*
 * A leg cube. Awake builds the leg's ground state (FaceRotationTracker), its step record
 * (LegGraphicsData) and its tuning reader. UpdateCachedValues samples the leg transform once per
 * physics step: position, the six directions, the force point, where the foot IK target is, and
 * the retracted foot position, which the balance controller, the foot placer and the animator
 * read. LateUpdate puts the foot IK target on the foot position the animator chose.
 */
using UnityEngine;

namespace Simulation
{
	public sealed class CubeLeg : MonoBehaviour
	{
		public int tier = 1;

		public float maxLegLength = 3f;

		public float validLegRadius = 1.5f;

		/// <summary>
		/// How far ahead of the leg base, along its forward, the foot rests.
		/// </summary>
		public float footOffsetToLegBase = 0.5f;

		public float animationTimeFastStep = 0.3f;

		public float animationTimeSlowStep = 0.6f;

		public float animationHeight = 0.5f;

		/// <summary>
		/// A grounded leg counts as held only after this many seconds.
		/// </summary>
		public float holdDuration = 0.2f;

		/// <summary>
		/// Foot position in the leg's local space while the leg is off the ground.
		/// </summary>
		public Vector3 retractedOffset = new Vector3(0f, -1f, 0.5f);

		/// <summary>
		/// Local direction of the sideways sway force while walking.
		/// </summary>
		public Vector3 swaggerDirection = Vector3.right;

		public AnimationCurve footMovementCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

		public AnimationCurve footHeightCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));

		public DiminishingReturnsScalar diminishingReturns;

		public Transform footIKTransform;

		public Behaviour ik;

		public MechLegMovementData legMovement = new MechLegMovementData();

		internal FaceRotationTracker legData { get; private set; }

		internal LegGraphicsData legGraphics { get; private set; }

		internal CubeLegTuning movement { get; private set; }

		public Transform T { get; private set; }

		public Vector3 position { get; private set; }

		public Vector3 forward { get; private set; }

		public Vector3 back { get; private set; }

		public Vector3 right { get; private set; }

		public Vector3 left { get; private set; }

		public Vector3 up { get; private set; }

		public Vector3 down { get; private set; }

		public Vector3 forcePoint { get; private set; }

		public Vector3 exactFootPosition { get; private set; }

		public Vector3 retractedPosition { get; private set; }

		public Vector3 footPosition { get; set; }

		public bool isHidden { get; set; }

		public bool wasHidden { get; set; }

		private void Awake()
		{
			T = transform;
			legData = new FaceRotationTracker(T, holdDuration);
			legGraphics = new LegGraphicsData();
			movement = new CubeLegTuning(this);
			UpdateCachedValues();
			footPosition = retractedPosition;
		}

		public void UpdateCachedValues()
		{
			position = T.position;
			forward = T.forward;
			back = -forward;
			right = T.right;
			left = -right;
			up = T.up;
			down = -up;
			forcePoint = position;
			exactFootPosition = footIKTransform != null ? footIKTransform.position : footPosition;
			retractedPosition = T.TransformPoint(retractedOffset);
		}

		private void LateUpdate()
		{
			if (footIKTransform != null && !isHidden)
			{
				footIKTransform.position = footPosition;
			}
		}
	}
}
