/*
 * Positions, steers and spins a wheel model each physics step so that it follows the ground under
 * the vehicle. SetWheelColliderInfo supplies the radius and suspension reach. Start finds the
 * vehicle's rigidbody through the injected registries, reads the steering and RPM limits from
 * CubeWheel, and adds look-at and stretch helpers to the suspension arms. Each FixedUpdate
 * measures travel since the last step, takes a steer angle from CubeWheel or from the body's yaw
 * change, then raycasts down to place and turn the wheel. If SetWheelColliderInfo has not run
 * before Start, the inverse circumference stays 1.
 */
#pragma warning disable 1591

using UnityEngine;

namespace Simulation
{
	public sealed class IndependentWheelGraphics : MonoBehaviour, IDisableOffScreen, IWheelColliderInfo
	{
		/// <summary>
		/// Applied once per step to the previous speed while the wheel is airborne; 0.97 drops it
		/// by 3% and 1.04 raises it by 4%.
		/// </summary>
		private const float WHEEL_SLOW_DOWN_RATE = 0.97f;
		private const float WHEEL_SPEED_UP_RATE = 1.04f;

		public Transform wheelToRotate;
		public Transform wheelVerticalPosition;
		public Transform lowerSuspensionArmLook;
		public Transform lowerSuspensionStretchTarget;
		public Transform upperSuspensionArmLook;
		public Transform upperSuspensionArmWheelSide;
		public Transform steeringNode;
		public Transform baseRotation;
		public Vector3 rotationAxis = Vector3.forward;

		private Transform T;
		private float _distanceToGround;
		private int _raycastLayer;
		/// <summary>
		/// Stays 1 until Start computes 1/(2πr); this happens only when the radius is positive.
		/// </summary>
		private float _invCircumfrence = 1f;
		/// <summary>
		/// Overwritten by SetWheelColliderInfo with the radius plus the scaled suspension distance.
		/// </summary>
		private float _fullSuspensionDistance = 0.32000000f;

		private float _radius;
		private float _rpm;
		private WheelHit _wheelHit;
		private RaycastHit _raycastHit;
		private Vector3 _prevPos;
		/// <summary>
		/// Multiplies the per-step yaw change when the steer angle comes from motion.
		/// </summary>
		private float _steerScale = 10f;
		private float _speed;
		private float _prevSpeed;
		private Quaternion _prevRotation;
		private float _steerAngle;
		private float _maxSteeringAngle;
		private float _maxRPM;

		private float _wheelForwardOffset;

		private CubeWheel _cubeWheel;

		//Relative transform decl.
		private Transform _rbTransform;
		private Rigidbody _rigidBody;
		private IMachineControl _inputWrapper;

		private int _owner;
		private bool _destroyed;

		private bool _oppositeDrivingSeat;
		private bool _reversing;

		private RigidbodyRegistry _rigidbodyContainer;
		private BoardService _machineRootContainer;

		void IWheelColliderInfo.SetWheelColliderInfo(WheelColliderData wheelColliderData)
		{
			// Only the x component of world scale is applied to the radius and the suspension
			// distance.
			float scale = wheelColliderData.wheelObj.lossyScale.x;
			float suspensionDistance = wheelColliderData.suspensionDistance * scale;

			_radius = wheelColliderData.radius * scale;
			_fullSuspensionDistance = _radius + suspensionDistance;
			// Height of the wheel node above the cube root along the cube's up; UpdateWheelGFX
			// adds it back along T.up.
			_wheelForwardOffset = Vector3.Dot(wheelVerticalPosition.position - wheelColliderData.cubeRoot.position, wheelColliderData.cubeRoot.up);
		}

		void IWheelColliderInfo.WheelColliderActivated() {}

		[Svelto.IoC.Inject]
		internal RigidbodyRegistry rigidbodyContainer
		{
			private get => _rigidbodyContainer; set => _rigidbodyContainer = value;
		}
		[Svelto.IoC.Inject]
		internal BoardService machineRootContainer
		{
			private get => _machineRootContainer; set => _machineRootContainer = value;
		}

		private void Awake()
		{
			T = this.transform;
		}

		private void Start()
		{
			GameObject machineObject = GameObjectUtils.GetRootObject(this.transform);

			int machinePlayer = machineRootContainer.GetMachinePlayer(TargetType.Player, machineObject);

			_rigidBody = rigidbodyContainer.Get(TargetType.Player, machinePlayer);
			_rbTransform = _rigidBody.transform;

			_inputWrapper = _rbTransform.GetComponent<IMachineControl>();

			_prevPos = T.position;

			_cubeWheel = GetComponent<CubeWheel>();
			if(_cubeWheel != null)
			{
				_maxSteeringAngle = _cubeWheel.maxSteeringAngle;
				_maxRPM = _cubeWheel.maxRPM;
			}

			// Set for wheels whose up points against the body's right; their speed is negated so
			// they spin the same way as the wheels on the other side.
			_oppositeDrivingSeat = Vector3.Dot(transform.up, _rbTransform.right) < 0f;
			_raycastLayer = PhysicsLayers.TurretMask;

			SuspensionLookAt lookat = null;

			if(upperSuspensionArmWheelSide != null && upperSuspensionArmLook != null)
			{
				lookat = upperSuspensionArmWheelSide.gameObject.AddComponent<SuspensionLookAt>();

				lookat.InitialiseLook(upperSuspensionArmLook, baseRotation, false);
			}

			if(upperSuspensionArmLook != null && wheelVerticalPosition != null)
			{
				lookat = upperSuspensionArmLook.gameObject.AddComponent<SuspensionLookAt>();

				lookat.InitialiseLook(wheelVerticalPosition, baseRotation, false);
			}

			if(lowerSuspensionArmLook != null)
			{
				if(wheelVerticalPosition != null)
				{
					lookat = lowerSuspensionArmLook.gameObject.AddComponent<SuspensionLookAt>();

					lookat.InitialiseLook(wheelVerticalPosition, baseRotation, true);
				}

				SuspensionStretch stretch = lowerSuspensionArmLook.gameObject.AddComponent<SuspensionStretch>();

				stretch.InitialiseStretch(lowerSuspensionStretchTarget);
			}

			if(_radius > 0f)
			{
				// Example: a radius of 0.5 gives a circumference of 3.14 and an inverse of about
				// 0.318.
				_invCircumfrence = 1f / (2f * Mathf.PI * _radius);
			}
		}


