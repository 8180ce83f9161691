/*
 * Animates the rotors of a flying machine once per tick. It eases a shared rate toward the value
 * given by SetTargetRate, then handles each visible rotor in turn: it spins the rotor's pivot at a
 * speed blended by that rate, tilts it toward the driver's current move input, and places a ground
 * dust effect where a short raycast meets a surface. Rotors are registered and dropped from
 * outside through AddRotor and RemoveRotor, and a new target rate only takes effect gradually over
 * later ticks. Hidden rotors skip animation and have their dust faded out.
 */
using Svelto.Ticker;
using UnityEngine;
using System.Collections.Generic;
using Simulation;

#pragma warning disable

sealed class CubeRotorAnimator : ITickable
{
	MachineDriver                _machineDriver;
	Transform                    _machineTransform; // CubeDrone transform
	List<CubeRotor>              _rotors = new List<CubeRotor>();
	/// <summary>
	/// Blend factor between the slow and fast spin rates; Spin clamps it to 0..1, so targets
	/// outside that range only saturate the blend.
	/// </summary>
	float                        _currentRate = 0f;
	// tweakable parameters
	float                        _rateChangeSpeed = 1.0f;

	float                        _targetRate;

	float GetTargetRate()
	{
		return _targetRate;
	}

	public CubeRotorAnimator(MachineDriver cubeDroneNode, Rigidbody cubeDroneRigidBody)
	{
		_machineDriver = cubeDroneNode;
		_machineTransform = cubeDroneRigidBody.GetComponent<Transform>();
	}

	public void SetTargetRate(float speed)
	{
		_targetRate = speed;
	}
	public void AddRotor(CubeRotor rotor)
	{
		_rotors.Add(rotor);
	}
	public void RemoveRotor(CubeRotor rotor)
	{
		_rotors.Remove(rotor);
	}

	/// <summary>
	/// Moves _currentRate toward the target by at most _rateChangeSpeed * deltaTimeSec and never
	/// overshoots: with rate 0, target 1 and a 0.1 s tick it becomes 0.1, and when only 0.05
	/// remains the Min picks 0.05 and lands exactly on the target.
	/// </summary>
	public void Tick(float deltaTimeSec)
	{
		// control wingspeed centripetal effect magnitude
		_currentRate += Mathf.Sign(GetTargetRate() - _currentRate) * 
			Mathf.Min(_rateChangeSpeed * deltaTimeSec, Mathf.Abs(GetTargetRate() - _currentRate));   

		for (int i = 0; i < _rotors.Count; ++i)
		{
			CubeRotor rotor = _rotors[i];

			if (rotor.isHidden == false)
			{
				Spin(rotor, deltaTimeSec);      // spin
				Tilt(rotor, deltaTimeSec);      // tilt
				UpdateGroundEffect(rotor);      // ground effect
			}
			else
			{
				HideGroundEffect(rotor);
			}
		}
	}

	/// <summary>
	/// The angle added each call comes only from the per-frame rates, independent of deltaTimeSec;
	/// for example, rate 0.25, slow 10 and fast 30 give 0.75*10 + 0.25*30 = 15 degrees about local
	/// Y before the random scale.
	/// </summary>
	void Spin(CubeRotor rotor, float deltaTimeSec)
	{
		if (rotor.spinningPivot != null)
		{
			// calculate the spin for this update
			float spin = Mathf.Clamp01(1f - _currentRate) * rotor.graphics.rotateRatePerFrame +
				Mathf.Clamp01(_currentRate) * rotor.graphics.rotateRateFastPerFrame;

			spin *= rotor.graphics.rotateRandomScale;

			rotor.spinningPivot.Rotate(0f, spin, 0f);
		}
	}

