/*
 * Drives a rotor-lifted machine's rigidbody each physics step from the movement flags held by the
 * base driver. Stats of the down-facing rotors are summed and mostly averaged whenever a level-up
 * or rotor change raises a flag. The radial center under those rotors is rebuilt once a second.
 * Each physics step zeroes the lift, drag and torque accumulators and lets the height, drift,
 * strafe, turn and level steps add acceleration times a mass to them. All three are then applied
 * to the body, while the other rotors push the body directly at their own positions.
 */
using Simulation;
using Svelto.ES.Legacy;
using System;
using UnityEngine;

internal sealed class HoverController : MachineDriver, ComponentBase, ILevelUpReceiver, IComponent
{
	/// <summary>
	/// Counts down by dt each physics step; at zero the radial center and tip tilt are rebuilt and
	/// it restarts at one second, so with dt 0.02 that is every 50 steps.
	/// </summary>
	private float _behaviourResetTimer;

	private SwayController _swayController;

	private Transform _tf;

	private float _currentDriftSpeed;

	/// <summary>
	/// Set by LevelUp and OnRotorsChanged and cleared by the next Tick or PhysicsTick, which
	/// rebuilds every rotor stat at that point.
	/// </summary>
	private bool _doEverythingOnLevelUp;

	/// <summary>
	/// Together with _lastFramePosition, lets SetGroundedState spot the step on which a descent
	/// stops.
	/// </summary>
	private bool _descendingLastFrame;

	private Vector3 _lastFramePosition;

	/// <summary>
	/// Sum over down-facing rotors of carrying mass times hover diminishing returns; lift is
	/// computed for at most this much mass.
	/// </summary>
	private float _maxCarryingMass;

	/// <summary>
	/// From here to _minHoverRatio the values are averaged over the down-facing rotors, except the
	/// two radii, which stay as sums; turn, level, drift-angle and tilt values are converted to
	/// radians.
	/// </summary>
	private float _heightMaxChangeSpeed;

	private float _heightAcceleration;

	private float _strafeAcceleration;

	private float _strafeMaxSpeed;

	private float _turnAcceleration;

	private float _turnMaxRate;

	private float _turnTangentalAcceleration;

	private float _turnTangentalMaxSpeed;

	private float _levelAcceleration;

	private float _levelMaxRate;

	private float _driftAcceleration;

	private float _driveMaxSpeed;

	private float _driftMaxSpeedAngle;

	private float _rotorRadius;

	private float _zeroTiltRadius;

	private float _tiltDegrees;

	private float _movementTilt;

	private float _bankTilt;

	private float _fullHoverAngle;

	private float _minHoverAngle;

	private float _minHoverRatio;

	/// <summary>
	/// Body mass capped at _maxCarryingMass; _hoverForce below is this mass times the tilt lift
	/// ratio, and both are used to turn accelerations into forces.
	/// </summary>
	private float _effectiveMass;

	private float _hoverForce;

	/// <summary>
	/// Body height times _ceilingHeightModifier, refreshed on each rotor step and handed to the
	/// sway controller by the later steps.
	/// </summary>
	private float _currentHeight;

	/// <summary>
	/// Mean horizontal offset of the down-facing rotors from the center of mass, each divided by
	/// its forcePointScale, then shifted back by the center of mass.
	/// </summary>
	private Vector3 _radialCenter;

	/// <summary>
	/// Accumulators zeroed at the start of each PhysicsTick and applied to the body at its end.
	/// </summary>
	private Vector3 _liftForce;

	private Vector3 _dragForce;

	private Vector3 _torque;

	/// <summary>
	/// Offset at which lift is applied; nonzero only when the radial center lies beyond
	/// _rotorRadius.
	/// </summary>
	private Vector3 _forcePointOffset;

	private Vector3 _centerOfMass;

	private Vector3 _gravity;

	/// <summary>
	/// Pitch and roll in radians that the level step steers toward, taken from _inputTilt plus,
	/// when airborne, _centerTilt.
	/// </summary>
	private Vector3 _targetTilt = Vector3.zero;

	private Vector3 _driftVelocity = Vector3.zero;

	private Vector3 _centerTilt = Vector3.zero;

	private Vector3 _inputTilt = Vector3.zero;

	/// <summary>
	/// Starts landed, so no center tilt is added until some movement key clears it.
	/// </summary>
	private bool _landed = true;

	/// <summary>
	/// Starts at 1 so heights are unscaled before the first stat pass; afterwards it is the average
	/// over all rotors.
	/// </summary>
	private float _ceilingHeightModifier = 1f;

	/// <summary>
	/// Mean squared horizontal rotor distance from the center of mass, each term at least 1; it
	/// multiplies the turn and level torques.
	/// </summary>
	private float _rotorDistanceSqScale = 1f;

	/// <summary>
	/// Cleared while an alignment rectifier runs; input is then zeroed and no rotor forces are
	/// applied.
	/// </summary>
	private bool _inputLookEnabled = true;

