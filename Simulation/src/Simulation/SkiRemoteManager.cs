/*
 * Mirrors steering on a machine that is not driven locally: it moves only each ski's SkiGraphics
 * steer angle from the machine's control input and drives ski audio, applying no forces.
 * InitialiseMachineSkis pairs each CubeSki with its SkiGraphics and registers with the ticker.
 * Tick finds the IMachineControl lazily, then updates the angles every frame.
 */
using System.Collections.Generic;
using Svelto.Ticker;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Simulation
{
	public class SkiRemoteManager : IPhysicallyTickable, ITickable
	{
		/// <summary>
		/// Maps each ski to the SkiGraphics component on the same GameObject, whose angle is the
		/// only steering state this class changes.
		/// </summary>
		private Dictionary<CubeSki, SkiGraphics> _steeringCubeSkis = new Dictionary<CubeSki, SkiGraphics>();
		private IMachineControl _machineControl;
		private GameObject _gameObject;
		private Rigidbody _rigidbody;

		private SkiAudioManager skiAudioManager;

		public SkiRemoteManager()
		{ }

		public void InitialiseMachineSkis(Rigidbody _rigidbody, ITicker ticker)
		{
			var _gameObjectCubeSkis = _rigidbody.GetComponentsInChildren<CubeSki>();
			if (_gameObjectCubeSkis.Length == 0)
			{
				return;
			}

			this._rigidbody = _rigidbody;
			this._gameObject = this._rigidbody.gameObject;

			for (var i = 0; i < _gameObjectCubeSkis.Length; i++)
			{
				var cubeSki = _gameObjectCubeSkis[i];
				var skiGraphics = cubeSki.GetComponent<SkiGraphics>();
				_steeringCubeSkis[cubeSki] = skiGraphics;
			}

			// Sign up to get a manual update
			ticker.Add(this);

			skiAudioManager = new SkiAudioManager(this._rigidbody, _gameObjectCubeSkis);
		}

		public void Tick(float deltaTime)
		{
			if (_rigidbody == null)
			{
				return;
			}

			// The control component is searched for every frame until it is found, and until then
			// no steering is shown.
			if (_machineControl == null)
			{
				CacheMachineControl();
			}

			if (_machineControl == null)
			{
				return;
			}

			UpdateSkiSteering(deltaTime);
		}

		public void PhysicsTick(float deltaTime)
		{
			skiAudioManager.FixedUpdate(deltaTime);
		}

		private void UpdateSkiSteering(float deltaTime)
		{
			var headingLeft = _machineControl.horizontalAxis > 0;
			var headingRight = _machineControl.horizontalAxis < 0;
			if (headingLeft != headingRight)
			{
				// We're turning one way or another.
				var sign = 0f;
				if (headingLeft)
				{
					sign = 1;
				}
				else if (headingRight)
				{
					sign = -1;
				}
				// Same rate as the local manager: deltaTime 0.02 at 90 degrees per second moves
				// the visual angle 1.8 degrees, clamped to plus or minus maxSteerAngle.
				sign *= deltaTime;
				foreach (var kv in _steeringCubeSkis)
				{
					var ski = kv.Key;
					var graphics = kv.Value;
					if (ski.gameObject.activeSelf == false)
					{
						continue;
					}

					var angle = graphics.steerAngle;
					var maxAngle = ski.maxSteerAngle;
					var angleChange = sign * ski.steerDegreesPerSec;
					graphics.steerAngle = Mathf.Clamp(angle + angleChange, -maxAngle, maxAngle);
				}
			}
			else
			{
				// Return back to center.
				foreach (var kv in _steeringCubeSkis)
				{
					var ski = kv.Key;
					var graphics = kv.Value;
					if (ski.gameObject.activeSelf == false)
					{
						continue;
					}

					var angle = graphics.steerAngle;
					var angleChange = deltaTime * ski.steerDegreesPerSec;
					if (Mathf.Abs(angle) > angleChange)
					{
						graphics.steerAngle = angle - (angleChange * Mathf.Sign(angle));
					}
					else
					{
						graphics.steerAngle = 0;
					}
				}
			}
		}

		void CacheMachineControl()
		{
			// Takes the first MonoBehaviour on the machine's GameObject that implements
			// IMachineControl.
			var behaviours = _gameObject.GetComponents<MonoBehaviour>();

			foreach (var behaviour in behaviours)
			{
				if (behaviour is IMachineControl)
				{
					_machineControl = behaviour as IMachineControl;
					break;
				}
			}
		}
	}
}
