/*
 * Holds a wheel's steer angle and forwards steering, friction and torque to its WheelCollider
 * whenever one is assigned.
 */
using UnityEngine;

internal sealed class WheelController
{
	public bool IsSteering()
	{
		return this.steerAngle != 0f;
	}

	public void SetSteerAngle(float angle)
	{
		// The angle is stored even without a collider, so IsSteering reflects the requested angle.
		this.steerAngle = angle;
		if (this.wheelCollider != null)
		{
			this.wheelCollider.steerAngle = this.steerAngle;
		}
	}

	public void SetFriction(WheelFrictionCurve forward, WheelFrictionCurve sideways)
	{
		if (this.wheelCollider != null)
		{
			this.wheelCollider.forwardFriction = forward;
			this.wheelCollider.sidewaysFriction = sideways;
		}
	}

	public void SetMotorTorque(float torque)
	{
		if (this.wheelCollider != null)
		{
			this.wheelCollider.motorTorque = torque;
		}
	}

	public float steerAngle;

	public bool isEnabled;

	public WheelCollider wheelCollider;
}
