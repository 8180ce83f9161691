using System.Collections.Generic;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Drives tracked vehicles, covering throttle ramp, per-track torque and brake, steering and load
/// distribution.
/// </summary>
sealed class MoveTracker : ComponentBase, IComponent, IPhysicallyTickable, ITickable
{
	private Rigidbody _rigidbody;
	private Transform _transform;
	private IMachineControl _machineControl;

	private List<CubeTankTrack> _activeTracks = new List<CubeTankTrack>();
	private List<CubeTankTrack> _inactiveTracks = new List<CubeTankTrack>();

	private float _acceleration = 1.0f;
	private float _tracksChangedTimer = 1.0f;
	private float _turnRateStopped = 45;
	private float _turnRateFullSpeed = 45;

	private float _throttleRamp;

	private float _mass;
	private float _previousForwardAxis;
	private float _previousHorizontalAxis;
	private float _forwardInput;
	private float _horizontalInput;
	private float _speed;
	private float _maxTorque;
	private float _brakeTorque;
	private float _groundedRpmRatio;

	private int _frictionTrackIndex;

	private float _steerPoint;

	private bool _inputEnabled = true;

	private float[] _trackOffsets;
	private float[] _trackPositionRatios;
	private float[] _trackLoads;

	private TrackGroup _trackGroup;

	public static InterpollationCurve steerCurve = InterpollationCurve.InverseSquare;
	public static InterpollationCurve throttleCurve = InterpollationCurve.FastIncrease;


	/// <summary>
	/// When the rigidbody has no tracks this returns early and nothing is registered, so _ticker
	/// stays null.
	/// </summary>
	public void Initialize(Rigidbody rigidbody, IMachineControl machineControl, ITicker ticker)
	{
		Simulation.CubeTankTrack[] tracks = rigidbody.GetComponentsInChildren<Simulation.CubeTankTrack>();

		if (tracks.Length == 0)
		{
			return;
		}

		_machineControl = machineControl;
		_rigidbody = rigidbody;
		_transform = _rigidbody.transform;

		_activeTracks.AddRange(tracks);

		ticker.Add(this);

		_ticker = ticker;

		InitializeLoadArrays();

		_trackGroup = new TrackGroup(_rigidbody, tracks);
	}

	/// <summary>
	/// Input is zeroed and ignored while alignment runs, so the tracks coast or brake.
	/// </summary>
	public void AlignmentRectifierStarted()
	{
		_inputEnabled = false;
		_forwardInput = 0;
		_horizontalInput = 0;
	}

	public void AlignmentRectifierEnded()
	{
		_inputEnabled = true;
	}

	/// <summary>
	/// A destroyed rigidbody unregisters this from the ticker; an inactive one only skips the
	/// frame.
	/// </summary>
	public void Tick(float deltaSec)
	{
		if ((_rigidbody == null))
		{
			_ticker.Remove(this);
			return;
		}

		if (!_rigidbody.gameObject.activeInHierarchy)
		{
			return;
		}

		if (_inputEnabled)
			ReadInput();

		_trackGroup.Tick();
	}

	public void PhysicsTick(float deltaSec)
	{
		if ((_rigidbody == null))
		{
			_ticker.Remove(this);
			return;
		}

		if (!_rigidbody.gameObject.activeInHierarchy)
		{
			return;
		}

		UpdateTracks(deltaSec);

		if (_activeTracks.Count == 0)
		{
			return;
		}

		_trackGroup.PhysicsTick();

		ApplyDrive(deltaSec);

		UpdateNextTrackFriction();
	}

	private void ReadInput()
	{
		_forwardInput = _machineControl.forwardAxis;
		_horizontalInput = _machineControl.horizontalAxis;
	}

