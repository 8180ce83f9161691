/*
 * Moves a rigidbody that stands on a set of legs. UpdateLegs reads the machine's input into a
 * local movement vector and ticks the legs. PostUpdateLegs then applies height, damping, drag,
 * upright and turning forces per leg, plus a shared jump impulse, using that vector. Adding or
 * removing a leg recomputes each leg's mass share and the one-over-leg-count factor that splits
 * body-wide corrections between legs. The alignment-rectifier callbacks switch between normal
 * movement and a mode where input, recentering and ground probing are skipped and legs are held in
 * a rotating state with only collider 2 on. The first PostUpdateLegs call only marks the
 * controller initialized.
 */
using Simulation;
using Svelto.ES.Legacy;
using UnityEngine;

sealed class MechLegController : LegControllerBase, ComponentBase, IComponent
{
	float maxAutoRotate = 60.0f;
	/// <summary>
	/// Recenter angular acceleration in degrees per second squared; it is multiplied by dt and
	/// converted to radians before being applied as a velocity change.
	/// </summary>
	float autoRotateSpeed = 90.0f;
	/// <summary>
	/// Recentering runs for cooldown plus animation duration seconds after the last time any leg
	/// was held; during the animation part its strength fades linearly to zero.
	/// </summary>
	float forceRecenterCooldown = 1.0f;
	float forceRecenterAnimationDuration = 1.0f;
	IMachineControl machineControl;
	/// <summary>
	/// Per-axis input in the machine's local frame, each component -1, 0 or 1: x from
	/// horizontalAxis, y from moveUpwards/moveDown, z from forwardAxis.
	/// </summary>
	Vector3 localMovementForce;
	/// <summary>
	/// Real time of the last PostUpdateLegs in which some leg was held; AutoRecenterCube measures
	/// time without a held leg from it.
	/// </summary>
	float lastAutoRecenterTime;
	/// <summary>
	/// Body mass at the last UpdateMass; compared after rounding, so only changes that cross a
	/// whole-number rounding boundary redistribute mass.
	/// </summary>
	float lastMass;
	bool initialized;
	bool enableAlignmentRectifier = true;
	/// <summary>
	/// Requests a full jump: set after up has been held for more than 0.1 s while every leg can
	/// sync, and consumed in ApplyXZMovementForce.
	/// </summary>
	bool triggerLegSync;
	/// <summary>
	/// Requests a jump at half the average jump height: set when up is released after any nonzero
	/// hold while every leg can sync.
	/// </summary>
	bool triggerLegOverride;
	/// <summary>
	/// Seconds up has been held while not suspended, summed from Time.deltaTime and reset to zero
	/// on release.
	/// </summary>
	float sinceLastAllFall;
	Transform cubeRotation;
	/// <summary>
	/// Set to 1/actualDelta each step, so a speed multiplied by it and by mass becomes the force
	/// that produces that speed change over one step; with a step of 0.02 s it is 50.
	/// </summary>
	float massScale = 1.0f;
	/// <summary>
	/// One over the leg count, set in UpdateMass; each leg adds its own copy of body-wide
	/// corrections, so this share makes all legs together give one full correction. With 4 legs it
	/// is 0.25.
	/// </summary>
	float cachedInvMassScale;

	/// <summary>
	/// Body is the first Rigidbody found on the cube object or its children; inMachineId is stored
	/// as GroundLayers.
	/// </summary>
	public MechLegController(GameObject cubeObject, TargetViewRegistry settings, IMachineControl inMachineControl, int inMachineId) : base(cubeObject.GetComponentInChildren<Rigidbody>(), settings)
	{
		cubeRotation = Body.transform;
		machineControl = inMachineControl;
		GroundLayers = inMachineId;
	}

	/// <summary>
	/// The false flag gates input reading, recentering, ground and step probing and collider
	/// swapping. Movement is zeroed and every leg switches to its disabled collider set and
	/// rotating state.
	/// </summary>
	void ComponentBase.AlignmentRectifierStarted()
	{
		enableAlignmentRectifier = false;
		localMovementForce = Vector3.zero;
		for (int i = 0; i < Legs.Count; ++i)
		{
			DisableMovementForLeg(Legs[i]);
		}
	}

	/// <summary>
	/// Every leg is reset to collider 0 only; UpdateLegEnableDisable then chooses collider 0 or 1
	/// per leg on the next PostUpdateLegs.
	/// </summary>
	void ComponentBase.AlignmentRectifierEnded()
	{
		enableAlignmentRectifier = true;
		for (int i = 0; i < Legs.Count; ++i)
		{
			CubeMechLeg leg = Legs[i];
			EnableLegCollider(leg, 0, true);
			EnableLegCollider(leg, 1, false);
			EnableLegCollider(leg, 2, false);
		}
	}

	public override void AddLeg(CubeMechLeg leg)
	{
		// After the base add, mass and the per-leg share are recomputed for the new count. If the
		// rectifier is running, the new leg is disabled like the others so all legs stay in one
		// mode.
		base.AddLeg(leg);

		UpdateMass();
		EnableLegCollider(leg, 2, false);
		if (enableAlignmentRectifier == false)
		{
			DisableMovementForLeg(leg);
		}
	}

	public override void RemoveLeg(CubeMechLeg leg)
	{
		// Rebalances mass for the smaller count; once the last leg is gone, the update methods
		// return early.
		base.RemoveLeg(leg);

		UpdateMass();
	}

