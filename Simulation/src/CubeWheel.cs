/*
 * Wraps a WheelCollider that the simulation hands over later, keeping settings and cached state so
 * that calls made before it arrives are either ignored or deferred. SetWheelColliderInfo turns the
 * configured light and heavy top speeds into RPM limits using the wheel radius, and records them
 * as the base for LevelUp. WheelColliderActivated then binds the collider and applies any pending
 * suspension spring. Callers read currentMaxSpeed, which blends the two speeds by the parent
 * rigidbody's mass, and drive the wheel through the torque, load, friction and substep methods,
 * all of which do nothing while no collider is bound.
 */
using UnityEngine;

public sealed class CubeWheel : MonoBehaviour, ILevelUpReceiver, IDisableInMultiplayer, IRemoteMultiplayer, Simulation.IWheelColliderInfo
{
    public bool isRemotePlayer { get; set; }

    public int Level = 1;
    public float freeWheelBrakeTorque = 5;
    public float maxTorque = 100;
    public float motorizedBrakeTorque = 50;
    public float stoppingBrakeTorque = 2000;
    public float acceleration = 1.0f;
    public float maxSteeringAngle = 25;

    public float maxSpeedLight = 10.0f;
    public float maxSpeedHeavy = 10.0f;

	public float massMaxSpeed = 5.0f; // mass where maxspeed will be applied
	public float massMinSpeed = 20.0f; // mass where minspeed will be applied
	public float aveDragBeyondMaxSpeed = 10.0f;

	public float springPerMass = 5.0f;
	public float damperPerSpring = 0.1f;
	public float maxMassPerWheeel = 50f;
	
	public bool steerable;
	internal Transform T;
	internal CubeInput cubeInput;
	internal bool wheelOnGround;
	internal float wheelMass;
    internal float maxRPM = 100.0f;
    internal float maxRPMHeavy = 100.0f;
    internal float massPerWheel = 1.0f;
    internal float invMassRange = 1.0f;

    internal float currentMaxSpeedLight = 10.0f;
    internal float currentMaxSpeedHeavy = 10.0f;

    public WheelFriction friction;
    public DiminishingReturnsScalar diminishingReturns;

	float _steerAngle;
    /// <summary>
    /// Meters per revolution; stays 1 until the collider info arrives.
    /// </summary>
    float _wheelCirumference = 1.0f;
    /// <summary>
    /// Holds the spring value until a collider is bound; this default applies at activation if
    /// nothing was set earlier.
    /// </summary>
    float _pendingSpring = 3500f;
	
	WheelCollider wheelCollider;
	Simulation.WheelColliderData _wheelColliderData;
	float _load;
	float _invMaxTorque = 1.0f;
	WheelHit _hit = new WheelHit();

	float _initialMaxRpm;
	float _initialMaxRpmHeavy;

	void Simulation.IWheelColliderInfo.SetWheelColliderInfo(Simulation.WheelColliderData colliderData)
	{
		_wheelColliderData = colliderData;
        currentMaxSpeedLight = maxSpeedLight;
        currentMaxSpeedHeavy = maxSpeedHeavy;
        
        // Example: radius 0.5 gives 3.14 m per turn, so a 10 m/s top speed becomes 60 * 10 / 3.14
        // ≈ 191 RPM.
        _wheelCirumference = 2 * Mathf.PI * _wheelColliderData.radius; // Meters
        maxRPM = 60 * maxSpeedLight / _wheelCirumference;
        maxRPMHeavy = 60 * maxSpeedHeavy / _wheelCirumference;
		// These overwrite the values Awake took from the field defaults, so LevelUp scales from
		// the radius-based limits.
		_initialMaxRpm = maxRPM;
		_initialMaxRpmHeavy = maxRPMHeavy;
	}

	void Simulation.IWheelColliderInfo.WheelColliderActivated()
	{
		if(wheelCollider == null && _wheelColliderData != null)
		{
			wheelCollider = _wheelColliderData.wheelCollider;
		}
		// Applies whatever spring was set before activation, now that a collider exists to receive
		// it.
		this.suspensionSpring = _pendingSpring;
	}
	
	public bool GetWheelOnGround()
	{
		if(wheelCollider != null)
		{
			return wheelOnGround;
		}
		return false;
	}

	internal Rigidbody GetRB()
	{
		return _RB;
	}

	void Awake()
	{
		T = transform;
		cubeInput = gameObject.AddComponent<CubeInput>();
		// With maxTorque at or below zero the inverse stays 1, so UpdateLoad reports the raw
		// absolute torque.
		if(maxTorque > 0) { _invMaxTorque = 1.0f / maxTorque; }
		if(massMinSpeed != massMaxSpeed)
		{ invMassRange = 1.0f / ( massMinSpeed - massMaxSpeed );	}

		_initialMaxRpm = maxRPM;
		_initialMaxRpmHeavy = maxRPMHeavy;
	}
	
	Rigidbody _RB;

	void Start()
	{
		CubeInstance cube = GetComponent<CubeInstance>();
		wheelMass = cube.mass;
		// The rigidbody is found in the parent hierarchy; currentMaxSpeed reads it and relies on
		// Start having run.
		_RB = GameObjectUtils.GetRigidbodyInParents(transform);
	}
	