	/// <summary>
	/// Moves tracks between the active and inactive lists, and recomputes the averages two seconds
	/// after any change.
	/// </summary>
	private void UpdateTracks(float deltaSec)
	{
		bool tracksChanged = false;
		_speed = 0;

		// Mass is compared as rounded integers, so tiny changes do not restart the timer.
		if (Mathf.RoundToInt(_rigidbody.mass) != Mathf.RoundToInt(_mass))
		{
			_mass = _rigidbody.mass;
			tracksChanged = true;
		}

		//Find Enabled/Disabled tracks and update their RPM
		for (int i = _activeTracks.Count - 1; i >= 0; i--)
		{
			Simulation.CubeTankTrack t = _activeTracks[i];

			if (t != null && !t.gameObject.activeSelf)
			{
				_inactiveTracks.Add(t);
				GameObjectUtils.RemoveAtSwapBack(_activeTracks, i);

				tracksChanged = true;
			}
			else if ((t == null))
			{
				GameObjectUtils.RemoveAtSwapBack(_activeTracks, i);
			}
			else
			{
				t.CalculatRPM();
			}

			// This runs for null or removed tracks as well, because t is read after the branches.
			_speed += t.maxSpeed;
		}

		for (int i = _inactiveTracks.Count - 1; i >= 0; i--)
		{
			Simulation.CubeTankTrack t = _inactiveTracks[i];

			if (t != null && t.gameObject.activeSelf)
			{
				_activeTracks.Add(t);
				GameObjectUtils.RemoveAtSwapBack(_inactiveTracks, i);
				tracksChanged = true;
			}
		}

		// A change only starts the timer when it is not already running, so repeated changes do
		// not push the recompute further out.
		if (tracksChanged && _tracksChangedTimer <= 0)
		{
			_tracksChangedTimer = 2;
		}

		if (_tracksChangedTimer > 0)
		{
			_tracksChangedTimer -= deltaSec;
			if (_tracksChangedTimer <= 0)
			{
				_maxTorque = ComputeAverageMaxTorque();
				UpdateBrakeTorque();

				_acceleration = ComputeAverageAcceleration();
				InitializeLoadArrays();

				UpdateTurnRates();
			}
		}

		if (_machineControl.forwardAxis != 0 && _machineControl.forwardAxis != _previousForwardAxis)
		{
			_throttleRamp = 0;
		}

		_previousForwardAxis = _machineControl.forwardAxis;

		// Divides by the active count, which becomes infinity or NaN when no tracks remain, before
		// the velocity floor is applied.
		_speed *= deltaSec / _activeTracks.Count;
		_speed = Mathf.Max(_speed, _rigidbody.velocity.magnitude);

		_groundedRpmRatio = ComputeGroundedRpmRatio();

		// Both previous values are overwritten with the current input, so the ramp comparison sees
		// this frame's values.
		_previousForwardAxis = _forwardInput;
		_previousHorizontalAxis = _horizontalInput;
	}