	public override void UpdateLegs(float actualFixedTime)
	{
		if (Legs.Count <= 0)
		{
			return;
		}
		// During rectification localMovementForce keeps its last value, which
		// AlignmentRectifierStarted set to zero.
		if (enableAlignmentRectifier)
		{
			GetPlayerInput();
		}
		TickLegs(actualFixedTime);
	}

	public override void PostUpdateLegs(float actualDelta)
	{
		if (Legs.Count <= 0)
		{
			return;
		}
		// The first call after legs exist only sets the flag and applies no forces.
		if (initialized == false)
		{
			initialized = true;
			return;
		}
		// massScale and the rounded mass check run before any force helper reads them. The jump
		// impulse is applied before the per-leg physics, and the collider swap runs last.
		massScale = 1.0f/actualDelta;
		UpdateMassIfChanged();
		ApplyXZMovementForce(actualDelta);
		if (enableAlignmentRectifier)
		{
			AutoRecenterCube(actualDelta);
		}
		for (int i = 0; i < Legs.Count; ++i)
		{
			UpdateLegPhysics(Legs[i], actualDelta);
		}
		if (enableAlignmentRectifier)
		{
			UpdateLegEnableDisable();
		}
	}

	public override void OnReset()
	{
		// Puts the body in the same suspended, all-legs-rotating state a jump starts, without the
		// upward impulse.
		IsSuspended = true;
		SyncLegVerticalVelocity();
	}

	/// <summary>
	/// A visible leg that is not held uses collider 1; a hidden leg or a held leg uses collider 0.
	/// </summary>
	void UpdateLegEnableDisable()
	{
		for (int i = 0; i < Legs.Count; ++i)
		{
			CubeMechLeg leg = Legs[i];
			if (leg.isHidden == false && leg.legData.GetHeld() == false)
			{
				EnableLegCollider(leg, 1, true);
				EnableLegCollider(leg, 0, false);
				continue;
			}
			EnableLegCollider(leg, 1, false);
			EnableLegCollider(leg, 0, true);
		}
	}

	/// <summary>
	/// Changing a collider lets Unity recompute the rigidbody's center of mass and inertia from its
	/// colliders. Those values are saved and written back, so collider swaps never shift the body's
	/// mass distribution. No call changes nothing when the collider is already in the requested
	/// state.
	/// </summary>
	void EnableLegCollider(CubeMechLeg leg, int colliderIndex, bool enabled)
	{
		if (leg.colliders[colliderIndex].enabled == enabled)
		{
			return;
		}
		var prevCenterOfMass = Body.centerOfMass;
		var prevInertiaTensor = Body.inertiaTensor;
		var prevInertiaRot = Body.inertiaTensorRotation;

		leg.colliders[colliderIndex].enabled = enabled;

		Body.centerOfMass = prevCenterOfMass;
		Body.inertiaTensor = prevInertiaTensor;
		Body.inertiaTensorRotation = prevInertiaRot;
	}

	void DisableMovementForLeg(CubeMechLeg leg)
	{
		// Leaves only collider 2 enabled and releases the leg into a rotating state.
		CubeMoveState legData = leg.legData;
		EnableLegCollider(leg, 0, false);
		EnableLegCollider(leg, 1, false);
		EnableLegCollider(leg, 2, true);
		ConfigureAnimationForLeg(legData);
	}

	void ConfigureAnimationForLeg(CubeMoveState legData)
	{
		legData.SetHeld(false);
		legData.IsRotating = true;
		// float.MaxValue keeps DistanceLimit above any target height, so checks such as
		// DistanceLimit < threshold in LegDownForceFromAngle stay false until a real value is
		// written.
		legData.DistanceLimit = float.MaxValue;
	}

	/// <summary>
	/// Per leg: refresh cached values, initialise on first use, choose standing or crouching
	/// spacing, then probe ground and step target. Probing happens only in normal mode, and the
	/// step probe only for upright legs. Velocity is updated and forces applied last.
	/// </summary>
	void UpdateLegPhysics(CubeMechLeg leg, float dt)
	{
		leg.UpdateCachedValues();
		if (leg.legData.IsMoving == false)
		{
			InitializeLegState(leg);
		}
		UpdateAnimationLegAngle(leg);
		if (enableAlignmentRectifier)
		{
			ProbeGroundBelow(leg);
			if (leg.legData.IsFlipped == false)
			{
				ProbeStepSurface(leg, dt);
				UpdateLegTarget(leg, dt);
			}
		}
		UpdateLegVelocity(leg, dt);
		ApplyLegForces(leg, dt);
	}

	/// <summary>
	/// Runs for each leg whose IsMoving is false. The force helpers dot StartPosition with leg axes
	/// and compare the results with speed limits, so it is zeroed with Drag. Both targets are
	/// anchored at the current foot IK position.
	/// </summary>
	void InitializeLegState(CubeMechLeg leg)
	{
		CubeMoveState legData = leg.legData;
		legData.IsMoving = true;
		legData.StartPosition = Vector3.zero;
		legData.Drag = 0.0f;
		legData.TargetPosition = legData.OriginPosition = leg.footIKTransform.position;
	}