	public HoverController(GameObject entityViewObject, SwayController swayController) : base(entityViewObject)
	{
		_swayController = swayController;
		// The transform used for orientation is taken from the rigidbody found here, not from the
		// entity view object.
		MachineControl = entityViewObject.GetComponentInChildren<MachineInputWrapper>();
		VehicleBody = entityViewObject.GetComponentInChildren<Rigidbody>();
		_tf = VehicleBody.GetComponent<Transform>();
		FetchGameConstants();
	}

	public void AlignmentRectifierStarted()
	{
		_inputLookEnabled = false;
	}

	public void AlignmentRectifierEnded()
	{
		_inputLookEnabled = true;
	}

	public float ScaleByHeightModifier(float value)
	{
		// After a stat pass with no rotors at all the modifier is 0, so this then returns 0 for
		// any value.
		return value * _ceilingHeightModifier;
	}

	public void LevelUp(OverclockerLevelData _)
	{
		// The overclocker data is not read; only the full recompute is requested.
		_doEverythingOnLevelUp = true;
	}

	public override void Tick(float dt)
	{
		// Does nothing without a body or with no rotors; otherwise the input tilt is rebuilt each
		// frame from the flags after the base tick.
		if (!(VehicleBody == null) && (DownFacingRotors.Count != 0 || OtherRotors.Count != 0))
		{
			base.Tick(dt);
			if (_doEverythingOnLevelUp)
			{
				EverythingOnPlayerUpdate();
			}
			CalculateInputTilt();
		}
	}

	public override void PhysicsTick(float dt)
	{
		if (VehicleBody == null)
		{
			return;
		}
		// Runs before the flagged recompute, which rebuilds the tip center again from fresh stats
		// when both happen on one step.
		TickBehaviourResetTimer(dt);
		base.PhysicsTick(dt);
		if (_doEverythingOnLevelUp)
		{
			EverythingOnPlayerUpdate();
		}
		SetGroundedState();
		// Zeroed first so each step applies only the forces computed during that step.
		_liftForce = Vector3.zero;
		_torque = Vector3.zero;
		_dragForce = Vector3.zero;
		if (_inputLookEnabled)
		{
			// Without down-facing rotors only the rotor velocities are tracked, which the no-input
			// check in ApplyThrusterForces reads.
			if (DownFacingRotors.Count > 0)
			{
				CalculateAccelerationsFromRotors(dt);
			}
			else
			{
				UpdateRotorVelocities(dt);
			}
			if (OtherRotors.Count > 0)
			{
				ApplyThrusterForces(dt);
			}
			// Adds drag into _dragForce; thruster forces were already applied directly to the
			// body.
			ApplyVelocitiesToRigidbody(dt);
			// Lift acts at the center of mass moved by the body-rotated force point offset, so an
			// off-center rotor layout also makes lift tilt the body.
			Vector3 position = VehicleBody.worldCenterOfMass + _tf.rotation * _forcePointOffset;
			VehicleBody.AddForceAtPosition(_liftForce, position);
			VehicleBody.AddForce(_dragForce);
			VehicleBody.AddTorque(_torque);
		}
	}

	private void TickBehaviourResetTimer(float dt)
	{
		_behaviourResetTimer -= dt;
		if (_behaviourResetTimer <= 0f)
		{
			EverythingOnRadialCenterUpdate();
			CalculateRadialTipCenter();
			_behaviourResetTimer = 1f;
		}
	}

	protected override void ReadMachineInput()
	{
		if (_inputLookEnabled)
		{
			base.ReadMachineInput();
			return;
		}
		// With input disabled every movement flag is forced false, so landing, tilt, strafe and
		// thrusters all see no input.
		MoveUp = false;
		MoveDown = false;
		MoveRight = false;
		MoveLeft = false;
		MoveForward = false;
		MoveBackward = false;
	}

	private void FetchGameConstants()
	{
		_gravity = Physics.gravity;
	}

	/// <summary>
	/// _landed becomes true on the first step a descent stops while down is held, and any other
	/// movement key clears it; holding only down, or nothing, keeps the previous state.
	/// </summary>
	private void SetGroundedState()
	{
		Vector3 position = VehicleBody.position;
		float num = position.y - _lastFramePosition.y;
		bool flag = num < 0f;
		if (_descendingLastFrame && !flag && MoveDown)
		{
			_landed = true;
		}
		else if (MoveUp || MoveRight || MoveLeft || MoveForward || MoveBackward)
		{
			_landed = false;
		}
		_descendingLastFrame = flag;
		_lastFramePosition = position;
	}

