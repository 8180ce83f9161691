/*
 * What the two leg cubes share: the leg's tuning and foot animation settings, its transform
 * sampled once per physics step by UpdateCachedValues (position, the six directions and the force
 * point), the foot position its animator chooses, which LateUpdate puts the foot IK target on,
 * and whether the leg is hidden.
 */
using UnityEngine;

namespace Simulation
{
	public abstract class CubeLegBase : MonoBehaviour
	{
		public int tier = 1;

		public float maxLegLength = 3f;

		public float validLegRadius = 1.5f;

		public float animationTimeFastStep = 0.3f;

		public float animationHeight = 0.5f;

		/// <summary>
		/// A grounded leg counts as held only after this many seconds.
		/// </summary>
		public float holdDuration = 0.2f;

		public AnimationCurve footMovementCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

		public AnimationCurve footHeightCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));

		public Transform footIKTransform;

		public Behaviour ik;

		public MechLegMovementData legMovement = new MechLegMovementData();

		public Transform T { get; private set; }

		public Vector3 position { get; private set; }

		public Vector3 forward { get; private set; }

		public Vector3 back { get; private set; }

		public Vector3 right { get; private set; }

		public Vector3 left { get; private set; }

		public Vector3 up { get; private set; }

		public Vector3 down { get; private set; }

		public Vector3 forcePoint { get; private set; }

		public Vector3 footPosition { get; set; }

		public bool isHidden { get; set; }

		public bool wasHidden { get; set; }

		private void Awake()
		{
			T = transform;
			CreateLegState();
			UpdateCachedValues();
			footPosition = GetRestingFootPosition();
		}

		protected abstract void CreateLegState();

		protected abstract Vector3 GetRestingFootPosition();

		public virtual void UpdateCachedValues()
		{
			position = T.position;
			forward = T.forward;
			back = -forward;
			right = T.right;
			left = -right;
			up = T.up;
			down = -up;
			forcePoint = position;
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