	/// <summary>
	/// Starts from Spacing, the standing or crouching height. Visible legs use the ideal slide
	/// height instead. Otherwise, while some leg's graphics are Down past their drop start and this
	/// leg moves laterally above 0.1, the height drops by max bob height times the speed ratio, at
	/// most once. Example: lateral speed 2, max 4, max bob 0.2 gives 0.1 lower.
	/// </summary>
	float ComputeTargetHeight(CubeMechLeg leg)
	{
		CubeMoveState legData = leg.legData;
		float targetHeight = legData.Spacing;
		if (legData.IsVisible)
		{
			targetHeight = leg.movement.GetIdealSlideHeight();
		}
		else
		{
			for (int i = 0; i < Legs.Count; ++i)
			{
				CubeMechLeg otherLeg = Legs[i];
				if (otherLeg.legGraphics.GetScaledValue() > otherLeg.startOfDropTime && otherLeg.legGraphics.Down)
				{
					// right plus forward is not normalized, so this is the sum of the speeds along
					// both axes.
					float lateralSpeed = Vector3.Dot(legData.StartPosition, leg.right + leg.forward);
					if (Mathf.Abs(lateralSpeed) > 0.1f)
					{
						float speedRatio = Mathf.Abs(lateralSpeed) / leg.movement.GetMaxLateralSpeed();
						targetHeight -= leg.movement.GetMaxBobHeight() * speedRatio;
						break;
					}
				}
			}
		}
		return targetHeight;
	}

	/// <summary>
	/// Flipped legs receive no force. A grounded leg that is rotating, or any leg while the body is
	/// suspended, gets only the airborne torques.
	/// </summary>
	void ApplyLegForces(CubeMechLeg leg, float dt)
	{
		if (leg.legData.IsFlipped == false)
		{
			RotateLegToNeutralAngle(leg);
			Vector3 localMovement = GetLocalMovementDirection(leg);
			if (leg.legData.IsRotating == false && IsSuspended == false)
			{
				ApplyGroundedForces(leg, localMovement, dt);
			}
			else
			{
				ApplyAirborneForces(leg, localMovement, dt);
			}
		}
	}

	void ApplyGroundedForces(CubeMechLeg leg, Vector3 localMovement, float dt)
	{
		Vector3 force = Vector3.zero;
		Vector3 torque = Vector3.zero;
		CubeMoveState legData = leg.legData;
		// Legs that are not held add nothing here.
		if (legData.GetHeld())
		{
			Vector3 forcePoint = GetRigidbodyCenterOfMass(leg);
			float targetHeight = ComputeTargetHeight(leg);
			Vector3 heightDirection = ComputeHeightDirection(leg, targetHeight);
			force += LegDownForcetoCmCenter(leg, heightDirection);
			force += ComputeHeightDamping(leg, targetHeight);
			force += LegRisingThresholdTriggered(leg);
			force += LegDownForceFromAngle(leg);
			// Lateral drag, locked-position pull and bob are added only for legs that are neither
			// visible nor detached.
			if (legData.IsVisible == false && legData.IsDetached == false)
			{
				force += ComputeSideMovementDrag(leg, localMovement);
				force += ComputeUpwardsDrag(leg, localMovement);
				force += ComputeLateralDrag(leg);
				force += ComputeBobForce(leg, heightDirection, targetHeight);
			}
			torque += ComputeTwistCorrection(localMovement);
			Body.AddTorque(ComputeUprightTorque(leg), ForceMode.Impulse);
			Body.AddRelativeTorque(LegAngularVelocityCenter(leg, localMovement, dt), ForceMode.VelocityChange);
			// 85% of the force acts at the clamped point level with the center of mass, which adds
			// little tipping torque; the remaining 15% acts at the leg's own force point.
			Body.AddForceAtPosition(force * 0.85f, forcePoint);
			Body.AddForceAtPosition(force * 0.15f, leg.forcePoint);
			Body.AddTorque(torque);
		}
	}

	/// <summary>
	/// An airborne leg gets no height or drag force, only levelling toward world up and stick
	/// turning scaled by the in-air turn amount.
	/// </summary>
	void ApplyAirborneForces(CubeMechLeg leg, Vector3 localMovement, float dt)
	{
		Vector3 uprightTorque = ComputeUprightTorqueToward(Vector3.up);
		Body.AddTorque(uprightTorque, ForceMode.Impulse);
		Vector3 turnTorque = LegAngularVelocityCenter(leg, localMovement, dt);
		turnTorque *= leg.movement.GetInAirTurnAmount();
		Body.AddRelativeTorque(turnTorque, ForceMode.VelocityChange);
	}

	Vector3 ComputeUprightTorque(CubeMechLeg leg)
	{
		// The leg's Pivot vector tilts the target up direction away from world up.
		return ComputeUprightTorqueToward(leg.legData.Pivot + Vector3.up);
	}

	/// <summary>
	/// Corrects pitch and roll only, with no torque about the body's up axis. When targetUp equals
	/// the body's up, forward×up is left and right×up is forward, so both signed angles are zero.
	/// Any tilt turns each cross product away from its reference, and that angle drives a torque
	/// about the matching body axis.
	/// </summary>
	Vector3 ComputeUprightTorqueToward(Vector3 targetUp)
	{
		Vector3 forward = cubeRotation.forward;
		Vector3 right = cubeRotation.right;
		Vector3 left = -right;
		Vector3 forwardCross = Vector3.Cross(forward, targetUp);
		float forwardAngle = SignedAngle(left, forwardCross, forward);
		Vector3 rightCross = Vector3.Cross(right, targetUp);
		float rightAngle = SignedAngle(forward, rightCross, right);
		Vector3 forwardTorque = ComputeAxisTorque(forward, forwardAngle);
		Vector3 rightTorque = ComputeAxisTorque(right, rightAngle);
		return forwardTorque + rightTorque;
	}