	/// <summary>
	/// Forward and back add to x as movement, and right and left add to z as bank. A single rotor
	/// also moves sideways by tilting, so right and left then count twice. Each direction is
	/// normalized, so for a single rotor forward plus right gives about 0.707 of the movement tilt
	/// on both x and z; opposite keys cancel to zero.
	/// </summary>
	private void CalculateInputTilt()
	{
		Vector3 movementDirection = Vector3.zero;
		Vector3 bankDirection = Vector3.zero;
		bool moving = false;
		bool banking = false;
		bool singleRotor = DownFacingRotors.Count == 1;
		bool anyRotor = DownFacingRotors.Count > 0;
		if (MoveForward)
		{
			movementDirection += Vector3.right;
			moving = true;
		}
		if (MoveBackward)
		{
			movementDirection += Vector3.left;
			moving = true;
		}
		if (singleRotor)
		{
			if (MoveRight)
			{
				movementDirection += Vector3.back;
				moving = true;
			}
			if (MoveLeft)
			{
				movementDirection += Vector3.forward;
				moving = true;
			}
		}
		if (anyRotor)
		{
			if (MoveRight)
			{
				bankDirection += Vector3.back;
				banking = true;
			}
			if (MoveLeft)
			{
				bankDirection += Vector3.forward;
				banking = true;
			}
		}
		_inputTilt = Vector3.zero;
		if (moving)
		{
			_inputTilt += movementDirection.normalized * _movementTilt;
		}
		if (banking)
		{
			_inputTilt += bankDirection.normalized * _bankTilt;
		}
	}

	private void CalculateAccelerationsFromRotors(float dt)
	{
		if (DownFacingRotors.Count > 0)
		{
			// Order matters: hover force must exist before the steps that scale by _hoverForce,
			// and drift runs before strafe, which reads _currentDriftSpeed and _driftVelocity.
			_targetTilt = _inputTilt;
			if (!_landed)
			{
				// Center tilt is only added when airborne, so a landed machine levels to the input
				// tilt alone.
				_targetTilt += _centerTilt;
			}
			_currentHeight = VehicleBody.position.y * _ceilingHeightModifier;
			CalculateHoverForce();
			UpdateRotorVelocities(dt);
			CalculateHeightAccelerations(dt);
			DetermineSpeedContributionsFromAngle(dt);
			CalculateStrafeAccelerations(dt);
			CalculateTurnAccelerations(dt);
			CalculateLevelAccelerations(dt);
		}
	}

	/// <summary>
	/// Lift ratio is 1 up to the full-hover angle. Between the two angles it falls linearly from 1
	/// to the minimum ratio, and past the minimum angle it is the minimum ratio. For example, with
	/// angles 0.2 and 0.6 rad and a minimum ratio of 0, a tilt of 0.4 gives a ratio of 0.5.
	/// </summary>
	private void CalculateHoverForce()
	{
		float dot = Vector3.Dot(_tf.up, Vector3.up);
		float angle = Mathf.Acos(dot);
		// A body tilted past 90 degrees folds back, e.g. 2.8 rad becomes about 0.34 rad, so an
		// inverted body gets lift as if nearly upright.
		if (angle > (float)Math.PI / 2f)
		{
			angle = Mathf.Abs((float)Math.PI - angle);
		}
		float ratio = 1f;
		if (angle > _fullHoverAngle)
		{
			ratio = _minHoverRatio;
			if (angle > _fullHoverAngle && angle < _minHoverAngle)
			{
				ratio = Mathf.Lerp(1f, _minHoverRatio, (angle - _fullHoverAngle) / (_minHoverAngle - _fullHoverAngle));
			}
		}
		// Lift cancels gravity for at most the capped mass, so any mass above the cap is not held
		// up.
		_effectiveMass = Mathf.Min(_maxCarryingMass, VehicleBody.mass);
		_hoverForce = ratio * _effectiveMass;
	}

	private void UpdateRotorVelocities(float dt)
	{
		_centerOfMass = VehicleBody.centerOfMass;
		for (int i = 0; i < DownFacingRotors.Count; i++)
		{
			UpdateRotorVelocity(dt, DownFacingRotors[i]);
		}
		for (int j = 0; j < OtherRotors.Count; j++)
		{
			UpdateRotorVelocity(dt, OtherRotors[j]);
		}
	}

	private void UpdateRotorVelocity(float dt, CubeRotor rotor)
	{
		Vector3 position = rotor.CachedTransform.position;
		Vector3 localPosition = rotor.CachedTransform.localPosition;
		// Finite differences against the positions stored on the previous call; dt must be
		// nonzero.
		rotor.rotorData.LocalVelocity = (localPosition - rotor.rotorData.LocalPosition) / dt;
		rotor.rotorData.LocalPosition = localPosition;
		rotor.rotorData.worldVelocity = (position - rotor.rotorData.WorldPosition) / dt;
		rotor.rotorData.WorldPosition = position;
	}

