/*
 * Animates one tank track's visuals from physics. Each fixed step it raycasts down from every
 * suspension point to place the suspension graphics. It then finds the track's signed speed from
 * how far its transform moved along the vehicle body's forward, and turns that speed into RPM to
 * scroll the track material. Each frame it spins the wheel transforms from the same speed. Wheel
 * radii reported through SetWheelColliderInfo feed both the matching spinning items and the scroll
 * item.
 */
using UnityEngine;

namespace Simulation
{
	public class TankTrackGraphics : MonoBehaviour, IDisableOffScreen, IIsGrounded, IWheelColliderInfo
	{
		public Transform baseRotation;
		public TrackSuspensionItem[] suspensionItems = new TrackSuspensionItem[0];
		public WheelSpinItem[] spinningItems = new WheelSpinItem[0];
		public TrackScrollItem trackScroll;

		Transform T;
		Transform _root;
		RaycastHit _raycastHit;
		int _raycastLayer;
		Vector3 _prevPos;
		float _speed;

		void Awake()
		{
			T = transform;
			// Mask with two physics layers set; the suspension raycasts hit nothing on other
			// layers.
			_raycastLayer = (1 << PhysicsLayers.LayerIndex14) | (1 << PhysicsLayers.LayerIndex12);
		}

		void Start()
		{
			// Seeding the previous position makes the first speed sample measure motion since
			// Start, not from the world origin.
			_prevPos = T.position;
			// The parent rigidbody's forward axis decides whether speed counts as forward or
			// reverse.
			_root = GameObjectUtils.GetParentRigidbodyObject(T).transform;

			trackScroll.InitScrolling();
			for (int i = 0; i < suspensionItems.Length; i++)
			{
				suspensionItems[i].InitSuspension(T, baseRotation);
			}
		}

		void IWheelColliderInfo.SetWheelColliderInfo(WheelColliderData _wheelColliderInfo)
		{
			for (int i = 0; i < spinningItems.Length; i++)
			{
				WheelSpinItem item = spinningItems[i];
				if (item.wheelObj == _wheelColliderInfo.wheelObj)
				{
					item.InitSpinning(_wheelColliderInfo.radius);
				}
			}

			// Every reported radius reaches the track scroll, whether or not a spinning item
			// matched its wheel.
			trackScroll.AddWheelRadius(_wheelColliderInfo.radius);
		}

		void IWheelColliderInfo.WheelColliderActivated() {}

		void FixedUpdate()
		{
			for (int i = 0; i < suspensionItems.Length; i++)
			{
				UpdateSuspension(suspensionItems[i]);
			}

			Vector3 newPos = T.position;
			Vector3 deltaPos = newPos - _prevPos;
			// Reversing gives -1. Example: moving 0.1 units forward in a 0.02 s step gives a speed
			// of 5, and the same move backwards gives -5.
			float dir = Mathf.Sign(Vector3.Dot(deltaPos, _root.forward));
			_speed = dir * deltaPos.magnitude / Time.deltaTime;
			_prevPos = newPos;

			UpdateTrackScrolling();
		}

		// wheels
		void Update()
		{
			for (int i = 0; i < spinningItems.Length; i++)
			{
				UpdateWheelSpinning(spinningItems[i]);
			}
		}

		bool _isGrounded;
		public bool isGrounded { get { return _isGrounded; } set { _isGrounded = value; } }

		void UpdateSuspension(TrackSuspensionItem item)
		{
			// get item raycast
			float suspensionDist = item.raycastDist;
			// Each item overwrites isGrounded, so after the loop it holds only the last suspension
			// item's result.
			isGrounded = Physics.Raycast(item.raycastingObj.position, -item.raycastingObj.up, out _raycastHit, item.raycastDist, _raycastLayer);
			if (isGrounded)
			{
				// On a miss the graphic stays at the full raycast distance.
				suspensionDist = _raycastHit.distance;
			}

			// set suspension grpahics
			if (item.transform != null)
			{
				Vector3 start = item.raycastingObj.position;
				Vector3 direction = -T.right;
				// The graphic is offset suspensionDist along -T.right from the ray origin, not
				// along the ray direction.
				Vector3 graphicsPos = start + direction * suspensionDist;
				item.transform.position = graphicsPos;
			}
		}

		void UpdateTrackScrolling()
		{
			CalculateRPM();
			var rpmAvg = rpm;

			// Zero or less skips smoothing and the raw rpm is used.
			if (trackScroll.numberFramesToAvg > 0)
			{			
				trackScroll.pastRPM.Enqueue(rpm);
				// Keeps only the newest numberFramesToAvg samples; with 3 and samples 60, 90, 120,
				// 150 the oldest drops and the average is 120.
				while (trackScroll.pastRPM.Count > trackScroll.numberFramesToAvg)
				{
					trackScroll.pastRPM.Dequeue();
				}

				rpmAvg = 0;
				foreach (var frame in trackScroll.pastRPM)
				{
					rpmAvg += frame;
				}
				rpmAvg /= trackScroll.pastRPM.Count;
			}

			// update scrolling
			trackScroll.scrollAmount += rpmAvg * trackScroll.scrollScale * wheelScrollScale * Time.deltaTime / 60.0f;
			// The scroll amount above advances by rpm/60 revolutions per second times both scales;
			// only the V offset moves.
			trackScroll.scrollingMaterial.mainTextureOffset = new Vector2(0.0f, trackScroll.scrollAmount);
		}

		void UpdateWheelSpinning(WheelSpinItem item)
		{
			// Degrees for this frame are revolutions per second times 360 times frame time, while
			// speed itself changes only in FixedUpdate.
			var teticks = GetRPM(item) * trackScroll.scrollScale * wheelScrollScale * 360.0f * Time.deltaTime / 60.0f;
			teticks *= item.sizeScale * item.spinScale;

			item.spinningTransform.Rotate(item.axis, teticks, Space.Self);
		}

		void CalculateRPM()
		{
			// Example: speed 6.28 with radius 0.5 gives about 2 revolutions per second, so 120
			// rpm.
			var rps = _speed / (trackScroll.radius * Mathf.PI * 2f);
			rpm = 60f * rps; // rpm = rps * 60
			// Holds only the latest magnitude, not a running maximum.
			maxRPM = Mathf.Abs (rpm);
		}

		float GetRPM(WheelSpinItem item)
		{
			float rps = _speed / (item.wheelRadius * Mathf.PI * 2f);
			return rps * 60f;
		}

		public float rpm { get; private set; }
		public float maxRPM { get; private set; }
        
        /// <summary>
        /// Left unset it is 0, which stops both scrolling and wheel spin.
        /// </summary>
        public float wheelScrollScale { private get; set; }
    }
}