	/// <summary>
	/// Computes the shared torque and brake targets, then applies per-track values, steering and
	/// load to each active track.
	/// </summary>
	private void ApplyDrive(float deltaSec)
	{
		CubeTankTrack cTrack;

		bool forwardAxisIsOppositeToVelocity;

		float vLeftRight;
		int trackIndex;

		float throttle = UpdateThrottleRamp(deltaSec);

		float torqueLimit = ComputeMaxTorque();

		Quaternion iRot = Quaternion.Inverse(_rigidbody.rotation);

		Vector3 locVel = iRot * _rigidbody.velocity;
		Vector3 angVel = iRot * _rigidbody.angularVelocity;

		vLeftRight = locVel.z;
		float yawy = angVel.y * Mathf.Rad2Deg;

		float maxYawVelocity;

		// Below 1 unit/s of local z velocity, or with no forward input, the stopped turn rate is
		// used.
		if (Mathf.Abs(vLeftRight) < 1f || _forwardInput == 0)
		{
			maxYawVelocity = _turnRateStopped;
		}
		else
		{
			maxYawVelocity = _turnRateFullSpeed;
		}

		UpdateSteerPoint(deltaSec, maxYawVelocity);

		// Drive torque is cut as yaw speed nears the limit in the steering direction, e.g. max 45
		// and yaw 30 leaves a factor of 1/3.
		if (_horizontalInput != 0 && Mathf.Sign(yawy) == Mathf.Sign(_horizontalInput))
		{
			torqueLimit *= Mathf.Clamp01(Mathf.Abs((maxYawVelocity - yawy) / maxYawVelocity));
		}

		float targetTorque, targetBrake;

		targetTorque = 0;
		targetBrake = 0;

		if (_forwardInput != 0 || _horizontalInput != 0)
		{
			targetTorque = torqueLimit * throttle;
		}
		else
		{
			targetBrake = _brakeTorque;
		}

		forwardAxisIsOppositeToVelocity = Mathf.Sign(_machineControl.forwardAxis) != Mathf.Sign(vLeftRight);

		int teStart = _activeTracks.Count - 1;
		for (trackIndex = teStart; trackIndex >= 0; trackIndex--)
		{
			cTrack = _activeTracks[trackIndex];

			float torque = ComputeTrackTorque(throttle, yawy, maxYawVelocity, targetTorque, vLeftRight, cTrack, deltaSec);
			float brake = ComputeTrackBrake(yawy, forwardAxisIsOppositeToVelocity, cTrack, targetBrake);

			if (_horizontalInput != 0)
			{
				cTrack.SteerAboutPoint(_steerPoint, _rigidbody, _forwardInput, vLeftRight, deltaSec);
			}
			else
			{
				cTrack.ReduceSteering(deltaSec);
			}

			cTrack.SetTorque(torque, brake, _steerPoint, _rigidbody);

			cTrack.UpdateLoad();
		}
	}

	/// <summary>
	/// Reverse input flips the sign, and torque drops to zero above the throttled RPM cap or past
	/// the yaw limit.
	/// </summary>
	private float ComputeTrackTorque(float throttle, float yawy, float maxYawVelocity, float targetTorque, float vLeftRight, CubeTankTrack cTrack, float deltaSec)
	{
		float torque = targetTorque;

		if (Mathf.Abs(cTrack.RPM) > 6)
		{
			torque *= ComputeTurnSpeedRatio(vLeftRight, cTrack, deltaSec);
		}

		if (_forwardInput < 0)
		{
			torque *= -1;
		}

		if (cTrack.posRPM > cTrack.maxRPM * throttle)
		{
			torque = 0;
		}

		if (Mathf.Abs(yawy) > maxYawVelocity)
		{
			torque = 0;
		}

		return torque;
	}

	/// <summary>
	/// Brakes when the track is at max RPM or turning against the input; with no input at all the
	/// shared target brake is used.
	/// </summary>
	private float ComputeTrackBrake(float yawy, bool forwardAxisIsOppositeToVelocity, CubeTankTrack cTrack, float targetBrake)
	{
		float brake = 0;

		float absRPM = Mathf.Abs(cTrack.RPM);
		if (_forwardInput != 0)
		{
			if (absRPM < cTrack.maxRPM && (Mathf.Sign(_forwardInput) == Mathf.Sign(cTrack.RPM) || !forwardAxisIsOppositeToVelocity || (absRPM < 1)))
			{
				brake = 0;
			}
			else
			{
				brake = _brakeTorque;
			}
		}
		else
		{
			if (_horizontalInput != 0)
			{
				if (Mathf.Sign(_horizontalInput) == Mathf.Sign(yawy) || absRPM < 1)
				{
					brake = 0;
				}
				else
				{
					brake = _brakeTorque;
				}
			}
			else
			{
				brake = targetBrake;
			}
		}

		return brake;
	}

