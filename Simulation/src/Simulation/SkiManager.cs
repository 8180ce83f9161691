/*
 * Applies ski physics to a machine's rigidbody on each physics step and turns player input into
 * steering. InitialiseMachineSkis collects every CubeSki under the rigidbody and registers with
 * the ticker. Tick then reads the horizontal axis into heading flags, which PhysicsTick uses after
 * it refreshes each ski's ground contact. Per-ski state lives in ski.data: isOnGround is written
 * first and read by drag, turning and thrust, and steerAngle is changed by steering before the
 * turning forces read it. The alignment rectifier callbacks switch steering input off and back on.
 */
using System;
using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.Ticker;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Simulation
{
	public class SkiManager : ComponentBase, IComponent, IPhysicallyTickable, ITickable
	{
		/// <summary>
		/// Rays of this length are cast from each ski along the machine's down direction, so a ski
		/// more than 0.4 units from a TurretMask collider counts as airborne.
		/// </summary>
		const float GROUND_RAYCAST_LENGTH = 0.4f;

		private List<CubeSki> _skis = new List<CubeSki>();
		private IMachineControl _machineControl;
		private Rigidbody _rigidbody;
		private Transform _transform;
		private bool _isHeadingLeft;
		private bool _isHeadingRight;
		private bool _isSteeringEnabled = true;

		private SkiAudioManager skiAudioManager;

		public void PhysicsTick(float deltaTime)
		{
			// Bail if destroyed.
			if (_rigidbody == null)
			{
				return;
			}

			// Remove destroyed skis automatically from the list.
			_skis.RemoveAll(ski => ski == null);

			// Apply our forces.
			UpdateSkiGroundState();
			// Order matters here: ground state feeds drag, turning and thrust, and steering sets
			// the angle that the turning forces use on this same step.
			HandleSkiSteering(deltaTime);
			ApplySkiDrag();
			ApplySkiCentripetalForce();
			ApplySkiThrust();

			// Update our audio.
			skiAudioManager.FixedUpdate(deltaTime);
		}

		public void Tick(float deltaTime)
		{
			// Input is sampled every frame into flags that PhysicsTick reads; while steering is
			// disabled both flags stay false, so the skis re-centre.
			if (_isSteeringEnabled)
			{
				_isHeadingLeft = _machineControl.horizontalAxis > 0;
				_isHeadingRight = _machineControl.horizontalAxis < 0;
			}
		}

		/// <summary>
		/// When the rigidbody has no CubeSki children this does nothing, so the manager is never
		/// ticked and its fields stay unset.
		/// </summary>
		public void InitialiseMachineSkis(Rigidbody _rigidbody, IMachineControl _machineControl, ITicker ticker)
		{
			// Get our skis.
			var _gameObjectCubeSkis = _rigidbody.GetComponentsInChildren<CubeSki>();
			if (_gameObjectCubeSkis.Length == 0)
			{
				return;
			}

			// Cache our references.
			_skis.AddRange(_gameObjectCubeSkis);
			this._machineControl = _machineControl;
			this._rigidbody = _rigidbody;
			_transform = _rigidbody.GetComponent<Transform>();

			// Sign up to get a manual update
			ticker.Add(this);

			// Setup our audio.
			skiAudioManager = new SkiAudioManager(_rigidbody, _gameObjectCubeSkis);
		}

		public void AlignmentRectifierStarted()
		{
			// Clearing both flags sends steering into its re-centring branch until
			// AlignmentRectifierEnded lets Tick set them again.
			_isSteeringEnabled = false;
			_isHeadingLeft = false;
			_isHeadingRight = false;
		}

		public void AlignmentRectifierEnded()
		{
			_isSteeringEnabled = true;
		}

		void UpdateSkiGroundState()
		{
			for (var i = 0; i < _skis.Count; i++)
			{
				var ski = _skis[i];
				// An inactive ski never counts as grounded, whatever the ray would hit.
				ski.data.isOnGround = ski.gameObject.activeSelf && Physics.Raycast(ski.CachedTransform.position, -_transform.up,
					GROUND_RAYCAST_LENGTH,
					PhysicsLayers.TurretMask);
			}
		}

		void HandleSkiSteering(float deltaTime)
		{
			// Both flags set, or neither, means there is no steering input, so the else branch
			// re-centres the skis.
			if (_isHeadingLeft != _isHeadingRight)
			{
				// We're turning one way or another.
				var sign = 0f;
				if (_isHeadingLeft)
				{
					sign = 1;
				}
				else if (_isHeadingRight)
				{
					sign = -1;
				}
				// Example: with deltaTime 0.02 and steerDegreesPerSec 90, a ski turns 1.8 degrees
				// this step, clamped to plus or minus maxSteerAngle.
				sign *= deltaTime;

				var ski = default(CubeSki);

				for (var i = 0; i < _skis.Count; i++)
				{
					ski = _skis[i];
					if (ski.gameObject.activeSelf == false)
					{
						continue;
					}

					var angle = ski.data.steerAngle;
					var maxAngle = ski.maxSteerAngle;
					var angleChange = sign * ski.steerDegreesPerSec;
					if (ski.backOfMachine)
					{
						// Rear skis steer the opposite way from front skis.
						angleChange *= -1;
					}
					ski.data.SetSteerAngle(Mathf.Clamp(angle + angleChange, -maxAngle, maxAngle));
				}
			}
			else
			{
				// Return back to center.
				var ski = default(CubeSki);

				for (var i = 0; i < _skis.Count; i++)
				{
					ski = _skis[i];
					if (ski.gameObject.activeSelf == false)
					{
						continue;
					}

					var angle = ski.data.steerAngle;
					var angleChange = deltaTime * ski.steerDegreesPerSec;
					// Steps back towards zero without overshooting: at 1 degree with a 1.8 degree
					// step the angle snaps to 0 instead of swinging to -0.8.
					if (Mathf.Abs(angle) > angleChange)
					{
						ski.data.SetSteerAngle(angle - (angleChange * Mathf.Sign(angle)));
					}
					else
					{
						ski.data.SetSteerAngle(0);
					}
				}
			}
		}

		void ApplySkiCentripetalForce()
		{
			// Get the num skis on the ground so we can recognise how to share the effect.
			var ski = default(CubeSki);

			var numOnGround = 0;
			// This counts active skis, not grounded ones, so localMass splits the machine's mass
			// across every active ski.
			for (var i = 0; i < _skis.Count; i++)
			{
				ski = _skis[i]; 
				if (ski.gameObject.activeSelf)
				{
					++numOnGround;
				}
			}
			if (numOnGround == 0)
			{
				return;
			}

			// Work out these values once. Velocity is normalised in order that the amount of velocity 
			// does not affect the turn amount.
			var velocity = _rigidbody.velocity;
			// Above speed 1 the velocity becomes a unit vector, so the friction term stops growing
			// with speed; below that the raw vector is kept.
			if (velocity.sqrMagnitude > 1f)
			{
				velocity.Normalize();
			}
			var forward = _transform.forward;
			var localMass = _rigidbody.mass / numOnGround;

			// Squared speed clamped to 0..1: a speed of 0.5 gives 0.25, and any speed of 1 or more
			// gives full torque.
			var unitSpeed = Mathf.Clamp01(_rigidbody.velocity.sqrMagnitude);

			for (var i = 0; i < _skis.Count; i++)
			{
				ski = _skis[i];

				if (ski.data.isOnGround == false)
				{
					continue;
				}

				var skiPosition = ski.CachedTransform.position;
				// Blend factor between the light and heavy configs: mass 150 with lightMass 100
				// and heavyMass 200 gives 0.5, and masses outside that range clamp to 0 or 1.
				var weight = Mathf.Clamp01(
					(_rigidbody.mass - ski.lightMass) / (ski.heavyMass - ski.lightMass));
				var steerRotation = Quaternion.Euler(Vector3.up * ski.data.steerAngle);
				var headingDir = steerRotation * forward;

				// Scale the heading direction with the speed of the ski.
				var perpSpeed = Vector3.Dot(velocity, headingDir);

				// The force opposes the velocity component along the ski's steered heading, scaled
				// by the blended friction per mass and by this ski's share of the mass; near-zero
				// components are skipped.
				if (Mathf.Abs(perpSpeed) > 0.001f)
				{
					var frictionForce = perpSpeed *
						((1f - weight) * ski.lightForces.forwardFrictionPerMass +
						 weight * ski.heavyForces.forwardFrictionPerMass);
					var dragForce = headingDir * frictionForce * localMass;
					_rigidbody.AddForceAtPosition(-dragForce, skiPosition);
					Debug.DrawRay(skiPosition, -dragForce * 0.01f, Color.magenta);
				}

				if (ski.data.steerAngle != 0)
				{
					// Torque grows with steer angle, speed and the ski's distance from the centre
					// of mass. Example: 20 degrees (0.349 rad) at full unitSpeed and 2 units out
					// gives 0.698, applied as angular acceleration about the machine's up axis.
					var torqueForce = ski.data.steerAngle * Mathf.Deg2Rad * unitSpeed * Vector3.Distance(skiPosition, _rigidbody.worldCenterOfMass);
					_rigidbody.AddTorque(
						_rigidbody.transform.up * torqueForce,
						ForceMode.Acceleration);
					Debug.DrawRay(skiPosition, Vector3.up * torqueForce * 0.01f, Color.cyan);
				}
			}
		}

		void ApplySkiDrag()
		{
			// Add drag based on speed.
			var ski = default(CubeSki);

			for (var i = 0; i < _skis.Count; i++)
			{
				ski = _skis[i];
				if (ski.data.isOnGround == false)
				{
					continue;
				}

				// Collect our drag values to interpolate from.
				var stoppedDrag = 0f;
				var intendedDrag = 1f;
				var fullDrag = 1f;
				var intendedSpeed = 8f;
				var fullSpeed = 10f;

				// Lerp between the light and heavy configs.
				if (_rigidbody.mass <= ski.lightMass)
				{
					stoppedDrag = ski.lightForces.stopped.drag;
					intendedDrag = ski.lightForces.intended.drag;
					fullDrag = ski.lightForces.full.drag;
					intendedSpeed = ski.lightForces.intendedSpeed;
					fullSpeed = ski.lightForces.fullSpeed;
				}
				else if (_rigidbody.mass >= ski.heavyMass)
				{
					stoppedDrag = ski.heavyForces.stopped.drag;
					intendedDrag = ski.heavyForces.intended.drag;
					fullDrag = ski.heavyForces.full.drag;
					intendedSpeed = ski.heavyForces.intendedSpeed;
					fullSpeed = ski.heavyForces.fullSpeed;
				}
				else
				{
					// Each field is blended linearly, so at weight 0.5 every value sits halfway
					// between its light and heavy setting.
					var weight = (_rigidbody.mass - ski.lightMass) / (ski.heavyMass - ski.lightMass);
					stoppedDrag = ski.lightForces.stopped.drag + weight * (ski.heavyForces.stopped.drag - ski.lightForces.stopped.drag);
					intendedDrag = ski.lightForces.intended.drag + weight * (ski.heavyForces.intended.drag - ski.lightForces.intended.drag);
					fullDrag = ski.lightForces.full.drag + weight * (ski.heavyForces.full.drag - ski.lightForces.full.drag);
					intendedSpeed = ski.lightForces.intendedSpeed + weight * (ski.heavyForces.intendedSpeed - ski.lightForces.intendedSpeed);
					fullSpeed = ski.lightForces.fullSpeed + weight * (ski.heavyForces.fullSpeed - ski.lightForces.fullSpeed);
				}

				// Get the speed component in the forward direction of the machine to work out how much drag to apply.
				var forwardSpeed = Mathf.Abs(Vector3.Dot(_transform.forward, _rigidbody.velocity));

				// Interpolate.
				var rel = 0f;
				// Drag follows a piecewise-linear curve over forward speed. With stopped 0,
				// intended 1, full 3, intendedSpeed 8 and fullSpeed 10, a speed of 4 gives 0.5, a
				// speed of 9 gives 2, and a speed of 10 or more gives 3.
				if (forwardSpeed >= fullSpeed)
				{
					rel = fullDrag;
				}
				else if (forwardSpeed >= intendedSpeed)
				{
					var amount = (forwardSpeed - intendedSpeed) / (fullSpeed - intendedSpeed);
					rel = intendedDrag + (amount * (fullDrag - intendedDrag));
				}
				else
				{
					var amount = forwardSpeed / intendedSpeed;
					rel = stoppedDrag + (amount * (intendedDrag - stoppedDrag));
				}

				// Put the drag in the correct direction to work with the rigidbody force adds.
				var normalisedVelocity = -_rigidbody.velocity.normalized;
				// The force acts at the centre of mass against the full velocity direction, once
				// per grounded ski, so more grounded skis add more drag; a zero velocity
				// normalises to zero and adds no force.
				_rigidbody.AddForce(normalisedVelocity * rel);
				Debug.DrawRay(ski.transform.position, normalisedVelocity * rel * 0.01f, Color.blue);
			}
		}

		private void ApplySkiThrust()
		{
			// Apply thrusting.
			for (var i = 0; i < _skis.Count; i++)
			{
				var ski = _skis[i];
				if (ski.data.isOnGround == false)
				{
					continue;
				}

				// Forward input is passed on only when it is non-zero; at zero, SetForwardAxis is
				// not called on this step.
				if (_machineControl.forwardAxis != 0)
				{
					ski.data.SetForwardAxis(_machineControl.forwardAxis);
				}
			}
		}
	}
}
