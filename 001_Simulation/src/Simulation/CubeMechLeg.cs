/*
 * A mech leg cube. Awake builds the leg's move state, its step record (RotorState), its tuning
 * reader and its effects. UpdateCachedValues samples the leg transform once per physics step:
 * position, the six directions, the force point and the two retracted foot positions, which the
 * leg controller and the gait controller read. LateUpdate puts the foot IK target on the foot
 * position the gait controller chose.
 */
using UnityEngine;

namespace Simulation
{
	public sealed class CubeMechLeg : MonoBehaviour
	{
		public int tier = 1;

		public float maxLegLength = 3f;

		public float validLegRadius = 1.5f;

		public float supportRadius = 1f;

		public float percentageOfForwardStride = 0.5f;

		public float percentageOfStrideLength = 0.5f;

		public float animationTimeFastStep = 0.3f;

		public float animationHeight = 0.5f;

		/// <summary>
		/// Share of a step (0..1) after which a stepping leg counts as dropping its foot.
		/// </summary>
		public float startOfDropTime = 0.5f;

		/// <summary>
		/// A grounded leg counts as held only after this many seconds.
		/// </summary>
		public float holdDuration = 0.2f;

		/// <summary>
		/// Foot positions in the leg's local space while jumping and while falling.
		/// </summary>
		public Vector3 jumpingRetractedOffset = new Vector3(0f, -1f, 0.5f);

		public Vector3 fallingRetractedOffset = new Vector3(0f, -1.5f, 0f);

		public AnimationCurve footMovementCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

		public AnimationCurve footHeightCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));

		public Transform footIKTransform;

		public Transform actualFootTransform;

		public Behaviour ik;

		/// <summary>
		/// The movement, stopped and rectifier colliders, in that order.
		/// </summary>
		public SphereCollider[] colliders;

		public Transform jumpingEffect;

		public Transform landingEffect;

		public Transform walkingEffect;

		public Transform skiddingEffect;

		public MechLegMovementData legMovement = new MechLegMovementData();

		internal CubeMoveState legData { get; private set; }

		internal RotorState legGraphics { get; private set; }

		internal MechLegTuning movement { get; private set; }

		internal MechLegEffects legEffects { get; private set; }

		public Transform T { get; private set; }

		public Vector3 position { get; private set; }

		public Vector3 forward { get; private set; }

		public Vector3 back { get; private set; }

		public Vector3 right { get; private set; }

		public Vector3 left { get; private set; }

		public Vector3 up { get; private set; }

		public Vector3 down { get; private set; }

		public Vector3 forcePoint { get; private set; }

		public Vector3 updatedForcePoint { get; set; }

		public Vector3 jumpingRetractedPosition { get; private set; }

		public Vector3 fallingRetractedPosition { get; private set; }

		public Vector3 footPosition { get; set; }

		public Vector3 hipDirection { get; set; }

		public bool isHidden { get; set; }

		public bool wasHidden { get; set; }

		private void Awake()
		{
			T = transform;
			if (colliders == null || colliders.Length < 3)
			{
				colliders = new SphereCollider[3];
				for (int i = 0; i < colliders.Length; i++)
				{
					colliders[i] = gameObject.AddComponent<SphereCollider>();
				}
			}
			legData = new CubeMoveState(T, holdDuration);
			legGraphics = new RotorState();
			movement = new MechLegTuning(this);
			Transform[] effects = new Transform[] { jumpingEffect, landingEffect, walkingEffect, skiddingEffect };
			for (int i = 0; i < effects.Length; i++)
			{
				// An effect slot the prefab left empty gets a bare child, so placing it still works.
				if (effects[i] == null)
				{
					effects[i] = new GameObject(((MechLegEffects.Effect)i).ToString()).transform;
					effects[i].parent = T;
				}
			}
			legEffects = new MechLegEffects(effects);
			UpdateCachedValues();
			footPosition = jumpingRetractedPosition;
			hipDirection = forward;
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
			jumpingRetractedPosition = T.TransformPoint(jumpingRetractedOffset);
			fallingRetractedPosition = T.TransformPoint(fallingRetractedOffset);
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
