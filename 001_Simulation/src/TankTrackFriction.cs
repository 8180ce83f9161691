/*
 * Serializable friction setting of a tank track. CalculateSlopeScalar takes the contact normal:
 * grip is full on flat ground and falls toward minSlopeGrip as the ground steepens; the scalar
 * follows its target at slopeResponse per second, so the curves change smoothly step by step.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class TankTrackFriction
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

	public float minSlopeGrip = 0.3f;

	public float slopeResponse = 5f;

	float _targetSlopeScalar = 1f;

	float _slopeScalar = 1f;

	public void CalculateSlopeScalar(Vector3 groundNormal)
	{
		_targetSlopeScalar = Mathf.Lerp(minSlopeGrip, 1f, Mathf.Clamp01(Vector3.Dot(groundNormal.normalized, Vector3.up)));
	}

	public WheelFrictionCurve GetForwardWheelFrictionCurve(float groundFriction, float dt)
	{
		_slopeScalar = Mathf.MoveTowards(_slopeScalar, _targetSlopeScalar, slopeResponse * dt);
		return BuildCurve(forwardExtremumSlip, forwardExtremumValue, forwardAsymptoteSlip, forwardAsymptoteValue, forwardStiffness * groundFriction * _slopeScalar);
	}

	public WheelFrictionCurve GetSidewaysWheelFrictionCurve(float groundFriction, float dt)
	{
		return BuildCurve(sidewaysExtremumSlip, sidewaysExtremumValue, sidewaysAsymptoteSlip, sidewaysAsymptoteValue, sidewaysStiffness * groundFriction * _slopeScalar);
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