	private float ComputeLeverCompensation(UnityEngine.WheelCollider wheelCollider, Rigidbody rb, float trackWidth, float distance)
	{
		Vector3 contactPoint = rb.worldCenterOfMass + rb.transform.right * distance * trackWidth;
		float currentRange = Vector3.Distance(contactPoint, wheelCollider.transform.position);

		float leverCompensationRatio = 1;
		if (Mathf.Abs(trackWidth) > 1)
		{
			leverCompensationRatio = currentRange / trackWidth;
		}

		return leverCompensationRatio;
	}

	/// <summary>
	/// The inner track gets a clutch ratio while driving or -1 for a pivot in place; the outer
	/// track gets 1.
	/// </summary>
	private float ComputeTurnSpeedRatio(float forwardSpeed, CubeTankTrack cTrack, float deltaSec)
	{
		float turnSpeedRatio = 0;
		if (_horizontalInput < 0)
		{
			if (cTrack.machineSide != Simulation.CubeTankTrack.MachineSide.left)
			{
				turnSpeedRatio = 1;
			}
			else if (_forwardInput == 0)
			{
				turnSpeedRatio = -1;
			}
			else
			{
				turnSpeedRatio = ComputeClutchTurnRatio(cTrack, forwardSpeed, deltaSec);
			}
		}
		else if (_horizontalInput > 0)
		{
			if (cTrack.machineSide != Simulation.CubeTankTrack.MachineSide.right)
			{
				turnSpeedRatio = 1;
			}
			else if (_forwardInput == 0)
			{
				turnSpeedRatio = -1;
			}
			else
			{
				turnSpeedRatio = ComputeClutchTurnRatio(cTrack, forwardSpeed, deltaSec);
			}
		}
		else if (_forwardInput != 0)
		{
			turnSpeedRatio = 1;
		}

		return turnSpeedRatio;
	}

	/// <summary>
	/// Below speedRatioForMaxTurn the ratio falls linearly toward clutchTurnScalar; between the two
	/// thresholds it eases back to 1; above both it stays 1.
	/// </summary>
	private float ComputeClutchTurnRatio(CubeTankTrack cTrack, float forwardSpeed, float deltaSec)
	{
		float turnSpeedRatio = 1;
		float speedRatio = cTrack.GetSpeedRatio(forwardSpeed, deltaSec);
		if (speedRatio < cTrack.speedRatioForMaxTurn)
		{
			float df = 1 - cTrack.clutchTurnScalar;

			turnSpeedRatio = 1 - (df * speedRatio);
		}
		else if (speedRatio < cTrack.speedRatioForClutchTurn)
		{
			float f0tcrange = cTrack.speedRatioForClutchTurn - cTrack.speedRatioForMaxTurn;
			float f0t = 1 - (speedRatio - cTrack.speedRatioForMaxTurn) / f0tcrange;

			float ct = 1 - cTrack.clutchTurnScalar;

			turnSpeedRatio = 1 - (ct * f0t);
		}
		return turnSpeedRatio;
	}

	/// <summary>
	/// Averages rpmRatio over grounded tracks only, and returns 0 when none are grounded.
	/// </summary>
	private float ComputeGroundedRpmRatio()
	{
		if (_activeTracks.Count == 0)
		{
			return 0;
		}

		int nG = 0;
		float r = 0;

		for (int i = _activeTracks.Count - 1; i >= 0; i--)
		{
			Simulation.CubeTankTrack cTrack = _activeTracks[i];
			if (cTrack.grounded)
			{
				r += cTrack.rpmRatio;
				nG++;
			}
		}
		if (nG > 0)
		{
			r /= nG;
		}

		return r;
	}

	private float ComputeAverageMaxTorque()
	{
		float mT = 0;

		int n = 0;

		for (int i = _activeTracks.Count - 1; i >= 0; i--)
		{
			Simulation.CubeTankTrack cTrack = _activeTracks[i];
			mT += cTrack.maxTorque;
			n++;
		}

		if (n > 0)
		{
			mT /= n;
		}

		return mT;
	}