	/// <summary>
	/// Each other rotor pushes along its up axis. With input the sign comes from the key matching
	/// its face; without input it may still push against its own motion or the body's yaw. Body
	/// speed along the push direction, clamped to 0..maxVelocity, goes to the curve interpolator
	/// with maxVelocity as its range to give a speed factor.
	/// </summary>
	private void ApplyThrusterForces(float dt)
	{
		float rotorFacing;
		Vector3 velocity = VehicleBody.velocity;
		for (int i = 0; i < OtherRotors.Count; i++)
		{
			CubeRotor rotor = OtherRotors[i];
			Vector3 up = rotor.CachedTransform.up;
			bool hasInput = RotorFacingInput(rotor.rotorData.face, out rotorFacing);
			bool worksWithoutInput = false;
			if (!hasInput)
			{
				worksWithoutInput = RotorCanWorkWithoutInput(rotor, rotor.rotorData.face, up, out rotorFacing, dt);
			}
			if (hasInput || worksWithoutInput)
			{
				Vector3 position = rotor.CachedTransform.position;
				float speedFactor = CurveInterpolator.ComputeInterpolation(Mathf.Clamp(Vector3.Dot(velocity, up * rotorFacing), 0f, rotor.maxVelocity), rotor.maxVelocity, InterpollationCurve.SharpInverseSquare);
				Vector3 force = up * rotorFacing * rotor.forceMagnitude * speedFactor * rotor.propDiminishingReturns.diminishingReturnsValue;
				// Passed through the sway controller at this rotor's scaled height and applied at
				// the rotor, so an off-center rotor also turns the body.
				force = _swayController.ApplyHeightOffset(force, position.y * _ceilingHeightModifier);
				VehicleBody.AddForceAtPosition(force, position);
			}
		}
	}

	protected override void OnRotorsChanged()
	{
		// Handled like a level-up: stats are rebuilt on the next tick, not here.
		_doEverythingOnLevelUp = true;
	}

	private void EverythingOnPlayerUpdate()
	{
		// Diminishing-return scales come first because CalculateRotorStats multiplies by them, and
		// the tip center needs the new radii, tilt and drive speed.
		_doEverythingOnLevelUp = false;
		CalculateDiminishingReturnsScalers();
		CalculateRotorStats();
		CalculateRadialTipCenter();
	}

	/// <summary>
	/// Every stat is zeroed and then summed. With no down-facing rotors the hover stats, radii and
	/// _rotorDistanceSqScale stay 0. Two rotors with turnAcceleration 90 and 30 give (120 / 2) ×
	/// π/180 ≈ 1.047 rad/s².
	/// </summary>
	private void CalculateRotorStats()
	{
		int count = DownFacingRotors.Count;
		int count2 = OtherRotors.Count;
		_centerOfMass = VehicleBody.centerOfMass;
		_ceilingHeightModifier = 0f;
		_maxCarryingMass = 0f;
		_heightMaxChangeSpeed = 0f;
		_heightAcceleration = 0f;
		_strafeAcceleration = 0f;
		_strafeMaxSpeed = 0f;
		_turnAcceleration = 0f;
		_turnMaxRate = 0f;
		_turnTangentalAcceleration = 0f;
		_turnTangentalMaxSpeed = 0f;
		_levelAcceleration = 0f;
		_levelMaxRate = 0f;
		_driftAcceleration = 0f;
		_driveMaxSpeed = 0f;
		_driftMaxSpeedAngle = 0f;
		_rotorRadius = 0f;
		_zeroTiltRadius = 0f;
		_tiltDegrees = 0f;
		_movementTilt = 0f;
		_bankTilt = 0f;
		_fullHoverAngle = 0f;
		_minHoverAngle = 0f;
		_minHoverRatio = 0f;
		_rotorDistanceSqScale = 0f;
		_radialCenter = Vector3.zero;
		for (int i = 0; i < count; i++)
		{
			CubeRotor motor = DownFacingRotors[i];
			Vector3 localPosition = motor.CachedTransform.localPosition;
			_ceilingHeightModifier += motor.ceilingHeightModifier;
			_maxCarryingMass += motor.maxCarryingMass * motor.hoverDiminishingReturns.diminishingReturnsValue;
			_heightMaxChangeSpeed += motor.heightMaxChangeSpeed;
			_heightAcceleration += motor.heightAcceleration;
			_strafeAcceleration += motor.strafeAcceleration;
			_strafeMaxSpeed += motor.strafeMaxSpeed;
			_turnAcceleration += motor.turnAcceleration;
			_turnMaxRate += motor.turnMaxRate;
			_turnTangentalAcceleration += motor.turnTangentalAcceleration;
			_turnTangentalMaxSpeed += motor.turnTangentalMaxSpeed;
			_levelAcceleration += motor.levelAcceleration;
			_levelMaxRate += motor.levelMaxRate;
			_driftAcceleration += motor.driftAcceleration;
			_driveMaxSpeed += motor.driveMaxSpeed;
			_driftMaxSpeedAngle += motor.driftMaxSpeedAngle;
			_rotorRadius += motor.rotorRadius * motor.rotorRadiusExpansion.diminishingReturnsValue;
			_zeroTiltRadius += motor.zeroTiltRadius * motor.rotorRadiusExpansion.diminishingReturnsValue;
			_tiltDegrees += motor.tiltDegrees;
			_movementTilt += motor.movementTilt;
			_bankTilt += motor.bankTilt;
			_fullHoverAngle += motor.fullHoverAngle;
			_minHoverAngle += motor.minHoverAngle;
			_minHoverRatio += motor.minHoverRatio;
			// Only the horizontal offset counts, and each squared distance counts as at least 1,
			// so a rotor right under the center of mass still adds 1 to the scale.
			Vector3 vector = localPosition - _centerOfMass;
			vector.y = 0f;
			_rotorDistanceSqScale += Mathf.Max(vector.sqrMagnitude, 1f);
			_radialCenter += vector / motor.forcePointScale;
		}
		for (int j = 0; j < count2; j++)
		{
			CubeRotor thruster = OtherRotors[j];
			_ceilingHeightModifier += thruster.ceilingHeightModifier;
		}
		if (count > 0)
		{
			float num = 1f / count;
			_heightMaxChangeSpeed *= num;
			_heightAcceleration *= num;
			_strafeAcceleration *= num;
			_strafeMaxSpeed *= num;
			_turnAcceleration *= num * ((float)Math.PI / 180f);
			_turnMaxRate *= num * ((float)Math.PI / 180f);
			_turnTangentalAcceleration *= num;
			_turnTangentalMaxSpeed *= num;
			_levelAcceleration *= num * ((float)Math.PI / 180f);
			_levelMaxRate *= num * ((float)Math.PI / 180f);
			_driftAcceleration *= num;
			_driveMaxSpeed *= num;
			_driftMaxSpeedAngle *= num * ((float)Math.PI / 180f);
			_tiltDegrees *= num * ((float)Math.PI / 180f);
			_movementTilt *= num * ((float)Math.PI / 180f);
			_bankTilt *= num * ((float)Math.PI / 180f);
			_fullHoverAngle *= num * ((float)Math.PI / 180f);
			_minHoverAngle *= num * ((float)Math.PI / 180f);
			_minHoverRatio *= num;
			_rotorDistanceSqScale *= num;
			_radialCenter *= num;
			_radialCenter += _centerOfMass;
		}
		// Averaged over every rotor, e.g. 1.0 and 0.5 for two down-facing rotors plus 0.6 for
		// another rotor give 2.1 / 3 = 0.7.
		if (count + count2 > 0)
		{
			float num2 = 1f / (count + count2);
			_ceilingHeightModifier *= num2;
		}
	}

