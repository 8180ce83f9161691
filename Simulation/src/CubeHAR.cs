/*
 * Drives a cube that charges and releases a pulse, pushing its parent rigidbody upward and
 * backward while applying a roll torque. For the local player's cubes, Update turns the press,
 * hold and release edges of PulseAR into calls on harManager, with which enabled cubes are
 * registered. For other cubes it only plays the fire effect and sound when PulseAR is set.
 * ApplyForces and FireSFX share _chargeStartTime, which sets both the force bonus and the
 * two-second cutoff for remote calls.
 */
using Fabric;
using Svelto.IoC;
using UnityEngine;

public sealed class CubeHAR : MonoBehaviour
{
    private const float REMOTE_REPEAT_TIME = 2f;
    private const float REMOTE_MIN_VELOCITY = 0.01f;
    private const float BACKWARDS_FACTOR = 0.5f;
    private const float MAX_CHARGE_TIME = 2f;
    private const float EXTRA_FORCE_MULTIPLIER = 1f;

    [Inject]
    internal ActiveCubeTracker harManager { private get; set; }

    [Inject]
    internal BoardService machineRootContainer { private get; set; }

    [Inject]
    internal TargetHierarchyMap playerMachinesContainer { private get; set; }

    [Inject]
    internal TargetRegistry playerTeamsContainer { private get; set; }

    [Inject]
    internal GameObjectPool gameObjectPool { get; set; }

    public bool isActive;

    public ParticleSystem[] loopSFX;

    public GameObject fireSFX;

    public int level;

    public float maxMass;

    public float accel;

    public float torqueNoWings;

    public float torqueWithWings;

    public string activeSound;

    public string loopSound;

    public string fireSound;

    public string chargeSound;

    /// <summary>
    /// True when the parent has any aerofoil, leg or hover blade below it, which selects
    /// torqueWithWings instead of torqueNoWings.
    /// </summary>
    private bool _hasWingsOrLegsOrHoverBlades;
    /// <summary>
    /// The PulseAR value seen in the last frame, used to detect press and release edges.
    /// </summary>
    private bool _lastInput;
    private float _chargeStartTime;
    private bool _isOwnedByPlayer;
    private bool _initialized;

    public Rigidbody RB { get; set; }

    public Transform cacheRBT { get; set; }

    public CubeInput cubeInput { private get; set; }

    public bool applyForces { get; set; }

    private void Awake()
    {
        cubeInput = gameObject.AddComponent<CubeInput>();
    }

    private void Start()
    {
        if ((Object)transform.parent != (Object)null)
        {
            RB = transform.parent.GetComponent<Rigidbody>();
            cacheRBT = RB.transform;
        }
        CubeAerofoil componentInChildren = transform.parent.GetComponentInChildren<CubeAerofoil>();
        if ((Object)componentInChildren != (Object)null)
        {
            _hasWingsOrLegsOrHoverBlades = true;
        }
        Simulation.CubeLeg componentInChildren2 = transform.parent.GetComponentInChildren<Simulation.CubeLeg>();
        if ((Object)componentInChildren2 != (Object)null)
        {
            _hasWingsOrLegsOrHoverBlades = true;
        }
        CubeHoverBlade componentInChildren3 = transform.parent.GetComponentInChildren<CubeHoverBlade>();
        if ((Object)componentInChildren3 != (Object)null)
        {
            _hasWingsOrLegsOrHoverBlades = true;
        }
        GameObject rootObject = GameObjectUtils.GetRootObject(transform);
        int machineIdForRootObject = machineRootContainer.GetMachineIdForRootObject(TargetType.Player, rootObject);
        int playerIdForMachine = playerMachinesContainer.GetValue(TargetType.Player, machineIdForRootObject);
        // Ownership comes from a chain: root object to machine id, machine id to player id, then
        // IsPlayer.
        _isOwnedByPlayer = playerTeamsContainer.IsPlayer(TargetType.Player, playerIdForMachine);
        // OnEnable is called again here because Unity's first OnEnable runs before Start, when
        // ownership is still unknown.
        _initialized = true;
        OnEnable();
        PlayLoopSFX(false);
        // Preallocates one pooled fire effect under the prefab's name so that FireSFX can reuse
        // it.
        gameObjectPool.Preallocate(fireSFX.name, 1, () => gameObjectPool.AddRecycleOnDisableForParticles(fireSFX, true, true));
    }

    private void PlayLoopSFX(bool play)
    {
        ParticleSystem[] array = loopSFX;
        foreach (ParticleSystem particleSystem in array)
        {
            if ((Object)particleSystem != (Object)null)
            {
                if (play)
                {
                    particleSystem.Play();
                }
                else
                {
                    particleSystem.Stop();
                }
            }
        }
    }

    public void Activate()
    {
        PlayLoopSFX(true);
        isActive = true;
    }

    public void Deactivate()
    {
        PlayLoopSFX(false);
        isActive = false;
        EventManager.Instance.PostEvent(chargeSound, EventAction.StopSound, null, gameObject);
    }