	/// <summary>
	/// Proportional term angle times axis, minus 5% of the current spin about that axis as damping,
	/// then scaled by mass and the per-leg share. Example: 0.5 rad, no spin, mass 100, 4 legs gives
	/// 12.5 along the axis from each leg.
	/// </summary>
	Vector3 ComputeAxisTorque(Vector3 axis, float angle)
	{
		Vector3 torque = angle * axis;
		Vector3 axisVelocity = axis * Vector3.Dot(axis, Body.angularVelocity);
		torque -= axisVelocity * 0.05f;
		torque *= Body.mass;
		torque *= cachedInvMassScale;
		return torque;
	}

	/// <summary>
	/// Vector3.Angle is unsigned degrees from 0 to 180; the cross product's direction along axis
	/// gives the sign, and the result is in radians. Parallel vectors give a zero cross product and
	/// Mathf.Sign(0) is 1, so 180° comes out as +π.
	/// </summary>
	float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
	{
		float angle = Vector3.Angle(from, to);
		float sign = Mathf.Sign(Vector3.Dot(axis, Vector3.Cross(from, to)));
		angle *= sign * Mathf.Deg2Rad;
		return angle;
	}

	void GetPlayerInput()
	{
		// With no machine control the previous movement vector is kept, and only the jump timers
		// below run.
		if(machineControl != null)
		{
			localMovementForce = Vector3.zero;
			// update horizontal movement force
			if (machineControl.horizontalAxis > 0)
			{
				localMovementForce.x= 1.0f;
			}
			else if (machineControl.horizontalAxis < 0)
			{
				localMovementForce.x = -1.0f;
			}
			else
			{
				localMovementForce.x = 0;
			}

			// update vertical movement force
			if (machineControl.moveUpwards)
			{
				localMovementForce.y = 1.0f;
			}
			else if (machineControl.moveDown)
			{
				localMovementForce.y = -1.0f;
			}
			else
			{
				localMovementForce.y = 0;
			}

			// update forward/backward movement force
			if (machineControl.forwardAxis > 0)
			{
				localMovementForce.z = 1.0f;
			}
			else if (machineControl.forwardAxis < 0)
			{
				localMovementForce.z = -1.0f;
			}
			else
			{
				localMovementForce.z = 0;
			}

			// invert horizontal axis if moving in reverse
			if(localMovementForce.z < -0.5f)
			{
				localMovementForce.x = -localMovementForce.x;
			}
		}
		
		// Holding up while not suspended counts hold time and requests a full jump after 0.1 s. A
		// release after any hold requests a half jump if legs can sync, and resets the timer
		// either way.
		if(localMovementForce.y > 0.0f && IsSuspended == false)
		{
			sinceLastAllFall += Time.deltaTime;
			if(sinceLastAllFall > 0.1f && CanSync())
			{
				triggerLegSync = true;
			}
		}
		else if(localMovementForce.y <= 0.0f && IsSuspended == false)
		{
			if (sinceLastAllFall > 0)
			{
				if (CanSync())
				{
					triggerLegOverride = true;
				}
				sinceLastAllFall = 0;
			}
		}
		else
		{
			// Reached whenever the body is suspended. No jump is requested, and the suspension is
			// cleared on this input read.
			IsSuspended = false;
		}
	}

