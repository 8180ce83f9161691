/*
 * Lifts a rigidbody to a hover height and turns it upright over a given duration, then keeps it
 * under control until it is released. The constructor measures the collider bounds. StartHover
 * arms Engage, which the next UpdateHeight call runs: it sets up a distance damper and an angle
 * damper, turns off gravity, and hands later calls to CorrectBuggy. CorrectBuggy sets the velocity
 * and angular velocity from the damper outputs plus the player's steering. When both dampers
 * report settled, a downward pull replaces the target height and collisions are forwarded with the
 * elapsed time, which only AccumulateTime advances.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class HoverController2
{
	private Vector3 moveDirection;                  //input from the user
	private float currentFrontRearForce;
	private float currentLeftRightTorque;
	private float pitchForceModifier;
	private float rollTorqueModifier;
	private Vector3 centerOfMass;
	private bool uprightCorrectionStarted;
	private bool isCorrecting;
	private Rigidbody rigidbody;                    //rigidbody of buggy
	private float hoverDuration;
	private float springSetPoint;
	private MotionDamper equilibriumDistanceWillpower;
	private MovementDamper equilibriumAngleWillpower;
	private float buggySize;
	private float elapsedTime;
	private bool previousUseGravity;
	/// <summary>
	/// Starts at 2 in Engage, one for the distance damper and one for the angle damper; the
	/// correction finishes when it reaches 0.
	/// </summary>
	private int pendingSettles;
	private float halfDuration;
	private AlignmentRectifierCollisionDetection collisionDetector;
	/// <summary>
	/// Holds the current per-step function: NoUpdate before StartHover and after Release, Engage
	/// for exactly one step, and CorrectBuggy after that.
	/// </summary>
	private Action<float> updateImpl;
	private bool released = true;
	private Action<float> onCollision = delegate { };

	public HoverController2(Rigidbody rb)
	{
		updateImpl = NoUpdate;
		this.rigidbody = rb;
		// The bounds must be measured here, because CalculateModifiers and every hover step depend
		// on buggySize and centerOfMass.
		CalculateBuggySize();
		collisionDetector = rigidbody.gameObject.AddComponent<AlignmentRectifierCollisionDetection>();
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddCollisionListener(Action<float> value)
	{
		onCollision += value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveCollisionListener(Action<float> value)
	{
		onCollision -= value;
	}

	public void StartHover(float duration)
	{
		// CalculateModifiers divides by this duration, so a duration of 0 makes both modifiers
		// infinite.
		hoverDuration = duration;
		CalculateModifiers();
		updateImpl = Engage;
		uprightCorrectionStarted = false;
		isCorrecting = true;
		released = false;
	}

	public void AccumulateTime(float deltaTime)
	{
		elapsedTime += deltaTime;
	}

	public void UpdateHeight(float deltaTime)
	{
		updateImpl(deltaTime);
	}

	public Vector3 GetCenterOffset()
	{
		return centerOfMass;
	}

	public float GetRadius()
	{
		return buggySize;
	}

	public void ResetInputDirection()
	{
		moveDirection = Vector3.zero;
	}

	/// <summary>
	/// Input adds up along each axis, so MoveForward followed by MoveBack leaves z at 0 until
	/// ResetInputDirection.
	/// </summary>
	public void MoveForward()
	{
		moveDirection += Vector3.forward;
	}

	public void MoveRight()
	{
		moveDirection += Vector3.right;
	}

	public void MoveBack()
	{
		moveDirection -= Vector3.forward;
	}

	public void MoveLeft()
	{
		moveDirection -= Vector3.right;
	}

	private void CalculateModifiers()
	{
		// Example: a buggySize of 2 with a duration of 4 gives a pitch modifier of 1 and a roll
		// modifier of π/4.
		pitchForceModifier = 2f * buggySize / hoverDuration;
		rollTorqueModifier = Mathf.PI / hoverDuration;
	}

	// calculate buggy points a to b distance;
	private void CalculateBuggySize()
	{
		Collider[] colliders = rigidbody.GetComponentsInChildren<Collider>();
		if (colliders.Length > 0)
		{
			Bounds rootBounds = new Bounds(Vector3.zero, Vector3.zero);
			for (int i = 0; i < colliders.Length; i++)
			{
				Collider col = colliders[i];
				if (col.gameObject.layer != PhysicsLayers.ExcludedColliders)
				{
					// The first non-excluded collider replaces the zero-size starting bounds
					// instead of being encapsulated, so the world origin is never pulled into the
					// box.
					if (rootBounds.size.sqrMagnitude > 0)
					{
						rootBounds.Encapsulate(col.bounds);
					}
					else
					{
						rootBounds = col.bounds;
					}
				}
			}

			// Half the diagonal of the box: a 2×2×2 box gives center minus min of (1,1,1), which
			// is about 1.73. If every collider is excluded, the bounds stay zero, the size is 0
			// and the center is the world origin expressed in local space.
			this.buggySize = (rootBounds.center - rootBounds.min).magnitude;
			this.centerOfMass = rigidbody.transform.InverseTransformPoint(rootBounds.center);
		}
		else
		{
			centerOfMass = Vector3.zero;
			buggySize = 0f;
		}
	}

	private void Engage(float deltaTime)
	{
		Vector3 centerOfMassWorld = rigidbody.transform.TransformPoint(centerOfMass);
		Vector3 hoverTarget = centerOfMassWorld + Vector3.up * (buggySize * 1.05f);
		RaycastHit hit;
		// Casts upward up to 10 sizes; a ceiling closer than the 1.05-size target becomes the
		// target instead.
		if (Physics.SphereCast(centerOfMassWorld, buggySize, Vector3.up, out hit, 10f * buggySize, PhysicsLayers.zxr))
		{
			Vector3 ceiling = centerOfMassWorld + Vector3.up * hit.distance;
			if (ceiling.y < hoverTarget.y)
			{
				hoverTarget = ceiling;
			}
		}

		halfDuration = hoverDuration * 0.5f;
		Vector3 offset = centerOfMassWorld - hoverTarget;
		// Example: a duration of 4 gives a half duration of 2, so an offset of 3 yields 3/1.5 = 2
		// per second. A duration of 1 divides by zero, and a duration below 1 makes the speed
		// negative.
		float maxSpeed = offset.magnitude / (halfDuration - 0.5f);

		// The damper is created on the first hover and reused on later ones, with only its speed
		// and anchor refreshed.
		if (equilibriumDistanceWillpower == null)
		{
			equilibriumDistanceWillpower = new MotionDamper(maxSpeed, 0.25f, deltaTime);
		}
		equilibriumDistanceWillpower.SetMaxSpeed(maxSpeed);
		springSetPoint = hoverTarget.y;
		equilibriumDistanceWillpower.SetAnchorPosition(hoverTarget);
		// This listener is registered again on each Engage and is removed inside
		// OnDistanceSettled.
		equilibriumDistanceWillpower.AddSettledListener(OnDistanceSettled);

		// The angle damper first aims at the current up direction; StartUprightCorrection
		// retargets it to world up later.
		SetupAngleDamper(rigidbody.transform.up, deltaTime, hoverDuration * 0.25f);

		elapsedTime = 0f;
		previousUseGravity = rigidbody.useGravity;
		rigidbody.useGravity = false;
		pendingSettles = 2;

		// Runs one correction immediately, so the engage step also applies forces.
		CorrectBuggy(deltaTime);
		updateImpl = CorrectBuggy;
	}

	private void NoUpdate(float deltaTime)
	{
	}

	private Vector3 GetMovingLongitudinalForceModifier(float deltaTime)
	{
		float targetForce = moveDirection.z * pitchForceModifier;
		float influence = equilibriumDistanceWillpower.GetDecayFactor();

		// Exponential smoothing toward the target: with influence×deltaTime equal to 0.1, a
		// current of 0 and a target of 1, it becomes 0.1 and then 0.19.
		currentFrontRearForce = (currentFrontRearForce * (1 - influence * deltaTime)) + (targetForce * influence * deltaTime);

		return rigidbody.transform.forward * currentFrontRearForce;
	}

	private Vector3 GetMovingLateralTorqueModifier(float deltaTime)
	{
		float targetTorque = moveDirection.x * rollTorqueModifier;
		float influence = equilibriumDistanceWillpower.GetDecayFactor();

		currentLeftRightTorque = (currentLeftRightTorque * (1 - influence * deltaTime)) + (targetTorque * influence * deltaTime);

		return rigidbody.transform.up * currentLeftRightTorque;
	}

	private void CorrectBuggy(float deltaTime)
	{
		Vector3 finalForceCorrection = Vector3.zero;
		Vector3 finalTorque = Vector3.zero;
		Vector3 centerOfMassWorld = rigidbody.transform.TransformPoint(centerOfMass);

		if (isCorrecting)
		{
			if (!uprightCorrectionStarted)
			{
				// Upright correction begins as soon as the sphere clears the ground, or once the
				// elapsed time passes half the duration.
				if (!Physics.CheckSphere(centerOfMassWorld, buggySize, PhysicsLayers.GroundMask))
				{
					uprightCorrectionStarted = true;
					StartUprightCorrection(Vector3.up);
				}
				else if (elapsedTime > halfDuration)
				{
					uprightCorrectionStarted = true;
					StartUprightCorrection(Vector3.up);
				}
			}

			// The anchor keeps the current x and z, so the spring pulls only toward the set
			// height.
			Vector3 springDistanceSetPoint = new Vector3(centerOfMassWorld.x, springSetPoint, centerOfMassWorld.z);
			equilibriumDistanceWillpower.SetAnchorPosition(springDistanceSetPoint);
			finalForceCorrection = equilibriumDistanceWillpower.GetSpringForce(centerOfMassWorld);
			finalTorque = equilibriumAngleWillpower.ComputeRotationStep(rigidbody.transform.up, rigidbody.transform.forward);
		}
		else
		{
			// After correction ends, an anchor 10 sizes below the body pulls it down instead of
			// holding it at height.
			equilibriumDistanceWillpower.SetAnchorPosition(centerOfMassWorld - Vector3.up * (buggySize * 10f));
			finalForceCorrection = equilibriumDistanceWillpower.GetSpringForce(centerOfMassWorld);
		}

		// Only the vertical part of the velocity is fed to the damper.
		Vector3 velocity = rigidbody.velocity;
		velocity.x = 0f;
		velocity.z = 0f;

		finalForceCorrection = equilibriumDistanceWillpower.ComputeNextPosition(finalForceCorrection, velocity, deltaTime);

		Vector3 rectificationForce = GetMovingLongitudinalForceModifier(deltaTime);
		rectificationForce.y = 0f;
		finalForceCorrection += rectificationForce;

		// Removes the spin around the body's own up axis, so yaw is left undamped.
		Vector3 angularVelocity = rigidbody.angularVelocity - rigidbody.transform.up * Vector3.Dot(rigidbody.angularVelocity, rigidbody.transform.up);

		finalTorque = equilibriumAngleWillpower.Damp(finalTorque, angularVelocity, deltaTime);
		finalTorque += GetMovingLateralTorqueModifier(deltaTime);

		// A VelocityChange of target minus current sets the velocity to the target outright,
		// regardless of mass; torque is handled the same way on the next line.
		rigidbody.AddForce(finalForceCorrection - rigidbody.velocity, ForceMode.VelocityChange);
		rigidbody.AddTorque(finalTorque - rigidbody.angularVelocity, ForceMode.VelocityChange);
	}

	private void SetupAngleDamper(Vector3 target, float deltaTime, float timeToSpendCorrecting)
	{
		float angleToTarget = Vector3.Angle(rigidbody.transform.up, target);
		angleToTarget = angleToTarget * Mathf.PI / 180f;

		// Degrees are converted to radians, and the speed never drops below π/4 rad/s.
		float maxSpeed = Mathf.Max(angleToTarget / timeToSpendCorrecting, Mathf.PI / 4f);

		if (equilibriumAngleWillpower == null)
		{
			equilibriumAngleWillpower = new MovementDamper(maxSpeed, 0.25f, deltaTime);
		}
		equilibriumAngleWillpower.SetMaxSpeed(maxSpeed);
		equilibriumAngleWillpower.SetReferenceUp(target);
	}

	private void StartUprightCorrection(Vector3 target)
	{
		// Example: a duration of 4 and an elapsed time of 1 give 1.5 seconds; a 90° tilt then
		// needs (π/2)/1.5 ≈ 1.05 rad/s. The floor of 0.25 avoids dividing by zero or a negative
		// number.
		float remainingTime = hoverDuration * 0.75f - elapsedTime - 0.5f;
		remainingTime = Mathf.Max(remainingTime, 0.25f);

		float angleToTarget = Vector3.Angle(rigidbody.transform.up, target);
		angleToTarget = angleToTarget * Mathf.PI / 180f;

		float maxSpeed = angleToTarget / remainingTime;

		equilibriumAngleWillpower.SetReferenceUp(Vector3.up);
		equilibriumAngleWillpower.SetMaxSpeed(maxSpeed);
		equilibriumAngleWillpower.SetReferenceUp(target);
		equilibriumAngleWillpower.AddSettledListener(OnAngleSettled);
	}

	/// <summary>
	/// If the distance damper settles first, upright correction is started here if it has not begun
	/// yet.
	/// </summary>
	private void OnDistanceSettled()
	{
		equilibriumDistanceWillpower.RemoveSettledListener(OnDistanceSettled);
		pendingSettles--;
		if (pendingSettles == 0)
		{
			FinishCorrection();
		}
		else if (!uprightCorrectionStarted)
		{
			uprightCorrectionStarted = true;
			StartUprightCorrection(Vector3.up);
		}
	}

	private void OnAngleSettled()
	{
		equilibriumAngleWillpower.RemoveSettledListener(OnAngleSettled);
		pendingSettles--;
		if (pendingSettles == 0)
		{
			FinishCorrection();
		}
	}

	private void FinishCorrection()
	{
		// Switching this flag to false makes CorrectBuggy use its downward-pull branch and stop
		// computing angle steps.
		isCorrecting = false;
		collisionDetector.enabled = true;
		collisionDetector.OnCollisionDetected += OnCollisionDetected;
	}

	public bool IsReleased()
	{
		return released;
	}

	public void Release()
	{
		// Undoes FinishCorrection's subscription and restores the gravity setting saved in Engage.
		collisionDetector.enabled = false;
		collisionDetector.OnCollisionDetected -= OnCollisionDetected;
		updateImpl = NoUpdate;
		rigidbody.useGravity = previousUseGravity;
		released = true;
	}

	private void OnCollisionDetected()
	{
		onCollision(elapsedTime);
	}
}
