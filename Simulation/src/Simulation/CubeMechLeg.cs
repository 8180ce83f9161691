/*
 * A mech leg cube. Its leg state is a move state, a step record (RotorState), a tuning reader and
 * its effects; UpdateCachedValues also places the two retracted foot positions, which the gait
 * controller reads.
 */
using UnityEngine;

namespace Simulation
{
	public sealed class CubeMechLeg : CubeLegBase
	{
		public float supportRadius = 1f;

		public float percentageOfForwardStride = 0.5f;

		public float percentageOfStrideLength = 0.5f;

		/// <summary>
		/// Share of a step (0..1) after which a stepping leg counts as dropping its foot.
		/// </summary>
		public float startOfDropTime = 0.5f;

		/// <summary>
		/// Foot positions in the leg's local space while jumping and while falling.
		/// </summary>
		public Vector3 jumpingRetractedOffset = new Vector3(0f, -1f, 0.5f);

		public Vector3 fallingRetractedOffset = new Vector3(0f, -1.5f, 0f);

		public Transform actualFootTransform;

		/// <summary>
		/// The movement, stopped and rectifier colliders, in that order.
		/// </summary>
		public SphereCollider[] colliders;

		public Transform jumpingEffect;

		public Transform landingEffect;

		public Transform walkingEffect;

		public Transform skiddingEffect;

		internal CubeMoveState legData { get; private set; }

		internal RotorState legGraphics { get; private set; }

		internal MechLegTuning movement { get; private set; }

		internal MechLegEffects legEffects { get; private set; }

		public Vector3 updatedForcePoint { get; set; }

		public Vector3 jumpingRetractedPosition { get; private set; }

		public Vector3 fallingRetractedPosition { get; private set; }

		public Vector3 hipDirection { get; set; }

		protected override void CreateLegState()
		{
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
			hipDirection = T.forward;
		}

		protected override Vector3 GetRestingFootPosition()
		{
			return jumpingRetractedPosition;
		}

		public override void UpdateCachedValues()
		{
			base.UpdateCachedValues();
			jumpingRetractedPosition = T.TransformPoint(jumpingRetractedOffset);
			fallingRetractedPosition = T.TransformPoint(fallingRetractedOffset);
		}
	}
}