	/// <summary>
	/// True when no leg is rotating, visible or flipped, and also when there are no legs.
	/// </summary>
	bool CanSync()
	{
		for (int i = 0; i < Legs.Count; ++i)
		{
			CubeMoveState legData = Legs[i].legData;
			if (legData.IsRotating || legData.IsVisible || legData.IsFlipped)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Walks from the leg's force point toward the center of mass, at most supportRadius: a center
	/// 3 units away with radius 1 gives a point 1 unit toward it. The point is then moved along
	/// leg.up to the center's level, stored in updatedForcePoint and returned.
	/// </summary>
	Vector3 GetRigidbodyCenterOfMass(CubeMechLeg leg)
	{
		Vector3 recenteredCoord = Vector3.zero;
		Vector3 dirToCenterOfMass = Body.worldCenterOfMass - leg.forcePoint;
		var legSupportRadius = leg.supportRadius;

		if (dirToCenterOfMass.sqrMagnitude > legSupportRadius * legSupportRadius)
		{
			recenteredCoord = dirToCenterOfMass.normalized * legSupportRadius;
		}
		else
		{
			recenteredCoord = dirToCenterOfMass;
		}
		
		var worldCoord = leg.forcePoint + recenteredCoord;

		// Prevent wobble by projecting rigidbody position onto leg's up vector
		var deltaCoord = worldCoord - Body.worldCenterOfMass;
		worldCoord -= leg.up * Vector3.Dot(deltaCoord, leg.up);
		leg.updatedForcePoint = worldCoord;

		return worldCoord;
	}

	/// <summary>
	/// Maps input into the frame of the leg's face. Front gives (x,y,-z), Back (-x,y,z), Left
	/// (z,y,x) and Right (-z,y,-x). Forward input (0,0,1) becomes (0,0,-1), (0,0,1), (1,0,0) and
	/// (-1,0,0) respectively. Faces without a case pass input through unchanged.
	/// </summary>
	Vector3 GetLocalMovementDirection(CubeMechLeg leg)
	{
		Vector3 directionToApply = localMovementForce;
		
		switch(leg.legData.GetFace())
		{
			case CubeFace.Front:
				directionToApply = Vector3.Reflect(directionToApply, Vector3.forward);
				break;
			case CubeFace.Back:
				directionToApply = RotateDirection(directionToApply, 180, Vector3.up);
				directionToApply = Vector3.Reflect(directionToApply, Vector3.forward);
				break;
			case CubeFace.Left:
				directionToApply = RotateDirection(directionToApply, -90, Vector3.up);
				directionToApply = Vector3.Reflect(directionToApply, Vector3.right);
				break;
			case CubeFace.Right:
				directionToApply = RotateDirection(directionToApply, 90, Vector3.up);
				directionToApply = Vector3.Reflect(directionToApply, Vector3.right);
				break;
		}
		return directionToApply;
	}

	Vector3 RotateDirection(Vector3 dir, float degrees, Vector3 rotationAxis)
	{
		Quaternion rot = Quaternion.AngleAxis(degrees, rotationAxis);
		return rot * dir;
	}

	void UpdateAnimationLegAngle(CubeMechLeg leg)
	{
		CubeMoveState legData = leg.legData;

		// Crouch only while down is held and the leg is held. IsAttached marks the crouch, and
		// LegRisingThresholdTriggered then scales its speed threshold.
		if (localMovementForce.y < 0 && legData.GetHeld())
		{
			legData.Spacing = leg.movement.GetIdealCrouchingHeight();
			legData.IsAttached = true;
		}
		else
		{
			legData.Spacing = leg.movement.GetIdealHeight();
			legData.IsAttached = false;
		}
	}

	/// <summary>
	/// With components of -1, 0 or 1, the squared horizontal size is 0, 1 or 2, so the leg locks
	/// exactly when there is no x or z input. On locking, TargetPosition is kept as Offset, the
	/// anchor ComputeLateralDrag pulls toward; any horizontal input unlocks it.
	/// </summary>
	void RotateLegToNeutralAngle(CubeMechLeg leg)
	{
		CubeMoveState legData = leg.legData;
		Vector3 legHorizontalForce = localMovementForce;
		legHorizontalForce.y = 0.0f;

		if (legData.IsLocked == false)
		{
			if (legHorizontalForce.sqrMagnitude < 0.1f)
			{
				legData.IsLocked = true;
				legData.Offset = legData.TargetPosition;
			}
		}
		else
		{
			if (legHorizontalForce.sqrMagnitude >= 0.1f)
			{
				legData.IsLocked = false;
			}
		}
	}

	Vector3 LegDownForceFromAngle(CubeMechLeg leg)
	{
		Vector3 forceApplied = Vector3.zero;
		CubeMoveState legData = leg.legData;
		MechLegTuning movement = leg.movement;
		float halfMaxAngle = movement.GetIdealCrouchingHeight() - movement.GetIdealHeightRange() * 0.5f;
		float legDownOverride;

		legDownOverride = Vector3.Dot(legData.StartPosition, leg.down);
		
		// Applies only to a held leg below crouch height minus half the height range that is
		// moving along leg.down. The upward force, speed × massScale × mass × share, cancels that
		// downward speed within one step.
		if (legData.GetHeld() && legData.DistanceLimit < halfMaxAngle && legDownOverride > 0.0f)
		{
			forceApplied = leg.up * legDownOverride * massScale * Body.mass;
			forceApplied *= cachedInvMassScale;
		}
		return forceApplied;
	}

	Vector3 LegDownForcetoCmCenter(CubeMechLeg leg, Vector3 downForce)
	{
		// heightDirection is a unit up or down vector, a partial ramp or zero, so this force never
		// exceeds max upwards force.
		Vector3 force = leg.movement.GetMaxUpwardsForce() * downForce;
		return force;
	}

	/// <summary>
	/// Opposes speed along leg.up, clamped to ±max damping force. heightScale is 1 at the target
	/// and falls linearly to 0 at a full targetHeight away. Example: target 2 and DistanceLimit 2.5
	/// give a scale of 0.75.
	/// </summary>
	Vector3 ComputeHeightDamping(CubeMechLeg leg, float targetHeight)
	{
		Vector3 forceApplied = Vector3.zero;
		CubeMoveState legData = leg.legData;
		MechLegTuning movement = leg.movement;
		float upwardsSpeed = Vector3.Dot(legData.StartPosition, leg.up);
		float heightScale = 1.0f - 1.0f / targetHeight * Mathf.Clamp(Mathf.Abs(legData.DistanceLimit - targetHeight), 0.0f, targetHeight);
		float dampingForce = Mathf.Clamp(movement.GetUpwardsDampingForce() * upwardsSpeed, -movement.GetMaxDampingForce(), movement.GetMaxDampingForce());
		forceApplied = leg.down * dampingForce * heightScale;
		return forceApplied;
	}

	Vector3 ComputeBobForce(CubeMechLeg leg, Vector3 heightDirection, float targetHeight)
	{
		Vector3 forceApplied = Vector3.zero;
		CubeMoveState legData = leg.legData;
		MechLegTuning movement = leg.movement;
		float lateralSpeed = Vector3.Dot(legData.StartPosition, leg.right + leg.forward);
		// Bob force acts only when more than 0.2 from the target and moving laterally above 0.1,
		// and grows with lateral speed over max lateral speed.
		if (Mathf.Abs(targetHeight - legData.DistanceLimit) > 0.2f && Mathf.Abs(lateralSpeed) > 0.1f)
		{
			float speedRatio = Mathf.Abs(lateralSpeed) / movement.GetMaxLateralSpeed();
			forceApplied = movement.GetMaxBobForce() * speedRatio * heightDirection;
		}
		return forceApplied;
	}

	/// <summary>
	/// Full leg.up when more than one range below target, a linear ramp within a range, full
	/// leg.down when more than one range above, and zero exactly at target. Example: target 2,
	/// range 0.5 and DistanceLimit 1.8 give up × 0.4.
	/// </summary>
	Vector3 ComputeHeightDirection(CubeMechLeg leg, float targetHeight)
	{
		CubeMoveState legData = leg.legData;
		MechLegTuning movement = leg.movement;
		if (legData.DistanceLimit < targetHeight - movement.GetIdealHeightRange())
		{
			return leg.up;
		}
		if (legData.DistanceLimit < targetHeight)
		{
			return leg.up * (targetHeight - legData.DistanceLimit) / movement.GetIdealHeightRange();
		}
		if (legData.DistanceLimit > targetHeight + movement.GetIdealHeightRange())
		{
			return leg.down;
		}
		if (legData.DistanceLimit > targetHeight)
		{
			return leg.down * (legData.DistanceLimit - targetHeight) / movement.GetIdealHeightRange();
		}
		return Vector3.zero;
	}

	Vector3 LegRisingThresholdTriggered(CubeMechLeg leg)
	{
		CubeMoveState legData = leg.legData;
		MechLegTuning movement = leg.movement;
		Vector3 forceApplied = Vector3.zero;
		float timerThreshold = movement.GetMaxLateralSpeed();

		if (legData.IsAttached)
		{
			timerThreshold *= movement.GetCrouchingSpeedScale();
		}
		// Pushes against StartPosition when a held leg's Drag passes the threshold. The force
		// ramps from 0 at the threshold to full at max working speed, or is full at once if that
		// speed is not above the threshold. Example: threshold 4, max 6, Drag 5 gives 50%. A zero
		// StartPosition normalizes to zero and adds nothing.
		if (legData.GetHeld() && legData.Drag > timerThreshold)
		{
			float rampPercent = 1.0f;
			if (movement.GetMaxWorkingSpeed() > timerThreshold)
			{
				rampPercent = Mathf.Clamp01((legData.Drag - timerThreshold) / (movement.GetMaxWorkingSpeed() - timerThreshold));
			}

			forceApplied = -1.0f * legData.StartPosition.normalized * movement.GetMovingTooFastForce() * rampPercent;
		}
		return forceApplied;
	}

	void ApplyXZMovementForce(float dt)
	{
		int i, j;
		float prevGravity;
		float averageLegMoveSpeed;
		bool anyLegNotAvailable = false;
		bool allLegsHeldLongEnough = true;
		for (i = 0; i < Legs.Count; ++i)
		{
			CubeMoveState legData = Legs[i].legData;
			anyLegNotAvailable |= legData.IsRotating;
			allLegsHeldLongEnough &= legData.IsHeldLongEnough();
		}
		// A jump needs no leg rotating and every leg held long enough; until then a pending
		// request stays set.
		if (anyLegNotAvailable == false)
		{
			if (triggerLegSync || triggerLegOverride)
			{
				if (allLegsHeldLongEnough)
				{
					ToggleCubeLegSync();

					float totalLegMoveSpeed = 0;
					for (j = 0; j < Legs.Count; ++j)
					{
						totalLegMoveSpeed += Legs[j].movement.GetJumpHeight();
					}
					averageLegMoveSpeed = totalLegMoveSpeed / Legs.Count;
					if (triggerLegOverride)
					{
						averageLegMoveSpeed *= 0.5f;
					}
					// sqrt(2hg) is the launch speed that rises h under gravity, with h the average
					// JumpHeight, halved for a release jump. Example: h 2 and g 9.81 give about
					// 6.26.
					prevGravity = Mathf.Sqrt(2.0f * averageLegMoveSpeed * Physics.gravity.magnitude);
					// This angle equals the body's tilt from upright: within 70° the jump goes
					// straight up, beyond it along the body's up.
					if (Vector3.Angle(Vector3.down, -cubeRotation.up) < 70.0f)
					{
						Body.AddForce(Vector3.up * prevGravity, ForceMode.VelocityChange);
					}
					else
					{
						Body.AddForce(cubeRotation.up * prevGravity, ForceMode.VelocityChange);
					}
					triggerLegSync = false;
					triggerLegOverride = false;
				}
			}
		}
		else
		{
			if (IsSuspended == false)
			{
				// While some leg is rotating and the body is not suspended, LegSpeed counts down;
				// at zero, held legs leave the rotating state.
				LegSpeed -= dt;
				if (LegSpeed <= 0)
				{
					for (i = 0; i < Legs.Count; ++i)
					{
						CubeMoveState legData = Legs[i].legData;
						if (legData.GetHeld())
						{
							legData.IsRotating = false;
						}
					}
				}
			}
		}
	}

	void ToggleCubeLegSync()
	{
		IsSuspended = true;
		SyncLegVerticalVelocity();
	}

	void SyncLegVerticalVelocity()
	{
		// Restarts the countdown that ApplyXZMovementForce uses to end the rotating state.
		LegSpeed = StepThreshold;
		// Kick off falling animations
		for (int i = 0; i < Legs.Count; ++i)
		{
			CubeMechLeg leg = Legs[i];
			var legData = leg.legData;
			legData.IsRotating = true;
			leg.legGraphics.Stabilizing = true;
		}
	}

	/// <summary>
	/// Runs only while no leg is held and Body exists, and only within the cooldown-plus-animation
	/// window; it applies velocity changes that level pitch and roll. Any held leg resets the
	/// window's start time.
	/// </summary>
	void AutoRecenterCube(float dt)
	{
		bool anyLegGrounded = false;
		for (int i = 0; i < Legs.Count; ++i)
		{
			CubeMoveState legData = Legs[i].legData;
			if (legData.GetHeld())
			{
				anyLegGrounded = true;
				break;
			}
		}
		if (anyLegGrounded == false && Body != null)
		{
			float elapsedTime = Time.realtimeSinceStartup - lastAutoRecenterTime;
			if (elapsedTime < forceRecenterCooldown + forceRecenterAnimationDuration)
			{
				Vector3 torqueForce = new Vector3();
				// Rotate the rigidbody towards a positive y up angle if in the air or moving off axis
				Vector3 currentAngle = cubeRotation.localRotation.eulerAngles;
				currentAngle.y = 0;
				// Pitch/roll goes through 360 deg boundary, convert to -180/180
				if (currentAngle.x > 180.0f)
				{
					currentAngle.x -= 360.0f;
				}
				if (currentAngle.z > 180.0f)
				{
					currentAngle.z -= 360.0f;
				}
				// Get angular movement force in same space as machine rotation
				Vector3 currentAngularMvt = Quaternion.Inverse(cubeRotation.rotation) * (Body.angularVelocity * Mathf.Rad2Deg);
				currentAngularMvt.y = 0;
				
				Vector3 rotationBuffer = -currentAngle;
				Vector3 outputScales = Vector3.zero;
				float autoRotateBoost = autoRotateSpeed;
				if (elapsedTime > forceRecenterCooldown)
				{
					// Example: cooldown 1, duration 1 and elapsed 1.5 give a boost of 90 × 0.5 =
					// 45.
					autoRotateBoost *= 1.0f - Mathf.Clamp01((elapsedTime - forceRecenterCooldown) / forceRecenterAnimationDuration);
				}
				// Look-ahead time: 60 / 90 ≈ 0.67 s at full boost, growing as the boost fades.
				float frameRate = maxAutoRotate / autoRotateBoost;
				Vector3 rotationScalar = currentAngularMvt;
				// Index 1, yaw, is skipped, so only pitch and roll get torque.
				for (int i = 0; i < 3; ++i)
				{
					if (i != 1)
					{
						outputScales[i] = frameRate;
						rotationScalar[i] *= outputScales[i];
						if (Mathf.Abs(rotationScalar[i]) > Mathf.Abs(rotationBuffer[i]))
						{
							// If the spin, projected over the look-ahead time, would pass level,
							// brake against the spin.
							torqueForce[i] = -autoRotateBoost * dt * Mathf.Sign(currentAngularMvt[i]);
						}
						else
						{
							// Otherwise accelerate toward level while spin is below the boost, or
							// brake once it is above.
							torqueForce[i] = -autoRotateBoost * dt * Mathf.Sign(Mathf.Abs(currentAngularMvt[i]) - autoRotateBoost) * Mathf.Sign(rotationBuffer[i]);
						}
					}
				}
				Body.AddRelativeTorque(torqueForce * Mathf.Deg2Rad, ForceMode.VelocityChange);
			}
		}
		else
		{
			lastAutoRecenterTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// If the yaw rate exceeds max turn rate, pushes against the whole angular velocity. Otherwise
	/// it turns about body up when stick x is beyond ±0.1. The result is degrees converted to
	/// radians per step, split by the per-leg share.
	/// </summary>
	Vector3 LegAngularVelocityCenter(CubeMechLeg leg, Vector3 localMvt, float dt)
	{
		MechLegTuning movement = leg.movement;
		Vector3 upwardsVelocity = Vector3.zero;
		Vector3 angularDir = Vector3.zero;
		float angularMvt = Vector3.Dot(Body.angularVelocity, Vector3.up) * Mathf.Rad2Deg;

		// going fast on the y axis, spin away from that direction
		if (Mathf.Abs(angularMvt) > movement.GetMaxTurnRate())
		{
			angularDir = Body.angularVelocity.normalized * (movement.GetTurnAcceleration() * -1.0f);
		}
		// flicked stick right, rotate around up
		else if (localMvt.x > 0.1f)
		{
			angularDir = cubeRotation.up * movement.GetTurnAcceleration();
		}
		else if (localMvt.x < -0.1f)
		{
			angularDir = -(cubeRotation.up * movement.GetTurnAcceleration());
		}

		upwardsVelocity = angularDir * dt * Mathf.Deg2Rad;
		upwardsVelocity *= cachedInvMassScale;
		return upwardsVelocity;
	}

	Vector3 ComputeTwistCorrection(Vector3 localMovement)
	{
		Vector3 torqueCorrection = Vector3.zero;
		Vector3 angularVelocity = Body.angularVelocity;
		float twistVelocity = Vector3.Dot(cubeRotation.up, angularVelocity);
		// Acts only with no turn input and measurable twist about body up. The twist is scaled by
		// -2 and Deg2Rad, turned into torque through the inertia tensor in its own frame, then
		// multiplied by massScale to act within one step.
		if (Mathf.Abs(localMovement.x) < 0.1f && Mathf.Abs(twistVelocity) > 0.01f)
		{
			Quaternion worldInertiaRot = cubeRotation.rotation * Body.inertiaTensorRotation;
			twistVelocity *= -2.0f;
			torqueCorrection += worldInertiaRot * Vector3.Scale(Body.inertiaTensor,
				Quaternion.Inverse(worldInertiaRot) * (cubeRotation.up * twistVelocity * Mathf.Deg2Rad));
			torqueCorrection *= massScale;
		}
		return torqueCorrection;
	}

	/// <summary>
	/// Positive z input pushes along leg.back and negative along leg.forward, each scaled by the
	/// input size.
	/// </summary>
	Vector3 ComputeSideMovementDrag(CubeMechLeg leg, Vector3 localMovement)
	{
		Vector3 dragForce = Vector3.zero;
		if (localMovement.z > 0.1f)
		{
			dragForce += ComputeSideDrag(leg, leg.back, leg.movement.GetMaxLateralForce(), Mathf.Abs(localMovement.z));
		}
		else if (localMovement.z < -0.1f)
		{
			dragForce += ComputeSideDrag(leg, leg.forward, leg.movement.GetMaxLateralForce(), Mathf.Abs(localMovement.z));
		}
		return dragForce;
	}

	/// <summary>
	/// Without z input, damps speed along leg.forward; without x input, damps speed along leg.left.
	/// </summary>
	Vector3 ComputeUpwardsDrag(CubeMechLeg leg, Vector3 localMovement)
	{
		Vector3 dragForce = Vector3.zero;
		if (localMovement.z < 0.1f && localMovement.z > -0.1f)
		{
			dragForce += ComputeFixedDrag(leg, leg.forward, leg.movement.GetLateralDampForce());
		}
		if (localMovement.x < 0.1f && localMovement.x > -0.1f)
		{
			dragForce += ComputeFixedDrag(leg, leg.left, leg.movement.GetLateralDampForce());
		}
		return dragForce;
	}

	Vector3 ComputeSideDrag(CubeMechLeg leg, Vector3 dir, float multiplier, float mag)
	{
		float dirMag = Vector3.Dot(dir, leg.legData.StartPosition);
		// Full force when not moving along dir, zero at max lateral speed, and reversed above it.
		// Example: speed 2 along dir with max 4 gives half of max lateral force.
		float result = Mathf.Clamp(1.0f - dirMag / leg.movement.GetMaxLateralSpeed(), -1.0f, 1.0f);
		float dragStrength = result * multiplier * mag;
		Vector3 dragForce = dir * dragStrength;
		return dragForce;
	}

	Vector3 ComputeFixedDrag(CubeMechLeg leg, Vector3 dir, float multiplier)
	{
		MechLegTuning movement = leg.movement;
		float dirMag = Vector3.Dot(leg.legData.StartPosition, dir);
		float dragStrength = Mathf.Clamp(multiplier * dirMag, -movement.GetMaxDampingForce(), movement.GetMaxDampingForce());
		// Opposes the speed along dir, clamped to ±max damping force.
		Vector3 dragForce = -dir * dragStrength;
		return dragForce;
	}

	Vector3 ComputeLateralDrag(CubeMechLeg leg)
	{
		CubeMoveState legData = leg.legData;
		Vector3 dragForce = Vector3.zero;
		// While locked, pulls the leg back toward the Offset anchor. The right and forward parts
		// of Offset minus position are divided by validLegRadius and scaled by max stopped force.
		// Example: 0.5 to the right with radius 2 gives 0.25 × max stopped force along right.
		if (legData.IsLocked)
		{
			float rotationRadius = 1.0f / leg.validLegRadius;
			float dragRight = Vector3.Dot(leg.right, legData.Offset - leg.position);
			float dragRightForce = dragRight * rotationRadius;
			float dragForward = Vector3.Dot(leg.forward, legData.Offset - leg.position);
			float dragForwardForce = dragForward * rotationRadius;
			dragForce = (leg.right * dragRightForce + leg.forward * dragForwardForce) * leg.movement.GetMaxStoppedForce();
		}
		return dragForce;
	}
	
	void UpdateMassIfChanged()
	{
		if (Mathf.RoundToInt(Body.mass) != Mathf.RoundToInt(lastMass))
		{
			UpdateMass();
		}
	}

	/// <summary>
	/// Sets the share to one over the leg count and stores an equal slice of body mass in each
	/// leg's Speed. Example: mass 120 with 4 legs gives 30 each and a share of 0.25.
	/// </summary>
	void UpdateMass()
	{
		if (Body != null)
		{
			cachedInvMassScale = 1.0f / Legs.Count;
			lastMass = Body.mass;
			float massPerLeg = lastMass / Legs.Count;
			for (int i = 0; i < Legs.Count; ++i)
			{
				CubeMoveState legData = Legs[i].legData;
				legData.Speed = massPerLeg;
			}
		}
	}
}
