/*
 * Runs a wheeled machine's wheel physics: drive and brake torque, steering, overspeed drag,
 * friction and suspension springs. Initialize collects the wheels, hover blades and aerofoils
 * under the body and joins the ticker, doing nothing when there are no wheels. Each frame, Tick
 * tracks mass changes, moves parts between active and inactive lists, updates the lowest speed
 * ratio and throttle tracking, and refreshes friction on one wheel. Each physics step applies
 * torque, steering and drag from those values. A change in mass or active parts arms a two-second
 * delay, after which per-wheel mass, wheel averages and springs are recomputed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Svelto.ES.Legacy;
using Svelto.Ticker;

/// <summary>
/// Modifies wheel torque, steering and load of Machine
/// </summary>
class WheelDriveController : ComponentBase, IComponent, IPhysicallyTickable, ITickable
{
	List<CubeWheel> wheels = new List<CubeWheel>();
	List<CubeHoverBlade> hoverBlades = new List<CubeHoverBlade>();
	List<CubeAerofoil> aerofoils = new List<CubeAerofoil>();
	/// <summary>
	/// Parts whose GameObject is inactive are parked here rather than dropped, so they rejoin the
	/// active lists when reactivated.
	/// </summary>
	List<CubeWheel> inactiveWheels = new List<CubeWheel>();
	List<CubeHoverBlade> inactiveHoverBlades = new List<CubeHoverBlade>();
	List<CubeAerofoil> inactiveAerofoils = new List<CubeAerofoil>();
	Rigidbody rigidBody;
	IMachineControl machineControl;
	/// <summary>
	/// Static tuning values shared by every controller; those without an initializer start at zero.
	/// </summary>
	public static float LowSpeedTorqueScale;
	public static float HighSpeedTorqueScale;
	public static float SteerGripFactor;
	/// <summary>
	/// Body mass at the last change. It is compared after rounding to whole units, so a move from
	/// 100.2 to 100.4 counts as no change.
	/// </summary>
	float lastMass;
	float throttleRamp;
	float lastForwardAxis;
	public static InterpollationCurve TorqueCurve = InterpollationCurve.InverseSine;
	public static InterpollationCurve ThrottleCurve = InterpollationCurve.FastIncrease;
	float speedRatio;
	float clampedSpeedRatio;
	public static float DefaultLoadScale = 1f;
	public static float SteerRate;
	public static float MaxSteerAngle;
	int wheelsOnGround;
	int frictionWheelIndex;
	bool steerCentered = true;
	float steerAngle;
	/// <summary>
	/// Seconds for the throttle ramp to go from 0 to 1. It stays 1 until the first recalculation
	/// averages the wheels' values.
	/// </summary>
	float accelerationTime = 1f;
	float stoppingBrakeTorque;
	/// <summary>
	/// A positive value means a recalculation is pending. Starting at 1 makes the first one run
	/// about a second after Initialize, and changes while one is pending do not restart it.
	/// </summary>
	float recalculateDelay = 1f;
	WheelHit groundHit = default(WheelHit);
	float dragBeyondMaxSpeed;
	float[] wheelForwardOffsets;
	float[] wheelPositionRatios;
	float[] wheelLoadWeights;
	float activityCheckTimer = 1f;
	bool drivingEnabled = true;
	ITicker ticker;
	public void Initialize(Rigidbody body, IMachineControl control, ITicker tickerToUse)
	{
		CubeWheel[] componentsInChildren = body.GetComponentsInChildren<CubeWheel>();
		// With no wheels, nothing is stored and the controller is not added to the ticker, so
		// rigidBody stays null.
		if (componentsInChildren.Length == 0)
		{
			return;
		}
		machineControl = control;
		rigidBody = body;
		this.wheels.AddRange(componentsInChildren);
		CubeHoverBlade[] componentsInChildren2 = body.GetComponentsInChildren<CubeHoverBlade>();
		this.hoverBlades.AddRange(componentsInChildren2);
		CubeAerofoil[] componentsInChildren3 = body.GetComponentsInChildren<CubeAerofoil>();
		this.aerofoils.AddRange(componentsInChildren3);
		// Runs before UpdateSuspension so lastMass holds the body mass the springs use. With
		// deltaTime 0, the pending delay does not advance.
		this.UpdateWheels(0f);
		ticker = tickerToUse;
		tickerToUse.Add(this);
		// Stops at the first wheel whose ConfigureVehicleSubsteps returns true.
		for (int i = 0; i < wheels.Count; i++)
		{
			if (componentsInChildren[i].ConfigureVehicleSubsteps(4f, 5, 5))
			{
				break;
			}
		}
		this.UpdateSuspension();
	}
	public void AlignmentRectifierStarted()
	{
		// While disabled, ApplyDriveTorque applies neither drive nor brake torque, and steering
		// returns to centre.
		drivingEnabled = false;
		steerAngle = 0f;
		lastForwardAxis = 0f;
		throttleRamp = 0f;
	}
	public void AlignmentRectifierEnded()
	{
		drivingEnabled = true;
	}
	public void Tick(float deltaTime)
	{
		// A destroyed Unity body compares equal to null, so the controller removes itself from the
		// ticker.
		if (rigidBody == null)
		{
			ticker.Remove(this);
			return;
		}
		if (!rigidBody.gameObject.activeInHierarchy)
		{
			return;
		}
		this.UpdateWheels(deltaTime);
		this.UpdateActivityCheck(deltaTime);
		this.UpdateNextWheelFriction();
	}
	public void PhysicsTick(float deltaTime)
	{
		if (rigidBody == null)
		{
			ticker.Remove(this);
			return;
		}
		if (!rigidBody.gameObject.activeInHierarchy)
		{
			return;
		}
		this.ApplyDriveTorque(deltaTime);
		this.UpdateSteering(deltaTime);
		this.ApplyOverspeedDrag(deltaTime);
	}
	private void UpdateActivityCheck(float deltaTime)
	{
		activityCheckTimer -= deltaTime;
		if (activityCheckTimer <= 0f)
		{
			this.RefreshActiveParts();
			activityCheckTimer = 1f;
		}
	}
	private void RefreshActiveParts()
	{
		bool changed = false;
		// Deactivation is checked before reactivation, so a part parked in this pass cannot move
		// straight back. Null entries stay where they are.
		for (int i = hoverBlades.Count - 1; i >= 0; i--)
		{
			if (hoverBlades[i] != null && !hoverBlades[i].gameObject.activeSelf)
			{
				this.inactiveHoverBlades.Add(hoverBlades[i]);
				GameObjectUtils.RemoveAtSwapBack<CubeHoverBlade>(hoverBlades, i);
				changed = true;
			}
		}
		for (int j = inactiveHoverBlades.Count - 1; j >= 0; j--)
		{
			if (inactiveHoverBlades[j] != null && inactiveHoverBlades[j].gameObject.activeSelf)
			{
				this.hoverBlades.Add(inactiveHoverBlades[j]);
				GameObjectUtils.RemoveAtSwapBack<CubeHoverBlade>(inactiveHoverBlades, j);
				changed = true;
			}
		}
		for (int k = aerofoils.Count - 1; k >= 0; k--)
		{
			if (aerofoils[k] != null && !aerofoils[k].gameObject.activeSelf)
			{
				this.inactiveAerofoils.Add(aerofoils[k]);
				GameObjectUtils.RemoveAtSwapBack<CubeAerofoil>(aerofoils, k);
				changed = true;
			}
		}
		for (int l = inactiveAerofoils.Count - 1; l >= 0; l--)
		{
			if (inactiveAerofoils[l] != null && inactiveAerofoils[l].gameObject.activeSelf)
			{
				this.aerofoils.Add(inactiveAerofoils[l]);
				GameObjectUtils.RemoveAtSwapBack<CubeAerofoil>(inactiveAerofoils, l);
				changed = true;
			}
		}
		// Arms the two-second delay only when none is pending.
		if (changed && this.recalculateDelay <= 0f)
		{
			this.recalculateDelay = 2f;
		}
	}
	private void UpdateWheels(float deltaTime)
	{
		bool changed = false;
		if (Mathf.RoundToInt(rigidBody.mass) != Mathf.RoundToInt(lastMass))
		{
			this.lastMass = rigidBody.mass;
			changed = true;
		}
		this.wheelsOnGround = 0;
		for (int i = wheels.Count - 1; i >= 0; i--)
		{
			CubeWheel cubeWheel = wheels[i];
			if (cubeWheel != null && cubeWheel.GetWheelOnGround())
			{
				this.wheelsOnGround++;
			}
			if (cubeWheel != null && !cubeWheel.gameObject.activeSelf)
			{
				this.inactiveWheels.Add(cubeWheel);
				GameObjectUtils.RemoveAtSwapBack<CubeWheel>(wheels, i);
				changed = true;
			}
			else if (cubeWheel == null)
			{
				GameObjectUtils.RemoveAtSwapBack<CubeWheel>(wheels, i);
			}
		}
		for (int j = inactiveWheels.Count - 1; j >= 0; j--)
		{
			CubeWheel cubeWheel2 = inactiveWheels[j];
			if (cubeWheel2 != null && cubeWheel2.gameObject.activeSelf)
			{
				this.wheels.Add(cubeWheel2);
				GameObjectUtils.RemoveAtSwapBack<CubeWheel>(inactiveWheels, j);
				changed = true;
			}
		}
		if (changed && this.recalculateDelay <= 0f)
		{
			this.recalculateDelay = 2f;
		}
		if (this.recalculateDelay > 0f)
		{
			this.recalculateDelay -= deltaTime;
			if (this.recalculateDelay <= 0f)
			{
				// Per-wheel mass is updated first because GetSpeedRatio reads it; the averages and
				// springs follow.
				this.UpdateMassPerWheel();
				this.stoppingBrakeTorque = this.GetAverageStoppingBrakeTorque();
				this.accelerationTime = this.GetAverageAcceleration();
				this.dragBeyondMaxSpeed = this.GetAverageDragBeyondMaxSpeed();
				this.UpdateSuspension();
			}
		}
		this.speedRatio = this.GetLowestSpeedRatio();
		this.clampedSpeedRatio = Mathf.Clamp01(this.speedRatio);
		// A new non-zero input, such as 1 after 0 or -1 after 1, restarts the throttle ramp.
		// Releasing to 0 does not restart it, so the ramp decays instead.
		if (machineControl.forwardAxis != 0f && machineControl.forwardAxis != lastForwardAxis)
		{
			this.throttleRamp = 0f;
		}
		this.lastForwardAxis = machineControl.forwardAxis;
	}
	private void ApplyDriveTorque(float deltaTime)
	{
		float throttle = this.GetThrottle();
		float localForwardSpeed = (Quaternion.Inverse(rigidBody.rotation) * rigidBody.velocity).z;
		// Mathf.Sign treats 0 as positive, so standing still counts as moving forward.
		bool reversing = !Mathf.Sign(machineControl.forwardAxis).Equals(Mathf.Sign(localForwardSpeed));
		for (int i = wheels.Count - 1; i >= 0; i--)
		{
			CubeWheel cubeWheel = wheels[i];
			float rpm = cubeWheel.rpm;
			float wheelSpeedRatio = this.GetSpeedRatio(cubeWheel);
			float forwardTorque = 0f;
			float brakeTorque = 0f;
			if (drivingEnabled)
			{
				if (machineControl.forwardAxis != 0f)
				{
					// When input opposes both the wheel's spin and the body's motion, and the
					// wheel turns faster than 1 rpm, the wheel brakes with the averaged stopping
					// torque and the ramp restarts.
					if (!Mathf.Sign(machineControl.forwardAxis).Equals(Mathf.Sign(rpm)) && reversing && Mathf.Abs(rpm) > 1f)
					{
						this.throttleRamp = 0f;
						forwardTorque = 0f;
						brakeTorque = this.stoppingBrakeTorque;
					}
					else
					{
						// Drive torque stops once the wheel reaches its max rpm or the body
						// reaches the wheel's current max speed.
						if (Mathf.Abs(rpm) >= cubeWheel.maxRPM || Mathf.Abs(localForwardSpeed) >= cubeWheel.currentMaxSpeed)
						{
							forwardTorque = 0f;
						}
						else
						{
							float torqueScale = CurveInterpolator.ComputeInterpolation(wheelSpeedRatio, 1f, TorqueCurve);
							forwardTorque = machineControl.forwardAxis * throttle * cubeWheel.maxTorque * torqueScale;
						}
						brakeTorque = 0f;
					}
				}
				else
				{
					// With no forward input, the wheel coasts against its free-wheel brake torque.
					brakeTorque = cubeWheel.freeWheelBrakeTorque;
				}
			}
			// Steering input scales drive torque by the two static scales, blended by this wheel's
			// speed ratio. Ratio 0.25 with scales 0.4 and 0.2 gives 0.35, so full right input
			// multiplies torque by 1.35. Brake torque is not scaled.
			float turnTorqueScale = (1f - wheelSpeedRatio) * LowSpeedTorqueScale + wheelSpeedRatio * HighSpeedTorqueScale;
			float torqueMultiplier = 1f + machineControl.horizontalAxis * turnTorqueScale;
			cubeWheel.SetTorque(forwardTorque * torqueMultiplier, brakeTorque);
			cubeWheel.UpdateLoad();
		}
	}
	private void UpdateSteering(float deltaTime)
	{
		// The max angle shrinks with speed: SteerGripFactor 0.5 and clamped ratio 0.5 give
		// gripScale 0.75, so a MaxSteerAngle of 30 allows 22.5.
		float gripScale = 1f - SteerGripFactor + SteerGripFactor * (1f - this.clampedSpeedRatio);
		float maxAngle = MaxSteerAngle * gripScale;
		if (machineControl.horizontalAxis != 0f && this.drivingEnabled)
		{
			this.steerAngle += machineControl.horizontalAxis * SteerRate * deltaTime;
			this.steerAngle = Mathf.Clamp(this.steerAngle, -maxAngle, maxAngle);
			this.steerCentered = false;
		}
		else if (!this.steerCentered)
		{
			this.steerAngle -= Mathf.Sign(this.steerAngle) * SteerRate * deltaTime;
			// Released steering returns toward zero at SteerRate and snaps to zero once less than
			// one step remains: angle 3 with step 2 goes to 1, then to 0.
			if (SteerRate * deltaTime > Mathf.Abs(this.steerAngle))
			{
				this.steerAngle = 0f;
				this.steerCentered = true;
			}
		}
		for (int i = wheels.Count - 1; i >= 0; i--)
		{
			CubeWheel cubeWheel = wheels[i];
			if (cubeWheel.steerable)
			{
				float direction;
				if (cubeWheel.cubeInput.ToggleTurningInput)
				{
					direction = -1f;
				}
				else
				{
					direction = 1f;
				}
				float steerDirection = direction;
				cubeWheel.steerAngle = this.steerAngle * steerDirection;
			}
		}
	}
	private void ApplyOverspeedDrag(float deltaTime)
	{
		if (this.wheelsOnGround > 0 && this.speedRatio > 1f)
		{
			float overspeed = this.speedRatio - 1f;
			// Deceleration is proportional to how far the slowest active wheel is over its limit:
			// ratio 1.2 with drag 10 gives 2 m/s². It is capped at speed divided by deltaTime, so
			// one step cannot reverse the velocity.
			float drag = -1f * Mathf.Clamp(overspeed * this.dragBeyondMaxSpeed, 0f, rigidBody.velocity.magnitude / deltaTime);
			rigidBody.AddForce(rigidBody.velocity.normalized * drag, ForceMode.Acceleration);
		}
	}
	private float GetLowestSpeedRatio()
	{
		if (wheels.Count == 0)
		{
			return 0f;
		}
		// If wheels exist but none is active, the result is float.MaxValue.
		float lowest = float.MaxValue;
		for (int i = wheels.Count - 1; i >= 0; i--)
		{
			CubeWheel cubeWheel = wheels[i];
			if (cubeWheel.isActive)
			{
				float wheelSpeedRatio = this.GetSpeedRatio(cubeWheel);
				lowest = Mathf.Min(lowest, wheelSpeedRatio);
			}
		}
		return lowest;
	}
	private float GetSpeedRatio(CubeWheel wheel)
	{
		// The rpm limit falls from maxRPM toward maxRPMHeavy as load rises above massMaxSpeed.
		// With maxRPM 600, maxRPMHeavy 300, load 50 over and invMassRange 0.01, lightness is 0.5
		// and the limit is 450, so 225 rpm gives ratio 0.5.
		float lightness = 1f - Mathf.Clamp01((wheel.massPerWheel - wheel.massMaxSpeed) * wheel.invMassRange);
		float maxRpm = wheel.maxRPMHeavy + lightness * (wheel.maxRPM - wheel.maxRPMHeavy);
		float ratio = Mathf.Abs(wheel.rpm) / maxRpm;
		return ratio;
	}
	private void UpdateMassPerWheel()
	{
		// Each wheel carries an equal share of total mass minus its own mass, floored at zero and
		// divided by its diminishing-returns scale for the wheel count.
		float massPerWheel = lastMass / (float)wheels.Count;
		for (int i = wheels.Count - 1; i >= 0; i--)
		{
			CubeWheel cubeWheel = wheels[i];
			cubeWheel.massPerWheel = Mathf.Max(massPerWheel - cubeWheel.wheelMass, 0f) / cubeWheel.diminishingReturns.CalculateDiminishingReturnsScale(wheels.Count);
		}
	}
	private float GetAverageStoppingBrakeTorque()
	{
		// This and the two following averages return 0 when there are no wheels.
		float total = 0f;
		int count = 0;
		for (int i = wheels.Count - 1; i >= 0; i--)
		{
			total += wheels[i].stoppingBrakeTorque;
			count++;
		}
		if (count > 0)
		{
			total /= count;
		}
		return total;
	}
	private float GetAverageAcceleration()
	{
		float total = 0f;
		int count = 0;
		for (int i = wheels.Count - 1; i >= 0; i--)
		{
			CubeWheel cubeWheel = wheels[i];
			total += cubeWheel.acceleration;
			count++;
		}
		if (count > 0)
		{
			total /= count;
		}
		return total;
	}
	private float GetAverageDragBeyondMaxSpeed()
	{
		float total = 0f;
		int count = 0;
		for (int i = wheels.Count - 1; i >= 0; i--)
		{
			CubeWheel cubeWheel = wheels[i];
			total += cubeWheel.aveDragBeyondMaxSpeed;
			count++;
		}
		if (count > 0)
		{
			total /= count;
		}
		return total;
	}
	private float GetThrottle()
	{
		if (machineControl.forwardAxis == 0f)
		{
			// The ramp falls at the same rate when input is released. It holds while a changed
			// input waits for Tick to update lastForwardAxis. With accelerationTime 0.5 and steps
			// of 0.02, full throttle takes 25 steps.
			this.throttleRamp = Mathf.Clamp01(this.throttleRamp - Time.deltaTime / this.accelerationTime);
		}
		else if (lastForwardAxis == machineControl.forwardAxis)
		{
			this.throttleRamp = Mathf.Clamp01(this.throttleRamp + Time.deltaTime / this.accelerationTime);
		}
		return CurveInterpolator.ComputeInterpolation(this.throttleRamp, 1f, ThrottleCurve);
	}
	private void UpdateNextWheelFriction()
	{
		if (wheels.Count == 0)
		{
			return;
		}
		// The index advances before use, so the first update goes to the second wheel. It wraps
		// past the end, including after the list shrinks.
		this.frictionWheelIndex++;
		if (this.frictionWheelIndex >= wheels.Count)
		{
			this.frictionWheelIndex = 0;
		}
		this.UpdateWheelFriction(wheels[frictionWheelIndex]);
	}
	private void UpdateWheelFriction(CubeWheel wheel)
	{
		WheelFriction friction = wheel.friction;
		if (wheel.GetGroundHit(ref groundHit))
		{
			if (groundHit.collider != null)
			{
				float dynamicFriction = 0.5f;
				if (groundHit.collider.sharedMaterial != null)
				{
					dynamicFriction = groundHit.collider.sharedMaterial.dynamicFriction;
				}
				float wheelSpeedRatio = this.GetSpeedRatio(wheel);
				WheelFrictionCurve forwardFriction = friction.GetForwardWheelFrictionCurve(dynamicFriction, wheelSpeedRatio);
				WheelFrictionCurve sidewaysFriction = friction.GetSidewaysWheelFrictionCurve(dynamicFriction, wheelSpeedRatio);
				wheel.SetFrictionCurves(forwardFriction, sidewaysFriction);
			}
		}
	}
	private void UpdateSuspension()
	{
		// The arrays are allocated on the first call with the wheel count at that moment, and
		// reused afterwards.
		if (this.wheelForwardOffsets == null)
		{
			this.wheelForwardOffsets = new float[wheels.Count];
			this.wheelPositionRatios = new float[wheels.Count];
			this.wheelLoadWeights = new float[wheels.Count];
		}
		this.CalculateSuspension();
	}
	private void CalculateSuspension()
	{
		if (wheels.Count == 0)
		{
			return;
		}
		Vector3 worldCenterOfMass = rigidBody.worldCenterOfMass;
		float maxOffset = float.MinValue;
		float minOffset = float.MaxValue;
		Vector3 forward = rigidBody.transform.forward;
		for (int i = 0; i < wheels.Count; i++)
		{
			// Signed distance along the body's forward axis from the world centre of mass, rounded
			// to 0.1.
			this.wheelForwardOffsets[i] = (float)Math.Round((double)Vector3.Dot(wheels[i].T.position - worldCenterOfMass, forward), 1);
			if (this.wheelForwardOffsets[i] > maxOffset)
			{
				maxOffset = this.wheelForwardOffsets[i];
			}
			if (this.wheelForwardOffsets[i] < minOffset)
			{
				minOffset = this.wheelForwardOffsets[i];
			}
		}
		float offsetRange = maxOffset - minOffset;
		// Wheels all at one forward offset would give a near-zero range, so 1 is used instead.
		if (offsetRange < 0.1f)
		{
			offsetRange = 1f;
		}
		// Trace with offsets -1, 0 and +1: range 2, both ratios 0.5, ratioRange 0, and positions
		// 0, 0.5 and 1.
		float frontRatio = Mathf.Abs(maxOffset) / offsetRange;
		float rearRatio = Mathf.Abs(minOffset) / offsetRange;
		float lowerRatio = Mathf.Min(frontRatio, rearRatio);
		float upperRatio = Mathf.Max(frontRatio, rearRatio);
		float ratioRange = upperRatio - lowerRatio;
		int middleWheelCount = 0;
		float frontShift = 0f;
		float rearShift = 0f;
		for (int j = 0; j < wheels.Count; j++)
		{
			float offsetFromRear = this.wheelForwardOffsets[j] - minOffset;
			this.wheelPositionRatios[j] = offsetFromRear / offsetRange;
			float middleLoad = 1f - (rearRatio + this.wheelPositionRatios[j] * ratioRange);
			// Only wheels between 5% and 95% of the span count as middle wheels. In the trace, the
			// centre wheel has middleLoad 0.5 and adds 0.125 to each shift.
			if (this.wheelPositionRatios[j] > 0.05f && this.wheelPositionRatios[j] < 0.95f)
			{
				middleWheelCount++;
				frontShift += 0.5f * middleLoad * (1f - this.wheelPositionRatios[j]);
				rearShift += 0.5f * middleLoad * this.wheelPositionRatios[j];
			}
		}
		if (middleWheelCount > 0)
		{
			frontShift /= (float)middleWheelCount;
			rearShift /= (float)middleWheelCount;
			// Middle wheels take load from both ends; in the trace, the front and rear ratios
			// become 0.375.
			frontRatio -= frontShift;
			rearRatio -= rearShift;
		}
		float totalWeight = 0f;
		for (int k = 0; k < wheels.Count; k++)
		{
			// In the trace, every wheel gets weight 0.625 for a total of 1.875, so each takes a
			// third of the supported mass.
			this.wheelLoadWeights[k] = Mathf.Clamp01(1f - (rearRatio + this.wheelPositionRatios[k] * ratioRange));
			totalWeight += this.wheelLoadWeights[k];
		}
		if (totalWeight < 0.1f)
		{
			for (int l = 0; l < wheels.Count; l++)
			{
				this.wheelLoadWeights[l] = 1f;
				totalWeight += 1f;
			}
		}
		int totalPartCount = wheels.Count + hoverBlades.Count + aerofoils.Count;
		// Wheels support mass in proportion to their share of all wheels, hover blades and
		// aerofoils. Mass 800 with 4 wheels, 2 hover blades and 2 aerofoils gives 400, capped at
		// maxMassPerWheeel times the wheel count.
		float wheelMassShare = lastMass * ((float)wheels.Count / (float)totalPartCount);
		for (int m = 0; m < wheels.Count; m++)
		{
			CubeWheel cubeWheel = wheels[m];
			float supportedMass = wheelMassShare;
			if (supportedMass > cubeWheel.maxMassPerWheeel * (float)wheels.Count)
			{
				supportedMass = cubeWheel.maxMassPerWheeel * (float)wheels.Count;
			}
			float weightShare = this.wheelLoadWeights[m] / totalWeight;
			float spring = supportedMass * cubeWheel.springPerMass * weightShare;
			// A negative spring is clamped to zero and logged, not thrown.
			if (spring < 0f)
			{
				spring = 0f;
				Utility.Console.LogException(new Exception(ResourceStrings.Lookup(-700164326)));
			}
			cubeWheel.suspensionSpring = spring;
		}
	}
}
