/*
 * Pushes the parent rigidbody along this cube's forward axis while the input matching its facing
 * direction is held, and shows jet particles to match. Update reads the input for FacingDirection
 * from the CubeInput component added in Awake, then starts or stops the particles. FixedUpdate
 * applies force only when the parent has a rigidbody, the player is local and functionals are
 * enabled. Thrust falls off as forward speed nears MaxVelocity, and LevelUp rescales MaxVelocity
 * from the value captured in Awake.
 */
using System;
using Svelto.IoC;
using UnityEngine;

public sealed class CubeJet : MonoBehaviour, IFunctionalsToggle, ILevelUpReceiver, IDisableOffScreen, IRemoteMultiplayer
{
	public float ForceMagnitude = 1f;

	public float MaxVelocity = 1f;

	public DiminishingReturnsScalar diminishingReturns;

	public ParticleSystem[] jetParticleSystems;

	public bool[] particlePlaying;

	public int Level = 1;

	private Rigidbody _jetRigidBody;

	/// <summary>
	/// MaxVelocity as set at Awake, so each LevelUp scales from this base instead of compounding on
	/// the last level.
	/// </summary>
	private float _initialMaxVelocity;

    [Inject]
    internal SwayController ceilingHeightManager
    {
        private get;
        set;
    }

	private bool _functionalsEnabled = true;

	public bool isRemotePlayer
	{
		private get;
		set;
	}

	public CubeFace FacingDirection
	{
		get;
		set;
	}

	public CubeInput cubeInput
	{
		get;
        private set;
	}

	public Transform CachedTransform
	{
		get;
        private set;
	}

	public bool input
	{
		get;
        private set;
	}

	public void SetFunctionalsEnabled(bool a)
	{
		_functionalsEnabled = a;
	}

	public void LevelUp(OverclockerLevelData a)
	{
		// For example, a base of 10 and thrusterTopSpeed 1.5 give 15, whatever level was applied
		// before.
		MaxVelocity = a.thrusterTopSpeed * _initialMaxVelocity;
	}

	private void Awake()
	{
		CachedTransform = transform;
		cubeInput = gameObject.AddComponent<CubeInput>();
		_initialMaxVelocity = MaxVelocity;
	}

	private void Start()
	{
		if (CachedTransform.parent != null)
		{
			_jetRigidBody = CachedTransform.parent.GetComponent<Rigidbody>();
		}
		// Sized to match jetParticleSystems so indexes line up; it lets Play and Stop run only
		// when a system's state actually changes.
		particlePlaying = new bool[jetParticleSystems.Length];
		int i = 0;
		while (i < jetParticleSystems.Length)
		{
			ParticleSystem particleSystem = jetParticleSystems[i];
			if (particleSystem != null)
			{
				particleSystem.Stop();
			}
			particlePlaying[i] = false;
			i++;
		}
	}

	private void ApplyThrust()
	{
		if (input)
		{
			// Forward speed is clamped to 0..MaxVelocity, so moving backwards counts as 0 and
			// speeds above the cap count as the cap before the curve scales the force.
			float num = CurveInterpolator.ComputeInterpolation(Mathf.Clamp(Vector3.Dot(_jetRigidBody.velocity, CachedTransform.forward), 0f, MaxVelocity), MaxVelocity, InterpollationCurve.SharpInverseSquare);
			Vector3 vector = CachedTransform.forward * ForceMagnitude * num * diminishingReturns.diminishingReturnsValue;
			vector = ceilingHeightManager.ApplyHeightOffset(vector, CachedTransform.position.y);
			// Force is applied at the jet's own position, so a jet off the centre of mass also
			// turns the body.
			_jetRigidBody.AddForceAtPosition(vector, CachedTransform.position);
		}
	}

	private void ProcessParticles()
	{
		int i = 0;
		while (i < jetParticleSystems.Length)
		{
			ParticleSystem particleSystem = jetParticleSystems[i];
			if (particleSystem != null)
			{
				// Particles follow input on remote players too, because only FixedUpdate checks
				// isRemotePlayer.
				if (input && _functionalsEnabled)
				{
					if (!particlePlaying[i])
					{
						particleSystem.Play();
						particlePlaying[i] = true;
					}
				}
				else if (particlePlaying[i])
				{
					particleSystem.Stop();
					particlePlaying[i] = false;
				}
			}
			i++;
		}
	}

	private void FixedUpdate()
	{
		// _jetRigidBody stays null when the jet had no parent at Start, and then no thrust is ever
		// applied.
		if (_jetRigidBody != null && !isRemotePlayer && _functionalsEnabled)
		{
			ApplyThrust();
		}
	}

	private void Update()
	{
		UpdateInput();
		ProcessParticles();
	}

	private void UpdateInput()
	{
		// If FacingDirection matches none of the six faces, input keeps its previous value.
		CubeFace facingDirection = FacingDirection;
		if (facingDirection != CubeFace.Up)
		{
			if (facingDirection != CubeFace.Down)
			{
				if (facingDirection != CubeFace.Front)
				{
					if (facingDirection != CubeFace.Back)
					{
						if (facingDirection != CubeFace.Right)
						{
							if (facingDirection == CubeFace.Left)
							{
								input = cubeInput.Left;
							}
						}
						else
						{
							input = cubeInput.Right;
						}
					}
					else
					{
						input = cubeInput.Back;
					}
				}
				else
				{
					input = cubeInput.Forward;
				}
			}
			else
			{
				input = cubeInput.Down;
			}
		}
		else
		{
			input = cubeInput.Up;
		}
	}

	public void Break()
	{
		// Removes only this component; the cube's GameObject stays.
		UnityEngine.Object.Destroy(this);
	}
}
