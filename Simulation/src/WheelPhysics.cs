/*
 * The wheel forces of one machine. Each physics step, every grounded wheel collider of the
 * machine pushes the body up by its suspension spring and damper, drives it along the wheel's
 * heading by motor torque over radius, brakes against the rolling speed, and grips sideways by
 * its sideways friction stiffness, all at the ground contact. The spring puts back at most the
 * compression, and the damper, the brake and the sideways grip stop at most the contact's speed,
 * within the step, as the engine's solver holds a stiff vehicle (a track's spring of 35000 and
 * damper of 4500 on a robot of 11 mass would throw it up in one step).
 * A wheel handed over takes the collider on its wheel object (one is added if it has none), sized
 * from its data, and its wheel parts are told it is active.
 */
using System.Collections.Generic;
using Simulation;
using UnityEngine;

internal sealed class WheelPhysics
{
	Rigidbody _body;

	List<WheelColliderData> _wheels = new List<WheelColliderData>();

	public WheelPhysics(Rigidbody body)
	{
		_body = body;
	}

	/// <summary>
	/// Adds the wheels; a wheel already held is not added twice.
	/// </summary>
	public void AddWheels(WheelColliderData[] wheels)
	{
		for (int i = 0; i < wheels.Length; i++)
		{
			if (!_wheels.Contains(wheels[i]))
			{
				_wheels.Add(wheels[i]);
				Activate(wheels[i]);
			}
		}
	}

	static void Activate(WheelColliderData wheel)
	{
		if (wheel.wheelCollider == null)
		{
			wheel.wheelCollider = wheel.wheelObj.GetComponent<WheelCollider>();
			if (wheel.wheelCollider == null)
			{
				wheel.wheelCollider = wheel.wheelObj.gameObject.AddComponent<WheelCollider>();
			}
			wheel.wheelCollider.radius = wheel.radius;
			wheel.wheelCollider.mass = wheel.mass;
			wheel.wheelCollider.suspensionDistance = wheel.suspensionDistance;
			wheel.wheelCollider.center = wheel.centerOffset;
		}
		for (int i = 0; i < wheel.wheelColliderInfo.Count; i++)
		{
			wheel.wheelColliderInfo[i].WheelColliderActivated();
		}
	}

	/// <summary>
	/// Removes the wheels and returns how many are left.
	/// </summary>
	public int RemoveWheels(WheelColliderData[] wheels)
	{
		for (int i = 0; i < wheels.Length; i++)
		{
			_wheels.Remove(wheels[i]);
		}
		return _wheels.Count;
	}

	public void PhysicsTick(float deltaTime)
	{
		if (_body == null)
		{
			return;
		}
		for (int i = 0; i < _wheels.Count; i++)
		{
			WheelCollider wheel = _wheels[i].wheelCollider;
			if (wheel != null && wheel.enabled && wheel.gameObject.activeInHierarchy)
			{
				ApplyWheelForces(wheel, deltaTime);
			}
		}
	}

	void ApplyWheelForces(WheelCollider wheel, float deltaTime)
	{
		WheelHit hit;
		if (!wheel.GetGroundHit(out hit))
		{
			return;
		}
		Transform t = wheel.transform;
		Vector3 origin = t.TransformPoint(wheel.center);
		Vector3 up = t.up;
		float compression = Mathf.Clamp(wheel.suspensionDistance + wheel.radius - Vector3.Distance(origin, hit.point), 0f, wheel.suspensionDistance);
		Vector3 pointVelocity = _body.GetPointVelocity(hit.point);
		JointSpring spring = wheel.suspensionSpring;
		float pointMass = PointMass(hit.point, up);
		float suspension = Mathf.Max(0f, Mathf.Min(spring.spring, pointMass / (deltaTime * deltaTime)) * compression - Mathf.Min(spring.damper, pointMass / deltaTime) * Vector3.Dot(pointVelocity, up));
		Vector3 force = up * suspension;

		float load = Mathf.Max(suspension, _body.mass * Physics.gravity.magnitude / Mathf.Max(1, _wheels.Count));
		float forwardSpeed = Vector3.Dot(pointVelocity, hit.forwardDir);
		float drive = wheel.motorTorque / Mathf.Max(wheel.radius, 0.01f);
		float brake = Mathf.Min(wheel.brakeTorque / Mathf.Max(wheel.radius, 0.01f), Mathf.Abs(forwardSpeed) * PointMass(hit.point, hit.forwardDir) / deltaTime);
		float forwardGrip = load * wheel.forwardFriction.stiffness;
		force += hit.forwardDir * Mathf.Clamp(drive - Mathf.Sign(forwardSpeed) * brake, -forwardGrip, forwardGrip);

		float sideSpeed = Vector3.Dot(pointVelocity, hit.sidewaysDir);
		float sideGrip = load * wheel.sidewaysFriction.stiffness;
		float sideStop = sideSpeed * PointMass(hit.point, hit.sidewaysDir) / deltaTime;
		force -= hit.sidewaysDir * Mathf.Clamp(sideStop, -sideGrip, sideGrip);

		_body.AddForceAtPosition(force, hit.point);
	}

	/// <summary>
	/// The mass the body puts against a push at the point along the direction (its turn about the
	/// centre of mass included), shared by the machine's wheels: a force that stops the point's
	/// speed along the direction within a step is at most this over the step.
	/// </summary>
	float PointMass(Vector3 point, Vector3 direction)
	{
		Vector3 r = point - _body.worldCenterOfMass, tensor = _body.inertiaTensor;
		Quaternion frame = _body.rotation * _body.inertiaTensorRotation;
		Vector3 local = Quaternion.Inverse(frame) * Vector3.Cross(r, direction);
		Vector3 turn = frame * new Vector3(local.x / tensor.x, local.y / tensor.y, local.z / tensor.z);
		return 1f / (1f / _body.mass + Vector3.Dot(Vector3.Cross(turn, r), direction)) / Mathf.Max(1, _wheels.Count);
	}
}
