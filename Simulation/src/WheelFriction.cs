/*
 * Serializable friction setting of a wheel or ski. The curves scale with the ground's dynamic
 * friction, and the grip eases from full at rest to highSpeedGrip at full speed.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class WheelFriction
{
	public float forwardExtremumSlip = 0.4f;

	public float forwardExtremumValue = 1f;

	public float forwardAsymptoteSlip = 0.8f;

	public float forwardAsymptoteValue = 0.5f;

	public float forwardStiffness = 1f;

	public float sidewaysExtremumSlip = 0.2f;

	public float sidewaysExtremumValue = 1f;

	public float sidewaysAsymptoteSlip = 0.5f;

	public float sidewaysAsymptoteValue = 0.75f;

	public float sidewaysStiffness = 1f;

	public float highSpeedGrip = 0.8f;

	public WheelFrictionCurve GetForwardWheelFrictionCurve(float groundFriction, float speedRatio)
	{
		return BuildCurve(forwardExtremumSlip, forwardExtremumValue, forwardAsymptoteSlip, forwardAsymptoteValue, forwardStiffness * GetGrip(groundFriction, speedRatio));
	}

	public WheelFrictionCurve GetSidewaysWheelFrictionCurve(float groundFriction, float speedRatio)
	{
		return BuildCurve(sidewaysExtremumSlip, sidewaysExtremumValue, sidewaysAsymptoteSlip, sidewaysAsymptoteValue, sidewaysStiffness * GetGrip(groundFriction, speedRatio));
	}

	float GetGrip(float groundFriction, float speedRatio)
	{
		return groundFriction * Mathf.Lerp(1f, highSpeedGrip, Mathf.Clamp01(speedRatio));
	}

	static WheelFrictionCurve BuildCurve(float extremumSlip, float extremumValue, float asymptoteSlip, float asymptoteValue, float stiffness)
	{
		WheelFrictionCurve curve = default(WheelFrictionCurve);
		curve.extremumSlip = extremumSlip;
		curve.extremumValue = extremumValue;
		curve.asymptoteSlip = asymptoteSlip;
		curve.asymptoteValue = asymptoteValue;
		curve.stiffness = stiffness;
		return curve;
	}
}