	/// <summary>
	/// Rebuilds only the radial center and distance scale, with the same rules as
	/// CalculateRotorStats, so a moved center of mass is picked up without touching the other
	/// stats.
	/// </summary>
	private void EverythingOnRadialCenterUpdate()
	{
		int count = DownFacingRotors.Count;
		_centerOfMass = VehicleBody.centerOfMass;
		_rotorDistanceSqScale = 0f;
		_radialCenter = Vector3.zero;
		for (int i = 0; i < count; i++)
		{
			CubeRotor motor = DownFacingRotors[i];
			Vector3 localPosition = motor.CachedTransform.localPosition;
			Vector3 vector = localPosition - _centerOfMass;
			vector.y = 0f;
			_rotorDistanceSqScale += Mathf.Max(vector.sqrMagnitude, 1f);
			_radialCenter += vector / motor.forcePointScale;
		}
		if (count > 0)
		{
			float num = 1f / count;
			_rotorDistanceSqScale *= num;
			_radialCenter *= num;
			_radialCenter += _centerOfMass;
		}
	}

	private void CalculateDiminishingReturnsScalers()
	{
		// Each scaler is given the size of its own group, with down-facing and other rotors
		// counted separately.
		int count = DownFacingRotors.Count;
		for (int i = 0; i < count; i++)
		{
			CubeRotor motor = DownFacingRotors[i];
			motor.hoverDiminishingReturns.CalculateDiminishingReturnsScale(count);
			motor.rotorRadiusExpansion.CalculateDiminishingReturnsScale(count);
		}
		int count2 = OtherRotors.Count;
		for (int j = 0; j < count2; j++)
		{
			CubeRotor thruster = OtherRotors[j];
			thruster.propDiminishingReturns.CalculateDiminishingReturnsScale(count2);
		}
	}

	/// <summary>
	/// Outside _rotorRadius the lift point shifts to the offset and no tilt is set. Between the two
	/// radii a center tilt and a drift are set instead. Inside _zeroTiltRadius all three stay zero.
	/// </summary>
	private void CalculateRadialTipCenter()
	{
		_forcePointOffset = Vector3.zero;
		_centerTilt = Vector3.zero;
		_driftVelocity = Vector3.zero;
		Vector3 centerOfMass = VehicleBody.centerOfMass;
		int count = DownFacingRotors.Count;
		if (count > 0)
		{
			Vector3 vector = _radialCenter - centerOfMass;
			vector.y = 0f;
			float magnitude = vector.magnitude;
			if (magnitude > _rotorRadius)
			{
				_forcePointOffset = vector;
			}
			else if (magnitude > _zeroTiltRadius)
			{
				// The offset's share of the rotor radius, e.g. 0.3 of 0.6 gives half the max drive
				// speed.
				float scale = Mathf.Clamp01(magnitude / _rotorRadius);
				Quaternion rotation = Quaternion.FromToRotation(vector, Vector3.up);
				// _tiltDegrees is already in radians, so dividing by π/2 gives the fraction of a
				// right angle, e.g. 0.1745 rad gives about 0.111; the rotation's euler angles are
				// wrapped to −180..180 degrees and scaled by it.
				float num = _tiltDegrees / ((float)Math.PI * 2f / 4f);
				Vector3 vector2 = rotation.eulerAngles;
				for (int i = 0; i < 3; i++)
				{
					if (vector2[i] > 180f)
					{
						vector2[i] -= 360f;
					}
				}
				_centerTilt = vector2 * ((float)Math.PI / 180f) * num;
				// Drift points from the radial center back toward the center of mass.
				_driftVelocity = (-vector).normalized * _driveMaxSpeed * scale;
			}
		}
	}

