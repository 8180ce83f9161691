/*
 * Moves a vector toward a target each frame, using a rate fixed at construction and caps on length
 * and speed. It notifies listeners when both the target and the remaining motion are near zero.
 * ComputeRotationStep uses the same rate with a reference vector set by SetReferenceUp.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

internal sealed class MovementDamper
{
	private float mDampFactor = 0.0f;
	private float mDampScaleFactor = 0.0f;
	private float mMaxMovement = 0.0f;
	private Vector3 mTarget;
	private System.Action mTargetReachedHandler;

	public MovementDamper(float maxMove, float halfLifeTimeSec, float deltaTime)
	{
		mTargetReachedHandler = delegate() {};
		mMaxMovement = maxMove;
		// With deltaTime 0.02 and halfLifeTimeSec 0.2: 0.01^0.1 ≈ 0.631, (1 − 0.631) / 0.02 ≈
		// 18.45, and times π/2 that is ≈ 29.0. Later deltaTime values never change this factor.
		mDampFactor = (1.0f - Mathf.Pow(0.01f, (deltaTime / halfLifeTimeSec))) / deltaTime * (Mathf.PI * 0.5f);
		mDampScaleFactor = mMaxMovement * mDampFactor;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddSettledListener(System.Action callback)
	{
		mTargetReachedHandler += callback;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveSettledListener(System.Action callback)
	{
		mTargetReachedHandler -= callback;
	}

	public float GetMaxSpeed()
	{
		return mMaxMovement;
	}

	public void SetMaxSpeed(float maxmove)
	{
		mMaxMovement = maxmove;
		mDampScaleFactor = mMaxMovement * mDampFactor;
	}

	public void SetReferenceUp(Vector3 target)
	{
		mTarget = target;
	}

	public Vector3 Damp(Vector3 prevPos, Vector3 target, float deltaTime)
	{
		if(prevPos.sqrMagnitude > target.sqrMagnitude)
		{
			if(prevPos.sqrMagnitude > ((mMaxMovement * mMaxMovement)))
			{
				prevPos.Normalize();
				prevPos *= mMaxMovement;
			}

			// The new value is target + (prevPos − target) · factor · deltaTime. With factor 29
			// and deltaTime 0.02, the gap shrinks to 58% on each call.
			Vector3 cmp = (target - prevPos) * -1.0f * mDampFactor;
			prevPos = cmp * deltaTime + target;
		}
		else
		{
			// This is the gap per second. Only when it exceeds maxMove times the factor is prevPos
			// pulled within that speed of the target; otherwise prevPos is returned unchanged.
			Vector3 cmp = (prevPos - target) / deltaTime;
			if(cmp.sqrMagnitude > (mDampScaleFactor * mDampScaleFactor))
			{
				cmp.Normalize();
				cmp *= mDampScaleFactor;
				prevPos = target + cmp * deltaTime;
			}
		}

		// Fires on every call that passes both tests, not just once: target length under 1% of the
		// max, and remaining gap under about 0.043 units per second.
		if(target.sqrMagnitude < (mMaxMovement * 0.01f) * (mMaxMovement * 0.01f))
		{
			if((prevPos - target).sqrMagnitude / (deltaTime * deltaTime) < 0.001832)
			{
				mTargetReachedHandler();
			}
		}

		return prevPos;
	}

	public Vector3 ComputeRotationStep(Vector3 prevPos, Vector3 target)
	{
		Vector3 temp = Vector3.Cross(mTarget, prevPos);
		if(Vector3.Dot(mTarget, prevPos) < 0.0f)
		{
			// When the vectors point more than 90 degrees apart, the axis is normalized, or
			// replaced by target when the cross product is nearly zero.
			if(temp.sqrMagnitude > 0.0174f * 0.0174f)
			{
				temp.Normalize();
			}
			else
			{
				temp = target;
			}
		}
		
		Vector3 movement = temp * -mDampFactor;
		return movement;
	}
}