	internal float load { get{ return _load; } }

	internal bool isActive { get { return wheelCollider != null; } }

	internal float steerAngle
	{
		get {
			return _steerAngle;
		}
		set {
			_steerAngle = value;
			if(wheelCollider != null)
			{
				wheelCollider.steerAngle = _steerAngle;
			}
		}
	}
	
	internal float rpm
	{
		get {
			if(wheelCollider != null)
			{
				return wheelCollider.rpm;
			}
			return 0f;
		}
	}

    internal float suspensionSpring
    {
       set {
			_pendingSpring = value;
			if(wheelCollider != null)
			{
				JointSpring spring = wheelCollider.suspensionSpring;
				spring.spring = _pendingSpring;
				// Damping scales with stiffness: the default 3500 with damperPerSpring 0.1 gives
				// 350.
				spring.damper = _pendingSpring * damperPerSpring;		
				wheelCollider.suspensionSpring = spring;
			}
        }
	}
	
	internal bool GetGroundHit(ref WheelHit hit)
	{
		if(wheelCollider != null)
		{
			bool grounded = wheelCollider.GetGroundHit(out hit);
			return grounded;
		}
		return false;
	}

	internal float currentMaxSpeed
	{
		get { 
			// The ratio is 0 at or below massMaxSpeed and 1 at or above massMinSpeed. Example:
			// mass 12.5 with the defaults 5 and 20 gives 0.5, an even blend of the heavy and light
			// speeds.
			float weightRatio = Mathf.Clamp01( (_RB.mass - massMaxSpeed) / (massMinSpeed - massMaxSpeed) );
			float topSpeed = weightRatio * currentMaxSpeedHeavy + (1 - weightRatio) * currentMaxSpeedLight;
			return topSpeed;
		}
	}

	public void SetTorque(float motorTorque, float brakeTorque)
	{
		if(wheelCollider != null)
		{
			wheelCollider.motorTorque = motorTorque;
			wheelCollider.brakeTorque = brakeTorque;
		}
	}

	public void UpdateLoad ()
	{
		if(wheelCollider != null)
		{
			// Example: a torque of -50 with maxTorque 100 gives a load of 0.5, because the sign is
			// dropped.
			_load = Mathf.Abs( wheelCollider.motorTorque ) * _invMaxTorque;
		}
		else
		{
			_load = 0;
		}
	}

    public void LevelUp(OverclockerLevelData data)
    {
        // Scaling always starts from the stored initial RPM, so repeated level-ups replace each
        // other rather than compound. Example: a factor of 1.2 turns 191 RPM into about 229, which
        // converts back to 12 m/s.
        maxRPM = _initialMaxRpm * data.wheelTopSpeed;
        maxRPMHeavy = _initialMaxRpmHeavy * data.wheelTopSpeed;
        currentMaxSpeedLight = _wheelCirumference * (maxRPM / 60);
        currentMaxSpeedHeavy = _wheelCirumference * (maxRPMHeavy / 60);
}

	void Update()
	{
		if(wheelCollider != null)
		{
			// Ground contact is sampled once per frame and read later through GetWheelOnGround.
			wheelOnGround = wheelCollider.GetGroundHit(out _hit);
		}
	}

	public bool ConfigureVehicleSubsteps(float speedThreshold, int stepsBelowThreshold, int stepsAboveThreshold)
	{
		if(wheelCollider != null)
		{
	       wheelCollider.ConfigureVehicleSubsteps(speedThreshold, stepsBelowThreshold, stepsAboveThreshold);
	       return true;
    	}
    	return false;
	}

    public void SetFrictionCurves(WheelFrictionCurve forwardFriction, WheelFrictionCurve sidewaysFriction)
    {
      	if(wheelCollider != null)
		{
			wheelCollider.forwardFriction = forwardFriction;
			wheelCollider.sidewaysFriction = sidewaysFriction;
		}
    }
    
    void OnDrawGizmos()
    {
        DrawDebug();
    }
    
    public void DrawDebug()
    {
        if (wheelCollider != null)
        {
            // debug lines
            Vector3 p = T.position + Vector3.up * 0.2f;
            // Ray lengths are normalised: a full-length ray means torque at maxTorque or speed at
            // maxRPM.
            Debug.DrawRay(p, Vector3.up * Mathf.Abs(wheelCollider.motorTorque) / maxTorque, Color.blue);
            Debug.DrawRay(p + T.right * 0.02f, Vector3.up * Mathf.Abs(wheelCollider.rpm) / maxRPM, Color.red);
            Debug.DrawRay(T.position + Vector3.up, T.right * 0.05f, Color.blue);
        }
    }

	public void AddSlipValues(ref float forward, ref float sideway)
	{
		if(wheelCollider != null)
		{
			if(wheelCollider.GetGroundHit(out _hit))
			{
				// Each slip is made absolute and capped at 1 before it is added, so a caller
				// summing over several wheels gets at most 1 per wheel on each axis; wheels off
				// the ground add nothing.
				forward += Mathf.Clamp(Mathf.Abs(_hit.forwardSlip), 0, 1);
				sideway += Mathf.Clamp(Mathf.Abs(_hit.sidewaysSlip), 0, 1);
			}

		}
	}
}