	/// <summary>
	/// With up or down held, the target vertical speed is the current one plus or minus
	/// _heightMaxChangeSpeed; with neither it is 0. It is capped by the sway-adjusted limit and the
	/// sway at this height is added. The change toward it is limited to _heightAcceleration, e.g.
	/// speed 2, up held, max 3 and acceleration 2 give target 5 and an acceleration of 2.
	/// </summary>
	private void CalculateHeightAccelerations(float dt)
	{
		Vector3 zero = Vector3.zero;
		float num = 0f;
		float num2 = 0f;
		if (MoveUp)
		{
			num = 1f;
			num2 = 1f;
		}
		else if (MoveDown)
		{
			num = -1f;
			num2 = 1f;
		}
		float num7 = VehicleBody.velocity.y;
		// The ceiling modifier is already applied to this value in
		// CalculateAccelerationsFromRotors.
		float height = _currentHeight;
		float num9 = _swayController.ApplyHeightOffset(_heightMaxChangeSpeed, height);
		float num8 = _swayController.GetSwayAtHeight(height);
		float num10 = num2 * num7 + num * _heightMaxChangeSpeed;
		if (num10 > num9)
		{
			num10 = num9;
		}
		num10 += num8;
		float num11 = num10 - num7;
		float num12 = Mathf.Min(_heightAcceleration, Mathf.Abs(num11)) * Mathf.Sign(num11);
		zero = Vector3.up * num12;
		Debug.DrawRay(VehicleBody.worldCenterOfMass, zero, Color.magenta);
		// Gravity points down, so subtracting it adds an upward term that holds the capped mass
		// against gravity; the sum times _hoverForce becomes lift.
		zero -= _gravity;
		Vector3 vector = zero * _hoverForce;
		_liftForce += vector;
	}

	/// <summary>
	/// Drift speed grows linearly with body tilt up to _driftMaxSpeedAngle, e.g. tilt 0.1 of 0.2
	/// rad with max speed 4 gives 2. It points along the tilted up axis, flattened in body space.
	/// Only x and z are pushed, and only toward a drift component above 0.01 not yet reached. The
	/// push is capped at _driftAcceleration and scaled by _effectiveMass.
	/// </summary>
	private void DetermineSpeedContributionsFromAngle(float dt)
	{
		Vector3 up = _tf.up;
		Quaternion rotation = _tf.rotation;
		float num = Vector3.Angle(Vector3.up, up) * ((float)Math.PI / 180f);
		up.y = 0f;
		up = Quaternion.Inverse(rotation) * up;
		up.y = 0f;
		_currentDriftSpeed = _driveMaxSpeed * Mathf.Clamp01(num / _driftMaxSpeedAngle);
		_driftVelocity = up.normalized * _currentDriftSpeed;
		Vector3 vector = Vector3.zero;
		Vector3 vector2 = Quaternion.Inverse(rotation) * VehicleBody.velocity;
		Vector3 vector3 = _driftVelocity - vector2;
		for (int i = 0; i < 3; i += 2)
		{
			float num3 = _driftVelocity[i];
			float num4 = vector3[i];
			if (Mathf.Abs(num3) > 0.01f && Mathf.Abs(num4) > 0f && Mathf.Sign(num4) == Mathf.Sign(num3))
			{
				// Takes the smaller of the drift and the remaining gap, e.g. drift 2 with gap 0.5
				// gives 0.5.
				vector[i] = Mathf.Min(num3, num4);
			}
		}
		if (vector.sqrMagnitude > _driftAcceleration * _driftAcceleration)
		{
			vector = vector.normalized * _driftAcceleration;
		}
		Vector3 vector4 = rotation * vector * _effectiveMass;
		vector4.y = 0f;
		_liftForce += vector4;
	}