	private void UpdateTurnRates()
	{
		_turnRateStopped = 0;
		_turnRateFullSpeed = 0;
		for (int i = _activeTracks.Count - 1; i >= 0; i--)
		{
			Simulation.CubeTankTrack cTrack = _activeTracks[i];
			_turnRateStopped += cTrack.turnRateStopped;
			_turnRateFullSpeed += cTrack.turnRateFullSpeed;
		}

		if (_activeTracks.Count > 0)
		{
			_turnRateStopped /= _activeTracks.Count;
			_turnRateFullSpeed /= _activeTracks.Count;
		}
	}

	private float ComputeMaxTorque()
	{
		float i = CurveInterpolator.ComputeInterpolation(_groundedRpmRatio, 1, steerCurve);

		return _maxTorque * i;
	}

	private void UpdateBrakeTorque()
	{
		_brakeTorque = 0;

		int n = 0;

		for (int i = _activeTracks.Count - 1; i >= 0; i--)
		{
			Simulation.CubeTankTrack cTrack = _activeTracks[i];
			_brakeTorque += cTrack.motorizedBrakeTorque;
			n++;
		}

		if (n > 0)
		{
			_brakeTorque /= n;
		}
	}

	private float ComputeAverageAcceleration()
	{
		float acceleration = 0;

		int n = 0;

		for (int i = _activeTracks.Count - 1; i >= 0; i--)
		{
			Simulation.CubeTankTrack cTrack = _activeTracks[i];
			acceleration += cTrack.acceleration;

			n++;
		}

		if (n > 0)
		{
			acceleration /= n;
		}

		return acceleration;
	}

	/// <summary>
	/// The ramp decays with no input and grows while either axis is unchanged, e.g. acceleration 1
	/// and dt 0.02 moves it by 0.02.
	/// </summary>
	private float UpdateThrottleRamp(float deltaSec)
	{
		if (_forwardInput == 0 && _horizontalInput == 0)
		{
			_throttleRamp = Mathf.Clamp01(_throttleRamp - deltaSec / _acceleration);
		}
		else if (_previousForwardAxis == _forwardInput || _previousHorizontalAxis == _horizontalInput)
		{
			_throttleRamp = Mathf.Clamp01(_throttleRamp + deltaSec / _acceleration);
		}

		return CurveInterpolator.ComputeInterpolation(_throttleRamp, 1, throttleCurve);
	}

	/// <summary>
	/// Updates friction on one track per physics tick, round robin, to spread the cost across
	/// frames.
	/// </summary>
	private void UpdateNextTrackFriction()
	{
		if (_activeTracks.Count == 0)
		{
			return;
		}

		_frictionTrackIndex++;
		if (_frictionTrackIndex >= _activeTracks.Count)
		{
			_frictionTrackIndex = 0;
		}

		Simulation.CubeTankTrack cTrack = _activeTracks[_frictionTrackIndex];
		cTrack.UpdateFriction(_groundedRpmRatio);
	}

	/// <summary>
	/// The arrays are sized only once, from the first active count, and later growth is not
	/// reallocated.
	/// </summary>
	private void InitializeLoadArrays()
	{
		if (_trackOffsets == null)
		{
			_trackOffsets = new float[_activeTracks.Count];
			_trackPositionRatios = new float[_activeTracks.Count];
			_trackLoads = new float[_activeTracks.Count];
		}

		CalculateTrackLoads();
	}

