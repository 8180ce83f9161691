/*
 * Stretches a beam along its local z axis to the hit distance and turns its beam child toward the
 * hit with its up vector toward the camera. StartBeam shows and sizes it, UpdateBeam resizes and
 * aims it, and StopBeam hides it.
 */
using UnityEngine;

namespace Simulation
{
	public class NanoBeamLaserGfx : MonoBehaviour
	{
		public Transform beam;
		public float beamScaleFactor = 2.5f;

		Vector3 _hitPosition;
		Transform _cameraTransform;

		bool _isActive;
		public bool IsActive
		{
			get { return _isActive; }
		}

		float _maxRange;
		public float MaxRange
		{
			get { return _maxRange; }
			set { _maxRange = value; }
		}

		void Awake()
		{
			// Needs a camera tagged MainCamera when the object wakes.
			_cameraTransform = Camera.main.transform;
		}

		public void StartBeam(float distance)
		{
			gameObject.SetActive(true);
			_isActive = true;

			var t = transform;

			var scale = t.localScale;
			// A MaxRange of zero or less means no clamp; for example, distance 40, MaxRange 30 and
			// factor 2.5 give a z scale of 75.
			var untrimmedBeamLength = (_maxRange > 0f ? Mathf.Min(distance, _maxRange) : distance) * beamScaleFactor;

			scale.z = untrimmedBeamLength;
			t.localScale = scale;
		}

		public void StopBeam()
		{
			_isActive = false;
			gameObject.SetActive(false);
		}

		public void UpdateBeam(Vector3 hitPosition, float distance)
		{
			var t = transform;

			_hitPosition = hitPosition;
			var untrimmedBeamLength = (_maxRange > 0f ? Mathf.Min(distance, _maxRange) : distance) * beamScaleFactor;
			var scale = t.localScale;
			scale.z = untrimmedBeamLength;
			t.localScale = scale;

			UpdateFaceCamera();
		}

		void UpdateFaceCamera()
		{
			// The beam is first aimed on UpdateBeam, since StartBeam only sizes it.
			var vecToCamera = _cameraTransform.position - beam.position;

			beam.LookAt(_hitPosition, vecToCamera);
		}

		void OnDisable()
		{
		}
	}
}