    public void ApplyForces(bool remote)
    {
        // With remote true, nothing happens once more than 2 s have passed since the charge began.
        if (remote && Time.time - _chargeStartTime > 2f)
        {
            return;
        }
        // Gives a multiplier from 1 to 2: 1 s of charge gives 1.5, and 3 s is clamped to 2 and
        // gives 2.
        float num = 1f + 0.5f * Mathf.Clamp(Time.time - _chargeStartTime, 0f, 2f) * 1f;
        Vector3 zero = Vector3.zero;
        // The direction is world up minus half the body's forward, normalized. It is then scaled
        // by the mass capped at maxMass times accel, and VelocityChange applies it without
        // dividing by mass.
        zero = Vector3.up - 0.5f * cacheRBT.forward;
        zero.Normalize();
        zero *= Mathf.Clamp(RB.mass, 0f, maxMass) * accel;
        RB.AddForce(zero, ForceMode.VelocityChange);
        float d;
        // Torque grows with tilt: the angle between world up and body up (0 to 180 degrees) times
        // 1/360. A tilt of 90 degrees gives 0.25 before the mass, coefficient and multiplier are
        // applied.
        if (_hasWingsOrLegsOrHoverBlades)
        {
            d = 0.00277777785f * Vector3.Angle(Vector3.up, cacheRBT.up) * Mathf.Clamp(RB.mass, 0f, maxMass) * torqueWithWings * num;
        }
        else
        {
            d = 0.00277777785f * Vector3.Angle(Vector3.up, cacheRBT.up) * Mathf.Clamp(RB.mass, 0f, maxMass) * torqueNoWings * num;
        }
        float num2 = Vector3.Angle(Vector3.up, cacheRBT.right);
        float num3 = Vector3.Angle(Vector3.up, -cacheRBT.right);
        // The sign depends on whether the right side or the left side points closer to world up,
        // so the torque direction flips with the side the body is rolled to.
        if (num2 < num3)
        {
            RB.AddTorque(cacheRBT.forward * (0f - d), ForceMode.VelocityChange);
        }
        else
        {
            RB.AddTorque(cacheRBT.forward * d, ForceMode.VelocityChange);
        }
    }

    /// <summary>
    /// Takes a pooled fire effect, places and parents it on this cube, stops the charge, active and
    /// loop sounds, and plays the fire sound. With remote true, it does nothing once the charge is
    /// older than 2 s.
    /// </summary>
    public void FireSFX(bool remote)
    {
        if (remote && Time.time - _chargeStartTime > 2f)
        {
            return;
        }
        GameObject gameObject = gameObjectPool.Use(fireSFX.name, () => gameObjectPool.AddRecycleOnDisableForParticles(fireSFX, true, true));
        gameObject.SetActive(true);
        gameObject.transform.position = base.transform.position;
        gameObject.transform.parent = base.transform;
        EventManager.Instance.PostEvent(chargeSound, EventAction.StopSound, null, base.gameObject);
        EventManager.Instance.PostEvent(activeSound, EventAction.StopSound, null, base.gameObject);
        EventManager.Instance.PostEvent(loopSound, EventAction.StopSound, null, base.gameObject);
        EventManager.Instance.PostEvent(fireSound, EventAction.PlaySound, null, base.gameObject);
    }

    public void StartCharge()
    {
        EventManager.Instance.PostEvent(chargeSound, EventAction.PlaySound, null, base.gameObject);
    }

    private void Update()
    {
        if (_isOwnedByPlayer)
        {
            ProcessLocalPlayer();
        }
        else
        {
            ProcessRemotePlayer();
        }
    }

    /// <summary>
    /// A release after a press calls ApplyForces(true). A press records the start time and starts
    /// the charge. Holding for more than 2 s while active calls ApplyForces(false) every frame.
    /// </summary>
    private void ProcessLocalPlayer()
    {
        if (!cubeInput.PulseAR && _lastInput)
        {
            _lastInput = false;
            harManager.ApplyForces(true);
        }
        if (cubeInput.PulseAR && !_lastInput)
        {
            _chargeStartTime = Time.time;
            harManager.StartCharge();
            _lastInput = true;
        }
        if (cubeInput.PulseAR && _lastInput && isActive && Time.time - _chargeStartTime > 2f)
        {
            harManager.ApplyForces(false);
        }
    }

    private void ProcessRemotePlayer()
    {
        if (cubeInput.PulseAR)
        {
            FireSFX(false);
            // Clearing the flag makes one remote pulse play the effect only once.
            cubeInput.ClearPulseAR();
        }
    }

    /// <summary>
    /// Only owned cubes are registered with harManager, and only after Start; OnDisable removes
    /// them.
    /// </summary>
    private void OnEnable()
    {
        if (_initialized && _isOwnedByPlayer)
        {
            harManager.AddCube(this);
        }
    }

    private void OnDisable()
    {
        if (_initialized && _isOwnedByPlayer)
        {
            harManager.RemoveCube(this);
        }
    }
}