	/// <summary>
	/// Works in a yaw-only frame built from the flattened forward axis, and keys add
	/// _strafeAcceleration per axis; sideways keys count only for a single rotor.
	/// </summary>
	private void CalculateStrafeAccelerations(float dt)
	{
		float forceScale = _hoverForce;
		Vector3 flatForward = _tf.forward;
		flatForward.y = 0f;
		Quaternion toLocal = Quaternion.FromToRotation(flatForward, Vector3.forward);
		Vector3 localVelocity = toLocal * VehicleBody.velocity;
		localVelocity.y = 0f;
		Vector3 acceleration = Vector3.zero;
		if (MoveForward)
		{
			acceleration += Vector3.forward * _strafeAcceleration;
		}
		if (MoveBackward)
		{
			acceleration += Vector3.back * _strafeAcceleration;
		}
		if (DownFacingRotors.Count == 1)
		{
			if (MoveRight)
			{
				acceleration += Vector3.right * _strafeAcceleration;
			}
			if (MoveLeft)
			{
				acceleration += Vector3.left * _strafeAcceleration;
			}
		}
		// With no key and some horizontal speed it brakes with _effectiveMass. Where drift shares
		// the velocity's sign, the brake is dropped below the drift speed and scaled near it, e.g.
		// drift 2 at speed 3 keeps half the brake.
		if (acceleration.sqrMagnitude < 0.01f && localVelocity.sqrMagnitude > 0.01f)
		{
			Vector3 brakeDirection = localVelocity.normalized;
			Vector3 driftDifference = _driftVelocity - localVelocity;
			for (int i = 0; i < 3; i += 2)
			{
				if (Mathf.Sign(_driftVelocity[i]) == Mathf.Sign(localVelocity[i]))
				{
					if (Mathf.Abs(_driftVelocity[i]) > localVelocity[i] * Mathf.Sign(_driftVelocity[i]))
					{
						brakeDirection[i] = 0f;
					}
					else if (driftDifference[i] > 0f - Mathf.Abs(_driftVelocity[i]))
					{
						brakeDirection[i] *= Mathf.Abs(driftDifference[i]) / Mathf.Abs(_driftVelocity[i]);
					}
				}
			}
			acceleration = -brakeDirection * _strafeAcceleration;
			forceScale = _effectiveMass;
		}
		Vector3 resultingVelocity = localVelocity + acceleration;
		// Acceleration is cut back so the resulting speed stays under the strafe max plus the
		// current drift speed.
		float maxSpeed = _strafeMaxSpeed + _currentDriftSpeed;
		if (resultingVelocity.sqrMagnitude > maxSpeed * maxSpeed)
		{
			acceleration = resultingVelocity.normalized * maxSpeed - localVelocity;
		}
		Vector3 worldAcceleration = Quaternion.Inverse(toLocal) * acceleration;
		Vector3 force = _swayController.ApplyHeightOffset(worldAcceleration * forceScale, _currentHeight);
		_liftForce += force;
	}

	/// <summary>
	/// Needs at least two down-facing rotors. Keys add yaw acceleration about body up. A step that
	/// would exceed _turnMaxRate is replaced by the change that reaches the max rate in the current
	/// spin direction. With no key it brakes the spin by up to _turnAcceleration using
	/// _effectiveMass. The torque is acceleration × _rotorDistanceSqScale × mass.
	/// </summary>
	private void CalculateTurnAccelerations(float dt)
	{
		if (DownFacingRotors.Count <= 1)
		{
			return;
		}
		Vector3 up = _tf.up;
		float num = _hoverForce;
		float num2 = Vector3.Dot(VehicleBody.angularVelocity, up);
		float num3 = 0f;
		if (MoveRight)
		{
			num3 += _turnAcceleration;
		}
		if (MoveLeft)
		{
			num3 -= _turnAcceleration;
		}
		if (Mathf.Abs(num2 + num3 * dt) > _turnMaxRate)
		{
			num3 = _turnMaxRate * Mathf.Sign(num2) - num2;
		}
		if (num3 == 0f && Mathf.Abs(num2) > 0.01f)
		{
			num3 = (0f - Mathf.Min(_turnAcceleration, Mathf.Abs(num2))) * Mathf.Sign(num2);
			num = _effectiveMass;
		}
		Vector3 vector = up * num3;
		Vector3 vector2 = _swayController.ApplyHeightOffset(vector * _rotorDistanceSqScale * num, _currentHeight);
		_torque += vector2;
	}

	/// <summary>
	/// Levels pitch and roll toward _targetTilt using local euler angles wrapped to ±180 degrees.
	/// On each axis it counters the spin when the spin exceeds _levelMaxRate or the predicted spin
	/// exceeds the remaining error. Otherwise it accelerates toward the target by at most
	/// _levelAcceleration or error/dt. For spin 1 and acceleration 2 the prediction is 1 × 1.5 / 2
	/// = 0.75, so an error of 0.5 brakes.
	/// </summary>
	private void CalculateLevelAccelerations(float dt)
	{
		Quaternion rotation = _tf.rotation;
		Vector3 angularAcceleration = Vector3.zero;
		Vector3 currentTilt = _tf.localRotation.eulerAngles;
		currentTilt.y = 0f;
		if (currentTilt.x > 180f)
		{
			currentTilt.x -= 360f;
		}
		if (currentTilt.z > 180f)
		{
			currentTilt.z -= 360f;
		}
		currentTilt *= (float)Math.PI / 180f;
		Vector3 localAngularVelocity = Quaternion.Inverse(rotation) * VehicleBody.angularVelocity;
		localAngularVelocity.y = 0f;
		Vector3 tiltDifference = _targetTilt - currentTilt;
		float accelerationRatio = localAngularVelocity.magnitude / _levelAcceleration;
		Vector3 predicted = localAngularVelocity;
		for (int i = 0; i < 3; i += 2)
		{
			predicted[i] *= (accelerationRatio + 1f) * 0.5f;
			float angularSpeed = Mathf.Abs(localAngularVelocity[i]);
			float tiltError = Mathf.Abs(tiltDifference[i]);
			if (tiltError > 0.01f || angularSpeed > 0.01f)
			{
				if (angularSpeed > _levelMaxRate)
				{
					angularAcceleration[i] = 0f - localAngularVelocity[i];
				}
				else if (Mathf.Abs(predicted[i]) > tiltError)
				{
					angularAcceleration[i] = 0f - localAngularVelocity[i];
				}
				else
				{
					angularAcceleration[i] = Mathf.Min(_levelAcceleration, tiltError / dt) * Mathf.Sign(tiltDifference[i]);
				}
			}
		}
		float maxAcceleration = _levelAcceleration;
		if (angularAcceleration.sqrMagnitude > maxAcceleration * maxAcceleration)
		{
			angularAcceleration = angularAcceleration.normalized * maxAcceleration;
		}
		Vector3 worldAcceleration = rotation * angularAcceleration;
		Vector3 torque = _swayController.ApplyHeightOffset(worldAcceleration * _rotorDistanceSqScale * _hoverForce, _currentHeight);
		_torque += torque;
	}