		private void FixedUpdate()
		{
			// Skips every step until Start has found the body.
			if(_destroyed || _rbTransform == null)
			{
				return;
			}

			// UpdateSpeed must run first: it sets _reversing for the steering and _speed for the
			// spin.
			UpdateSpeed();

			UpdateRotation();

			UpdateWheelGFX();
		}

		private void UpdateRotation()
		{
			// Remote players, or wheels without a CubeWheel, get their steering from the body's
			// motion.
			if(_cubeWheel == null || _cubeWheel.isRemotePlayer)
			{
				UpdateVelocityBasedRotation();
			}
			else
			{
				UpdateWheelBasedRotation();
			}
		}
		private void UpdateWheelBasedRotation()
		{
			_steerAngle = Mathf.Clamp(_cubeWheel.steerAngle, -_maxSteeringAngle, _maxSteeringAngle);
		}
		private void UpdateVelocityBasedRotation()
		{
			Quaternion rot = _rbTransform.rotation;
			Quaternion delta = rot * Quaternion.Inverse(_prevRotation);

			_steerAngle = delta.eulerAngles.y;
			// Wraps the angle to -180..180; for example 358 becomes -2.
			if(_steerAngle > 180f)
			{
				_steerAngle -= 360f;
			}

			// A wheel ahead of the centre of mass along z steers against the yaw direction.
			bool frontWheel = base.transform.localPosition.z < _rigidBody.centerOfMass.z;

			if(frontWheel)
			{
				_steerAngle = -_steerAngle;
			}

			if(_reversing)
			{
				_steerAngle = -_steerAngle;
			}

			// Example: a 1.5° yaw change times 10 gives 15°, which is then clamped to the maximum
			// steering angle.
			_steerAngle = Mathf.Clamp(_steerAngle * _steerScale, -_maxSteeringAngle, _maxSteeringAngle);

			_prevRotation = rot;
		}
		private void UpdateSpeed()
		{
			Vector3 currPos = T.position;

			Vector3 diff = currPos - _prevPos;

			// Displacement per step projected on the body's forward axis, so the speed is in
			// distance per FixedUpdate.
			_speed = Vector3.Dot(diff, _rbTransform.forward);
			_reversing = (_speed < 0f);

			if(_oppositeDrivingSeat)
			{
				_speed = -_speed;
			}

			_prevPos = currPos;
		}
		private void UpdateWheelGFX()
		{
			// The ray reaches full suspension plus the radius; ground beyond that counts as no
			// hit.
			bool hasHit = Physics.Raycast(T.position, Vector3.down, out _raycastHit, _fullSuspensionDistance + _radius, _raycastLayer);

			if(hasHit == true)
			{
				_distanceToGround = _raycastHit.distance;
			}
			else
			{
				// With no hit, the wheel hangs at full suspension distance.
				_distanceToGround = _fullSuspensionDistance;
			}

			float clampLength = Mathf.Clamp(_distanceToGround, 0f, _fullSuspensionDistance);

			if(wheelVerticalPosition != null)
			{
				// Drops the wheel by the ground distance minus the radius along the body's up;
				// example: a distance of 0.6 and a radius of 0.3 move it down 0.3.
				Vector3 wheelPos = T.position + (T.up * _wheelForwardOffset) - ((clampLength - _radius) * _rbTransform.up);

				wheelVerticalPosition.position = wheelPos;
			}
			if(steeringNode != null)
			{
				steeringNode.localRotation = Quaternion.AngleAxis(_steerAngle, Vector3.up);
			}

			if(wheelToRotate != null)
			{
				// In the air, the spin follows the throttle instead of the measured travel.
				if(hasHit == false)
				{
					if(_inputWrapper.forwardAxis != 0f)
					{
						// Grows the previous speed by 4%; the 0.01 floor lets the spin start from
						// rest. Example: 0.5 becomes 0.52.
						float speed = Mathf.Max(Mathf.Abs(_prevSpeed) * WHEEL_SPEED_UP_RATE, 0.01f);

						float max = _maxRPM * _radius;

						// At or above maxRPM times the radius, _speed keeps its measured value.
						if(speed < max)
						{
							// The sign comes from the axle direction relative to the body's
							// forward, times the throttle sign.
							float forwardAxis = Mathf.Sign(Vector3.Dot(T.right, _rbTransform.forward) * _inputWrapper.forwardAxis);

							_speed = speed * forwardAxis;
						}
					}
					else
					{
						float newSpeed = _prevSpeed * WHEEL_SLOW_DOWN_RATE;

						// The decay is used only when it is smaller in magnitude than the measured
						// speed.
						if(Mathf.Abs(newSpeed) < Mathf.Abs(_speed))
						{
							_speed = newSpeed;
						}
					}
				}

				// Turns per step are travel divided by circumference; example: 0.1 of travel with
				// a radius of 0.5 gives 0.0318 turns, about 11.5°.
				_rpm = _speed * _invCircumfrence;
				_prevSpeed = _speed;

				wheelToRotate.Rotate(rotationAxis, _rpm * 360f, Space.World);
			}
		}
	}
}