	/// <summary>
	/// Loads are based on each track's forward offset from the centre of mass, rounded to 0.1.
	/// </summary>
	private void CalculateTrackLoads()
	{
		if (_activeTracks.Count == 0)
		{
			return;
		}

		Vector3 cM = _rigidbody.worldCenterOfMass;

		int i, j;
		float tzRange;
		float maxTz = float.MinValue;
		float minTz = float.MaxValue;

		Vector3 f = _rigidbody.transform.forward;
		for (j = 0; j < _activeTracks.Count; j++)
		{
			_trackOffsets[j] = (float)System.Math.Round(Vector3.Dot(_activeTracks[j].CachedTransform.position - cM, f), 1);
			if (_trackOffsets[j] > maxTz)
			{
				maxTz = _trackOffsets[j];
			}
			if (_trackOffsets[j] < minTz)
			{
				minTz = _trackOffsets[j];
			}
		}

		// Find range of transforms
		tzRange = (maxTz - minTz);

		// if lowest and highest transforms are the same, or are very close together, make sure to not devide by 0.
		if (tzRange < 0.1f)
		{
			// A range of 1 avoids division by zero when every track sits at about the same offset.
			tzRange = 1;
		}

		// Find the measure point for the forward most transform.
		float maxTzPoint = Mathf.Abs(maxTz) / tzRange;
		float minTzPoint = Mathf.Abs(minTz) / tzRange;

		// find the measurment point with the lest ammount of load.
		float loadTz = Mathf.Min(maxTzPoint, minTzPoint);
		float topMoveTockPoint = Mathf.Max(maxTzPoint, minTzPoint);

		float topLoadRange = topMoveTockPoint - loadTz;
		float finalLoad = 0;

		int mPointCount = 0;
		float add = 0;
		float bTz = 0;

		for (i = 0; i < _activeTracks.Count; i++)
		{
			float tl = _trackOffsets[i] - minTz;
			_trackPositionRatios[i] = tl / tzRange;

			finalLoad = 1 - (minTzPoint + _trackPositionRatios[i] * topLoadRange);

			// Only tracks lying strictly between the ends, from 5% to 95%, shift the end points.
			if (_trackPositionRatios[i] > 0.05f && _trackPositionRatios[i] < 0.95f)
			{
				mPointCount++;
				add += 0.5f * finalLoad * (1 - _trackPositionRatios[i]);
				bTz += 0.5f * finalLoad * _trackPositionRatios[i];
			}


		}

		if (mPointCount > 0)
		{
			add /= mPointCount;
			bTz /= mPointCount;

			maxTzPoint -= add;
			minTzPoint -= bTz;
		}

		float totalLoad = 0;
		for (i = 0; i < _activeTracks.Count; i++)
		{
			_trackLoads[i] = Mathf.Clamp01(1 - (minTzPoint + _trackPositionRatios[i] * topLoadRange));
			totalLoad += _trackLoads[i];
		}

		// When the summed load is below 0.1, every track falls back to an even load of 1.
		if (totalLoad < 0.1f)
		{
			for (j = 0; j < _activeTracks.Count; j++)
			{
				_trackLoads[j] = 1;
				totalLoad += 1;
			}
		}
	}

	private void UpdateSteerPoint(float deltaSec, float angle)
	{
		if (_horizontalInput != 0 && _forwardInput != 0)
		{
			Vector3 cM = _rigidbody.worldCenterOfMass;
			Vector3 turnAround = cM + Quaternion.AngleAxis(angle, Vector3.up) * (_transform.forward * _speed);

			Vector3 lp = Quaternion.Inverse(_rigidbody.rotation) * (turnAround - cM);

			float lpyaw = Mathf.Atan2(lp.x, lp.z);

			// Multiplying by the forward sign here and again below cancels out, so the result
			// ignores direction.
			_steerPoint = _horizontalInput * (Mathf.Sin((Mathf.PI - lpyaw) * 0.5f) / Mathf.Sin(lpyaw)) * lp.magnitude * Mathf.Sign(_forwardInput);
			_steerPoint *= Mathf.Sign(_forwardInput);

			Debug.DrawRay(cM, _rigidbody.rotation * Vector3.right * _steerPoint, Color.blue);
		}
		else
		{
			_steerPoint = 0;
		}
	}

	private ITicker _ticker;
}