	private void ApplyVelocitiesToRigidbody(float dt)
	{
		// Every rotor adds drag from the body's overall speed and direction.
		float num = VehicleBody.velocity.magnitude;
		Vector3 normalized = VehicleBody.velocity.normalized;
		for (int i = 0; i < DownFacingRotors.Count; i++)
		{
			AddResistanceForces(DownFacingRotors[i], num, normalized);
		}
		for (int j = 0; j < OtherRotors.Count; j++)
		{
			AddResistanceForces(OtherRotors[j], num, normalized);
		}
	}

	private void AddResistanceForces(CubeRotor rotor, float absoluteSpeed, Vector3 velocityDirection)
	{
		// Below dragStartSpeed there is no drag. Within the next dragCurveSpan the curve is
		// sampled at 0..1. Past it the drag rises linearly from dragCurveForce. E.g. start 10,
		// span 5, slope 2, force 100 and speed 20 give t = 1 and 3 × 100 = 300 against the motion.
		if (!(absoluteSpeed <= rotor.dragStartSpeed))
		{
			float num = 0f;
			float num2 = absoluteSpeed - rotor.dragStartSpeed;
			if (num2 > rotor.dragCurveSpan)
			{
				float num3 = num2 - rotor.dragCurveSpan;
				float t = num3 / rotor.dragCurveSpan;
				float num4 = 1f + t * rotor.dragCurveSlope;
				num = num4 * rotor.dragCurveForce;
			}
			else
			{
				float t2 = num2 / rotor.dragCurveSpan;
				float num5 = rotor.dragCurve.Evaluate(t2);
				num = num5 * rotor.dragCurveForce;
			}
			_dragForce += -velocityDirection * num;
		}
	}

	/// <summary>
	/// Returns +1 when the key for the rotor's face is held and −1 for the opposite key, the first
	/// winning if both are held; an unlisted face or no key gives false with +1.
	/// </summary>
	private bool RotorFacingInput(CubeFace face, out float rotorFacing)
	{
		bool flag = false;
		bool flag2 = false;
		switch (face)
		{
		case CubeFace.Up:
			flag = MoveUp;
			flag2 = MoveDown;
			break;
		case CubeFace.Down:
			flag = MoveDown;
			flag2 = MoveUp;
			break;
		case CubeFace.Front:
			flag = MoveForward;
			flag2 = MoveBackward;
			break;
		case CubeFace.Back:
			flag = MoveBackward;
			flag2 = MoveForward;
			break;
		case CubeFace.Right:
			flag = MoveRight;
			flag2 = MoveLeft;
			break;
		case CubeFace.Left:
			flag = MoveLeft;
			flag2 = MoveRight;
			break;
		}
		if (flag)
		{
			rotorFacing = 1f;
			return true;
		}
		if (flag2)
		{
			rotorFacing = -1f;
			return true;
		}
		rotorFacing = 1f;
		return false;
	}

	/// <summary>
	/// Without input a rotor pushes against its own velocity along its axis when above 0.01, e.g.
	/// +0.5 gives −1; otherwise it counters any body yaw rate above 0.01, whatever its face.
	/// </summary>
	private bool RotorCanWorkWithoutInput(CubeRotor rotor, CubeFace face, Vector3 forwardOfFace, out float rotorFacing, float dt)
	{
		float num = Vector3.Dot(rotor.rotorData.worldVelocity, forwardOfFace);
		if (Mathf.Abs(num) > 0.01f)
		{
			rotorFacing = (0f - Mathf.Sign(num));
			return true;
		}
		Vector3 vector = Quaternion.Inverse(_tf.rotation) * VehicleBody.angularVelocity;
		if (Mathf.Abs(vector.y) > 0.01f)
		{
			rotorFacing = (0f - Mathf.Sign(vector.y));
			return true;
		}
		rotorFacing = 1f;
		return false;
	}
}
