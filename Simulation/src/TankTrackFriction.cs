/*
 * Serializable friction setting of a tank track: the curves of a wheel friction, with grip full
 * on flat ground and falling toward minSlopeGrip as the ground under the track steepens.
 * CalculateSlopeScalar takes the contact normal; the scalar follows it at slopeResponse per
 * second, so the curves change smoothly step by step.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class TankTrackFriction
{
	public WheelFriction curves = new WheelFriction();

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
		return curves.GetForwardWheelFrictionCurve(groundFriction * _slopeScalar, 0f);
	}

	public WheelFrictionCurve GetSidewaysWheelFrictionCurve(float groundFriction, float dt)
	{
		return curves.GetSidewaysWheelFrictionCurve(groundFriction * _slopeScalar, 0f);
	}
}