	/// <summary>
	/// Builds a roll axis from the driver's move flags (opposite flags cancel), mapping left and
	/// right to forward or back by the rotor's spin direction, then eases the stored tilt toward a
	/// tiltAmount-degree rotation about that axis at tiltRate degrees per second.
	/// </summary>
	void Tilt(CubeRotor rotor, float deltaTimeSec)
	{
		if (rotor.tiltPivot != null && rotor.rotorData.directionalSpinEnabled)
		{
			Vector3 roll = Vector3.zero;

			if (_machineDriver.MoveForward)
			{
				roll += Vector3.right;
			}
			if (_machineDriver.MoveBackward)
			{
				roll += Vector3.left;
			}
			if (_machineDriver.MoveRight)
			{
				if (rotor.rotorData.dirOfSpinCCW)
				{
					roll += Vector3.forward;
				}
				else
				{
					roll += Vector3.back;
				}
			}
			if (_machineDriver.MoveLeft)
			{
				if (rotor.rotorData.dirOfSpinCCW)
				{
					roll += Vector3.back;
				}
				else
				{
					roll += Vector3.forward;
				}
			}

			// factor che rotation rispetto al cubeocolettero
			Vector3 rollFactored = Vector3.zero;
			// Turns the axis from machine space into world space, matching the world-space Rotate
			// below.
			rollFactored = _machineTransform.rotation * roll;
			Quaternion targetTilt = Quaternion.AngleAxis(rotor.graphics.tiltAmount, rollFactored);

			rotor.graphics.currentTilt = Quaternion.RotateTowards(rotor.graphics.currentTilt, targetTilt, rotor.graphics.tiltRate * deltaTimeSec);

			// Resetting first keeps the world-space Rotate from piling onto last tick's tilt.
			rotor.tiltPivot.localRotation = Quaternion.identity;
			rotor.tiltPivot.Rotate(rotor.graphics.currentTilt.eulerAngles, Space.World);
		}
	}

	void UpdateGroundEffect(CubeRotor rotor)
	{
		Transform groundEffectTransform = rotor.graphics.groundEffect;

		if (groundEffectTransform != null)
		{
			bool upHit = false, downHit = false;
			RaycastHit raycastHitUp;
			RaycastHit raycastHitDown;

			float distance = rotor.graphics.effectDistance;
			Vector3 position = rotor.CachedTransform.position;

			// Casts both ways along the rotor's up axis, each limited to effectDistance and the
			// moving-layer mask, so a surface on either side can carry the effect.
			upHit = Physics.Raycast(position, -rotor.CachedTransform.up, out raycastHitUp, distance, PhysicsLayers.MovingMask);
			downHit = Physics.Raycast(position, rotor.CachedTransform.up, out raycastHitDown, distance, PhysicsLayers.MovingMask);

			RaycastHit raycastHit = raycastHitUp;

			if (upHit || downHit)
			{
				// Select the closest surface, and fallback for null hits.
				if (upHit == downHit)
				{
					// Only reached when both casts hit, since at least one did; the nearer hit
					// wins and ties go to raycastHitUp.
					raycastHit = raycastHitUp.distance <= raycastHitDown.distance ? raycastHitUp : raycastHitDown;
				}
				else
				{
					raycastHit = upHit ? raycastHitUp : raycastHitDown;
				}

				rotor.graphics.groundEffectHidden = false;

				groundEffectTransform.position = raycastHit.point;
				// Faces the effect into the surface, then applies the per-rotor offset rotation in
				// its own space.
				groundEffectTransform.LookAt(groundEffectTransform.position - raycastHit.normal);
				groundEffectTransform.Rotate(rotor.graphics.effectRotation, Space.Self);

				for (int i = 0; i < rotor.graphics.particleSystems.Length; ++i)
				{
					ParticleSystem particleSystem = rotor.graphics.particleSystems[i];

					if (particleSystem != null)
					{
						Color startColor = particleSystem.startColor;
						// Fades particles with distance: effectDistance 4 and a hit 1 away give
						// alpha 1 - 0.25 = 0.75, and a hit at the full distance gives 0.
						startColor.a = Mathf.Clamp01(1 - (raycastHit.distance / distance));
						particleSystem.startColor = startColor;
					}
				}
			}
			else
			{
				HideGroundEffect(rotor);
			}
		}
	}

	void HideGroundEffect(CubeRotor rotor)
	{
		// disable ground effects
		if (!rotor.graphics.groundEffectHidden)
		{
			// The flag makes hiding run once until a later hit clears it, so alpha is not
			// rewritten every tick.
			rotor.graphics.groundEffectHidden = true;

			for (int i = 0; i < rotor.graphics.particleSystems.Length; ++i)
			{
				ParticleSystem particleSystem = rotor.graphics.particleSystems[i];

				if (particleSystem != null)
				{
					Color startColor = particleSystem.startColor;
					startColor.a = 0;
					particleSystem.startColor = startColor;
				}
			}
		}
	}
}
