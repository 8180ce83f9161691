/*
 * Per-ski state: its wheel collider, whether it touches the ground, its steer angle (passed on to
 * the collider) and when forward thrust was last applied through it.
 */
using UnityEngine;

internal sealed class SkiState
{
	public WheelCollider wheelCollider;

	public bool isOnGround;

	float _forwardAxis;

	float _forwardAxisTime = float.MinValue;

	public float steerAngle { get; private set; }

	public float currSteerAngle
	{
		get { return steerAngle; }
	}

	public void SetSteerAngle(float angle)
	{
		steerAngle = angle;
		if (wheelCollider != null)
		{
			wheelCollider.steerAngle = angle;
		}
	}

	public void SetFriction(WheelFrictionCurve forwardFriction, WheelFrictionCurve sidewaysFriction)
	{
		wheelCollider.forwardFriction = forwardFriction;
		wheelCollider.sidewaysFriction = sidewaysFriction;
	}

	public void SetForwardAxis(float forwardAxis)
	{
		_forwardAxis = forwardAxis;
		_forwardAxisTime = Time.time;
	}

	/// <summary>
	/// A ski drags while it is on the ground and thrust went through it within the last physics
	/// step.
	/// </summary>
	public bool isDragging()
	{
		return isOnGround && _forwardAxis != 0f && Time.time - _forwardAxisTime <= Time.fixedDeltaTime;
	}
}
