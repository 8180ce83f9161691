/*
 * Runs one track's wheel colliders. Wheels register through SetWheelColliderInfo, and every time
 * the component is enabled a coroutine eases the suspension in. The public update methods then set
 * friction, smoothed torque and rate-limited steer angles on every registered collider. They also
 * refresh the cached values that load, RPM, rpmRatio, maxSpeed and grounded expose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Simulation
{
    public sealed class CubeTankTrack : MonoBehaviour, IVehicleElement, IDisableInMultiplayer, IWheelColliderInfo
	{
		public enum MachineSide
		{
			center,
			right,
			left
		}

		private const int NUM_HISTORY_ITEMS = 8;
		/// <summary>
		/// Most degrees a wheel's steer angle may move per call, before GetSteerAngle scales it by
		/// speedScaler.
		/// </summary>
		private const float TURNING_RATE = 1800f;
		private const float SUSPENSION_DIST_SET_TIME = 0.5f;

		public int Level = 1;

		public float clutchTurnScalar;

		public float maxTorque = 100f;

		public float motorizedBrakeTorque = 50f;

		public float acceleration = 1f;

		public float maxRPM = 100f;

		public TankTrackFriction friction;

		public string audioEvent = ResourceStrings.Lookup(-700158577);

		public WheelCollider centerCollider;

		public int distanceToCentreLine = 1;

		public float turnRateStopped = 45f;

		public float turnRateFullSpeed = 30f;

		public float speedRatioForMaxTurn = 0.2f;

		public float speedRatioForClutchTurn = 0.4f;

		private List<WheelColliderData> _allWheelColliders = new List<WheelColliderData>();

		private float _radius;

		private float _load;

		private float _avgRPM;

		private float _maxPosRPM;

		private float _avgRPMRatio;

		private float _maxRPMRatio;

		/// <summary>
		/// Largest wheel radius times maxRPM; recomputed when a wheel registers or LevelUp changes
		/// maxRPM, and 0 until a wheel registers.
		/// </summary>
		private float _maxVelocity;

		private bool _grounded;

		/// <summary>
		/// maxRPM as it was at Awake, the base LevelUp scales so repeated upgrades do not compound.
		/// </summary>
		private float _initialMaxRpm;

		/// <summary>
		/// Stays 1 when maxTorque is not positive at Awake, so load then equals the raw torque.
		/// </summary>
		private float _invMaxTorque = 1f;

		private Queue<float> _motorTorqueHistory = new Queue<float>();

		private Queue<float> _brakeTorqueHistory = new Queue<float>();

		private WheelHit _hit = default(WheelHit);

		private Dictionary<Transform, float> _currentAngles = new Dictionary<Transform, float>();

		internal Transform CachedTransform;

		internal CubeInput cubeInput;

		internal MachineSide machineSide;

		/// <summary>
		/// Starts the wheel's stored angle at 0 and keeps the largest radius; radii 0.4 then 0.5
		/// with maxRPM 100 give _maxVelocity 50.
		/// </summary>
		void IWheelColliderInfo.SetWheelColliderInfo(WheelColliderData data)
		{
			_currentAngles[data.wheelObj] = 0f;
			_allWheelColliders.Add(data);
			_radius = Mathf.Max(_radius, data.radius);
			_maxVelocity = _radius * maxRPM;
		}

		void IWheelColliderInfo.WheelColliderActivated()
		{
			JointSpring spring = default(JointSpring);
			spring.spring = 35000f;
			spring.damper = 4500f;
			spring.targetPosition = 0.6666f;
			JointSpring spring2 = spring;
			for (int i = 0; i < _allWheelColliders.Count; i++)
			{
				WheelColliderData wheelColliderData = _allWheelColliders[i];
				if (wheelColliderData.wheelCollider != null)
				{
					wheelColliderData.wheelCollider.suspensionSpring = spring2;
				}
			}
		}

		internal float load => _load;

		internal float RPM => _avgRPM;

		internal float posRPM => _maxPosRPM;

		internal float rpmRatio => _avgRPMRatio;

		internal float maxRPMRatio => _maxRPMRatio;

		internal float maxSpeed => _maxVelocity;

		internal bool grounded => _grounded;

		/// <summary>
		/// maxRPM is forced positive because CalculatRPM divides by it.
		/// </summary>
		private void OnValidate()
		{
			clutchTurnScalar = Mathf.Clamp(clutchTurnScalar, -1f, 1f);
			if (maxRPM <= 0f)
			{
				maxRPM = 1f;
			}
		}

		private void Awake()
		{
			CachedTransform = base.transform;
			_initialMaxRpm = maxRPM;
			cubeInput = base.gameObject.AddComponent<CubeInput>();
			if (maxTorque > 0f)
			{
				_invMaxTorque = 1f / maxTorque;
			}
		}

		private void OnEnable()
		{
			StartCoroutine(SetSuspensionDistance());
		}

		/// <summary>
		/// Drops suspension to zero and disables the colliders for one frame, then re-enables them
		/// and ramps distance and center offset linearly over 0.5 seconds; t = 0.25 gives 50
		/// percent, and the final call sets exactly 100.
		/// </summary>
		private IEnumerator SetSuspensionDistance()
		{
			SetSusponsionValues(0f);
			SetWheelCollidersEnabled(started: false);
			yield return null;
			SetWheelCollidersEnabled(started: true);
			float t = 0f;
			while (t < 0.5f)
			{
				float suspensionPercent = t / 0.5f;
				SetSusponsionValues(suspensionPercent);
				t += Time.deltaTime;
				yield return null;
			}
			SetSusponsionValues(1f);
		}

		private void SetSusponsionValues(float percent)
		{
			for (int i = 0; i < _allWheelColliders.Count; i++)
			{
				WheelColliderData wheelColliderData = _allWheelColliders[i];
				WheelCollider wheelCollider = wheelColliderData.wheelCollider;
				if (wheelCollider != null)
				{
					wheelCollider.suspensionDistance = wheelColliderData.suspensionDistance * percent;
					wheelCollider.center = wheelColliderData.centerOffset * percent;
				}
			}
		}

		private void SetWheelCollidersEnabled(bool started)
		{
			for (int i = 0; i < _allWheelColliders.Count; i++)
			{
				WheelColliderData wheelColliderData = _allWheelColliders[i];
				if (wheelColliderData.wheelCollider != null)
				{
					wheelColliderData.wheelCollider.enabled = started;
				}
			}
		}

		/// <summary>
		/// Scales from _initialMaxRpm, not the current maxRPM: base 100 with
		/// caterpillarTrackTopSpeed 1.2 gives 120, and the top-speed product follows.
		/// </summary>
		public void LevelUp(OverclockerLevelData data)
		{
			maxRPM = _initialMaxRpm * data.caterpillarTrackTopSpeed;
			_maxVelocity = _radius * maxRPM;
		}

		/// <summary>
		/// Absolute motor torque of the center collider as a fraction of maxTorque, e.g. 50 of 100
		/// gives 0.5; unchanged without a center collider.
		/// </summary>
		public void UpdateLoad()
		{
			if (centerCollider != null)
			{
				_load = Mathf.Abs(centerCollider.motorTorque) * _invMaxTorque;
			}
		}

		public void UpdateFriction(float dt)
		{
			// Reset each call; it becomes true only if at least one wheel reports a ground hit.
			_grounded = false;
			for (int i = 0; i < _allWheelColliders.Count; i++)
			{
				UpdateColliderFriction(_allWheelColliders[i].wheelCollider, dt);
			}
		}

		private void UpdateColliderFriction(WheelCollider wc, float dt)
		{
			if (!(wc != null) || !wc.GetGroundHit(out _hit) || !(_hit.collider != null))
			{
				return;
			}
			float num = 0.5f;
			if (_hit.collider.sharedMaterial != null)
			{
				num = _hit.collider.sharedMaterial.dynamicFriction;
			}
			// The contact normal goes to the friction object before both curves are built from it.
			friction.CalculateSlopeScalar(_hit.normal);
			wc.forwardFriction = friction.GetForwardWheelFrictionCurve(num, dt);
			wc.sidewaysFriction = friction.GetSidewaysWheelFrictionCurve(num, dt);
			_grounded = true;
		}

		public void SetTorque(float motorTorque, float brakeTorque, float turnPercent, Rigidbody rb)
		{
			AverageTorque(ref motorTorque, _motorTorqueHistory);
			AverageTorque(ref brakeTorque, _brakeTorqueHistory);
			for (int i = 0; i < _allWheelColliders.Count; i++)
			{
				WheelCollider wheelCollider = _allWheelColliders[i].wheelCollider;
				if (wheelCollider != null)
				{
					wheelCollider.motorTorque = motorTorque;
					wheelCollider.brakeTorque = brakeTorque;
				}
			}
		}

		/// <summary>
		/// Replaces torque with the mean of the last eight values, this one included; with fewer
		/// samples, 80 then 0 yield 80 then 40.
		/// </summary>
		private void AverageTorque(ref float torque, Queue<float> averageHistory)
		{
			averageHistory.Enqueue(torque);
			while (averageHistory.Count > 8)
			{
				averageHistory.Dequeue();
			}
			torque = 0f;
			foreach (float item in averageHistory)
			{
				torque += item;
			}
			torque /= (float)averageHistory.Count;
		}

		/// <summary>
		/// Sums signed rpm for the average and keeps the largest absolute rpm, then expresses it as
		/// a 0..1 share of maxRPM: 50 against 100 gives 0.5.
		/// </summary>
		public void CalculatRPM()
		{
			_avgRPM = 0f;
			_maxPosRPM = 0f;
			_maxRPMRatio = 0f;
			for (int i = 0; i < _allWheelColliders.Count; i++)
			{
				WheelCollider wheelCollider = _allWheelColliders[i].wheelCollider;
				if (wheelCollider != null)
				{
					float rpm = wheelCollider.rpm;
					float num = Mathf.Abs(rpm);
					_avgRPM += rpm;
					_maxPosRPM = Mathf.Max(num, _maxPosRPM);
					_maxRPMRatio = Mathf.Max(num, _maxRPMRatio);
				}
			}
			_avgRPM /= (float)_allWheelColliders.Count;
			_avgRPMRatio = Mathf.Clamp01(_maxPosRPM / maxRPM);
			_maxRPMRatio = Mathf.Clamp01(_maxRPMRatio / maxRPM);
		}

		/// <summary>
		/// Aims each wheel at a turning point. intendedXSpeed is a lateral position in body space,
		/// and the angle is atan of the wheel's forward offset over its lateral distance to that
		/// point, in degrees. Pivot 3, wheel at x 1, z 2 gives atan(2/2), 45 degrees.
		/// </summary>
		public void SteerAboutPoint(float intendedXSpeed, Rigidbody rb, float powerDir, float dot, float speedScaler)
		{
			float speedRatio = GetSpeedRatio(dot, speedScaler);
			for (int i = 0; i < _allWheelColliders.Count; i++)
			{
				WheelCollider wheelCollider = _allWheelColliders[i].wheelCollider;
				if (wheelCollider != null)
				{
					Transform transform = wheelCollider.transform;
					Vector3 vector = Quaternion.Inverse(rb.rotation) * (transform.position - rb.worldCenterOfMass);
					float num = intendedXSpeed - vector.x;
					// While powered, a wheel lying beyond the turning point gets distance 0 and so
					// a straight angle.
					if (powerDir != 0f && Mathf.Sign(intendedXSpeed) != Mathf.Sign(num))
					{
						num = 0f;
					}
					float y = vector.z;
					float f = ((!(Mathf.Abs(num) > 0.01f)) ? 0f : Mathf.Atan(y / num));
					float num2 = f;
					float num3 = num2 * 57.29578f;
					// At low powered speed the angle shrinks: speedRatio 0.1 against 0.2 halves
					// it.
					if (powerDir != 0f && speedRatio < speedRatioForMaxTurn)
					{
						num3 *= speedRatio / speedRatioForMaxTurn;
					}
					wheelCollider.steerAngle = GetSteerAngle(transform, num3, speedScaler);
				}
			}
		}

		/// <summary>
		/// Absolute speed over the scaled top-speed product, so 10 over 50 gives 0.2; returns 1
		/// while no top speed is known.
		/// </summary>
		public float GetSpeedRatio(float dot, float speedScaler)
		{
			float result = 1f;
			if (_maxVelocity > 0f)
			{
				float num = _maxVelocity * speedScaler;
				result = Mathf.Abs(dot) / num;
			}
			return result;
		}

		public void ReduceSteering(float speedScaler)
		{
			for (int i = 0; i < _allWheelColliders.Count; i++)
			{
				WheelCollider wheelCollider = _allWheelColliders[i].wheelCollider;
				if (wheelCollider != null)
				{
					wheelCollider.steerAngle = GetSteerAngle(wheelCollider.transform, 0f, speedScaler);
				}
			}
		}

		/// <summary>
		/// Moves the stored angle toward the target by at most 1800 times speedScaler: from 10 with
		/// step 3.6, a target of 45 yields 13.6.
		/// </summary>
		private float GetSteerAngle(Transform wheelTransform, float angleToTurn, float speedScaler)
		{
			float num = 1800f * speedScaler;
			float num2 = Mathf.Clamp(angleToTurn, _currentAngles[wheelTransform] - num, _currentAngles[wheelTransform] + num);
			_currentAngles[wheelTransform] = num2;
			return num2;
		}

		public void DrawDebug()
		{
		}
	}
}
