/*
 * Drives one wing or body part of a player vehicle. Each frame it turns the held directions into a
 * flap angle. Each physics step, but only for player-owned parts with functionals enabled, it
 * scales lift, banking, flap, lateral and drag forces by speed, orientation and the share of mass
 * the shared controller can carry, then pushes them onto the parent rigidbody. Start caches that
 * body, chooses wing or body role and registers with the controller, and OnEnable and OnDisable
 * keep the registration in step. LevelUp rescales drag from bounds captured in Start, so it
 * depends on Start having run.
 */
using UnityEngine;

public sealed class CubeAerofoil : MonoBehaviour, IFunctionalsToggle, ILevelUpReceiver {

	const float ANGLE_SCALER = 1;
	const float MAX_ANGLE = 40.0f;
	/// <summary>
	/// Floor for the divisor in CalculateForwardToSidewaysRatio, so moving with no component along
	/// T.up cannot divide by zero.
	/// </summary>
	const float NO_NaN = 0.0001f;

	const float SPEED_DOWN_BOOST = 1.4f;
	const float CLOSENESS_TO_COM = 0.75f;

	private bool _isOwnedByPlayer;
	private bool _isInitialized;

	public Transform T;
	public Transform flap;
	public float flapForceScalar;
	public float lateralForceScalar;
	public float liftAccel;
	public float maxLiftVelocity;
	public float optimumVelocity;
	public float bankingForce;
	public float angularDragMax;
	public float horizontalCarryingMassScale = 3;
	public float maxCarryingMass;
	public float flapSpeed;
	public float XToYRatio;
	public AnimationCurve liftRatio;
	public float dragMinVelocity = 16;
	public float dragMaxVelocity = 20;

	public DiminishingReturnsScalar verticalDiminishingReturns;
	public DiminishingReturnsScalar horizontalDiminishingReturns;

	public float numAerofoilsForMaxAngularDrag = 5;
	public float massWithFullLift = 100;
	public float massWithNoLift = 1000;

	private float _maxCeilingMultiplier = 1;

	private float _inputDir;
	private Vector3 _inputVector;
	private float _flapMag;
	private float _lastRotateAmount;
	private Transform _cacheRBT;
	private float _forwardFactor = 0;
	private float _forwardToSidwaysRatio = 0;
	private float _defaultAngularDrag = 0;
	private float _dragVelocityDelta;
	private float _liftToMassRatio;

	bool _functionalsEnabled = true;

	private float _initialDragMinVelocity;
	private float _initialDragMaxVelocity;

	[Svelto.IoC.Inject]
	internal AerofoilController aerofoilManager { private get; set; }
	[Svelto.IoC.Inject]
	internal SwayController ceilingHeightManager { private get; set; }
	[Svelto.IoC.Inject]
	internal TargetRegistry playerTeamsContainer { private get; set; }
	[Svelto.IoC.Inject]
	internal TargetHierarchyMap playerMachinesContainer { private get; set; }
	[Svelto.IoC.Inject]
	internal BoardService machineRootContainer { private get; set; }

	public CubeFace facingDirection {private get; set;}
	public CubeInput cubeInput {private get; set;}
	public bool input {private get; set;}
	public int yInputDir {private get; set;}
	public int xInputDir {private get; set;}
	public bool iAmAWing {get; private set;}
	public float COMRatio {get; set;} // needed so that the drag on the wing isnt distributed differently based on cg
	public float invCOMRatio {get; set;}
	public Rigidbody RB {get; set;}

	public void SetFunctionalsEnabled( bool isEnabled )
	{
		_functionalsEnabled = isEnabled;
	}

	public void LevelUp( OverclockerLevelData data )
	{
		// Drag bounds are scaled from the values captured in Start, not the current ones, so
		// repeated level-ups never compound; for example, initial 16 and 20 with a top-speed
		// factor of 1.5 give 24 and 30.
		_maxCeilingMultiplier = data.aerofoilMaxCeiling;
		dragMinVelocity = _initialDragMinVelocity * data.aerofoilTopSpeed;
		dragMaxVelocity = _initialDragMaxVelocity * data.aerofoilTopSpeed;

		// ApplyDragForce clamps and interpolates over this width, so it must follow any change to
		// the bounds.
		_dragVelocityDelta = dragMaxVelocity - dragMinVelocity;
	}

	void Awake()
	{
		cubeInput = gameObject.AddComponent<CubeInput>();
	}

	// Use this for initialization
	void Start () {
		if(transform.parent != null)
		{
			RB = transform.parent.GetComponent<Rigidbody>();
			_cacheRBT = RB.transform;
		}
		
		//check if we are a wing or a body based on orientation
		if( _cacheRBT != null && Mathf.Abs( Vector3.Dot( _cacheRBT.forward, T.forward) ) > 0.1f  && Mathf.Abs( Vector3.Dot( _cacheRBT.up, T.up) ) < 0.9f )
		{
			iAmAWing = true;
		}
		else
		{
			iAmAWing = false;
		}

		GameObject machineRoot = GameObjectUtils.GetRootObject( transform);
		// Root object to root index to machine index to player check; only player-owned parts
		// register and apply forces.
		int machineRootIndex = machineRootContainer.GetRootIndex( TargetType.Player, machineRoot );
		int machineIndex = playerMachinesContainer.GetValue( TargetType.Player, machineRootIndex );
		_isOwnedByPlayer = playerTeamsContainer.IsPlayer( TargetType.Player, machineIndex );

		if( _isOwnedByPlayer )
		{
			aerofoilManager.AddAerofoil(this);
		}

		_isInitialized = true;

		// Captured after inspector values are set, as the base that LevelUp multiplies.
		_initialDragMinVelocity = dragMinVelocity;
		_initialDragMaxVelocity = dragMaxVelocity;

		_dragVelocityDelta = dragMaxVelocity - dragMinVelocity;
	}
	
	Vector3 ConvertCubeInputToVector3(CubeInput input) {
		Vector3 vectorIn = new Vector3();

		if(input.Right)
			vectorIn.x = 1;
		else if(input.Left)
			vectorIn.x = -1;
		else
			vectorIn.x = 0;

		if(input.Up)
			vectorIn.y = 1;
		else if(input.Down)
			vectorIn.y = -1;
		else
			vectorIn.y = 0;
		// yInputDir of 1 flips vertical input, so mirrored parts respond in the opposite sense.
		if(this.yInputDir == 1)
			vectorIn.y = -vectorIn.y;


		if(input.Forward)
			vectorIn.z = 1;
		else if(input.Back)
			vectorIn.z = -1;
		else
			vectorIn.z = 0;

		return vectorIn;
	}

	public float FlatDistanceToCOM()
	{
		Quaternion rotInverse = Quaternion.Inverse(RB.rotation);
		Vector3 comOffset = rotInverse * (RB.worldCenterOfMass - T.position);
		comOffset.y = 0;

		return comOffset.magnitude;
	}

	void UpdateInput () {	
		if(cubeInput != null)
		{
			_inputVector = ConvertCubeInputToVector3(cubeInput);	
		}

		switch(facingDirection)
		{
		case CubeFace.Right:
			// XToYRatio blends the two axes: with ratio 0.25, holding only up gives 0.75, and
			// holding only right gives 0.25.
			_inputDir = (_inputVector.y * (1-XToYRatio)) + (_inputVector.x * XToYRatio);
			break;
		case CubeFace.Left:
			_inputDir = (-_inputVector.y * (1-XToYRatio)) + (_inputVector.x * XToYRatio);
			break;
		case CubeFace.Up:
			// Up and Down facings ignore vertical input. A facing not listed leaves _inputDir at
			// its last value.
			_inputDir = xInputDir * _inputVector.x * (1-XToYRatio);
			break;
		case CubeFace.Down:
			_inputDir = -xInputDir * _inputVector.x * (1-XToYRatio);
			break;
		}
		
	}

	//flappy flap flap
	void UpdateFlaps()
	{
		// With no input the flap returns toward zero by flapSpeed per frame and the clamp stops it
		// at zero, for example 12, 7, 2, 0 with flapSpeed 5. With input it steps toward the
		// input's sign, within plus or minus MAX_ANGLE.
		if(_inputDir == 0) {
			if(_lastRotateAmount > 0f)
			{
				_flapMag = Mathf.Clamp( (_lastRotateAmount - flapSpeed), 0, MAX_ANGLE * 2);
			}

			if(_lastRotateAmount < 0f)
            {
				_flapMag = Mathf.Clamp( (_lastRotateAmount + flapSpeed), -MAX_ANGLE * 2, 0);
			}
        }
		else{
			_flapMag = Mathf.Clamp(_flapMag + (Mathf.Sign(_inputDir) * flapSpeed), -MAX_ANGLE, MAX_ANGLE);
		}

		// Undoing the previous angle before applying the new one keeps the flap at its base
		// rotation plus _flapMag instead of accumulating.
		flap.transform.Rotate( -Vector3.right, -_lastRotateAmount);
		flap.transform.Rotate( -Vector3.right, _flapMag);
		
		_lastRotateAmount = _flapMag;

	}

	// Update is called once per frame
	void Update () {
		if(_functionalsEnabled)
		{
			UpdateInput();
		}
		else{
			_inputDir = 0;
		}

		UpdateFlaps();
	}

	void CalculateForwardFactor()
	{
		// Speed along T.forward as a fraction of optimumVelocity, capped at 1: with optimum 20, a
		// speed of 10 at 60 degrees gives 5/20 = 0.25.
		float appliedVelocity = RB.velocity.magnitude * Mathf.Clamp01( Mathf.Abs( Vector3.Dot( T.forward, RB.velocity.normalized ) ) );
		_forwardFactor = 1.0f / optimumVelocity * Mathf.Abs( Mathf.Clamp( appliedVelocity, 0, optimumVelocity ) );
	}

	void CalculateForwardToSidewaysRatio()
	{
		// Forward alignment divided by upward alignment, capped at 1. Motion mostly along
		// T.forward gives 1, and motion along T.up gives near 0.
		_forwardToSidwaysRatio = Mathf.Clamp01( Mathf.Abs( Vector3.Dot( T.forward, RB.velocity.normalized ) ) /  Mathf.Clamp( Mathf.Abs( Vector3.Dot( T.up, RB.velocity.normalized ) ), NO_NaN, 1) );
	}
	
	void ApplyLiftForce()
	{
		// only applied if we're a wing 
		// LIFT ======

		Vector3 result;
		// Only climbing reduces lift. maxLiftFactor falls from 1 at zero or downward vertical
		// speed to 0 at maxLiftVelocity; with 10, a climb of 5 gives 0.5.
		float appliedVelocity = RB.velocity.magnitude * Mathf.Clamp( Vector3.Dot( Vector3.up, RB.velocity.normalized ), -1, 1);
		float maxLiftFactor = 1 - (1 / maxLiftVelocity * Mathf.Clamp( appliedVelocity, 0, maxLiftVelocity ));
		float dotOffsetFactor = Mathf.Clamp01( Mathf.Abs( Vector3.Dot( Vector3.up, _cacheRBT.up ) ) );

		float forceMagnitude = RB.mass * liftAccel * maxLiftFactor *  _forwardFactor * _forwardToSidwaysRatio * COMRatio * dotOffsetFactor * _liftToMassRatio;

		result = Vector3.up * forceMagnitude;

		result = ceilingHeightManager.ApplyHeightOffset(result, T.position.y, _maxCeilingMultiplier);

		Debug.DrawRay(RB.worldCenterOfMass, result * 0.01f, Color.magenta );

		if(result.magnitude > 0 )
		{
			RB.AddForce( result );
		}
		
	}
	
	void ApplyBanking() {

		// The factor is 0 when the body is level and 1 when it is rolled on its side with the nose
		// level, so banking only acts while rolled.
		float upwardOrientation = Mathf.Clamp01((1-Mathf.Abs(Vector3.Dot(_cacheRBT.up, Vector3.up))) * (1-Mathf.Abs(Vector3.Dot(_cacheRBT.forward, Vector3.up))));
		
		// The force is horizontal and perpendicular to the body's forward. Its sign comes from
		// which way the body's right tilts and from yInputDir.
		Vector3 force = Vector3.Cross(Vector3.up, _cacheRBT.forward) * Mathf.Sign(Vector3.Dot(_cacheRBT.right, Vector3.up) * -yInputDir);

		float magnitude = RB.mass * 
			_liftToMassRatio *  
			_forwardFactor *
			_forwardToSidwaysRatio * 
			COMRatio * 
			bankingForce * 
			upwardOrientation;
		
		Vector3 result = force * magnitude;
		
		Debug.DrawRay(T.position, result * 0.01f, Color.green );
		
		if(result.magnitude > 0 )
		{
			RB.AddForceAtPosition( result, T.position );
		}
	}
	
	void ApplyFlapForce()
	{
		// FLAP ======
		float appliedVelocity = RB.velocity.magnitude * Vector3.Dot( T.forward, RB.velocity.normalized);
		// This factor is signed, unlike _forwardFactor, so moving backwards reverses the flap
		// force.
		float forwardFactor = 1.0f / optimumVelocity * Mathf.Clamp( appliedVelocity, -optimumVelocity, optimumVelocity);
		
		Vector3 result = T.right * _inputDir * forwardFactor * flapForceScalar * COMRatio * _liftToMassRatio * RB.mass;
		result = ceilingHeightManager.ApplyHeightOffset(result, T.position.y, _maxCeilingMultiplier);

		Debug.DrawRay(T.position, result * 0.01f, Color.cyan );
		
		if(result.magnitude > 0 )
		{
			RB.AddForceAtPosition( result, T.position );
		}
	}

	void ApplyLateralForce()
	{
		float sidewaysVelocity = Vector3.Dot( T.right, RB.velocity);
		// The force opposes sideways velocity in proportion to it. It is applied 75 percent of the
		// way from the part to the centre of mass.
		float forceMagnitude = RB.mass * _liftToMassRatio * invCOMRatio * sidewaysVelocity * _forwardFactor * _forwardToSidwaysRatio * lateralForceScalar;

		Vector3 result = -T.right * forceMagnitude;
		result = ceilingHeightManager.ApplyHeightOffset(result, T.position.y, _maxCeilingMultiplier);

		Vector3 pos = T.position + ((RB.worldCenterOfMass - T.position) * CLOSENESS_TO_COM);

		Debug.DrawRay(pos, result * 0.01f, Color.blue );
		
		if(result.magnitude > 0 )
		{
			RB.AddForceAtPosition( result, pos );
		}
	}

	void ApplyDragForce()
	{
		// Falling speed, capped at 1 and scaled by SPEED_DOWN_BOOST, lowers the effective speed by
		// at most 1.4 before drag is judged.
		float speedDownBoost = Mathf.Clamp( Vector3.Dot( RB.velocity, -Vector3.up ), 0, 1) * SPEED_DOWN_BOOST;
		float velocityMagnitude = RB.velocity.magnitude - speedDownBoost;
		// The speed above dragMinVelocity is clamped into the range 0 to _dragVelocityDelta before
		// the curve lookup.
		float dragDot = CurveInterpolator.ComputeInterpolation(Mathf.Clamp(velocityMagnitude - dragMinVelocity, 0, _dragVelocityDelta), _dragVelocityDelta, InterpollationCurve.Square);
		// Speed divided by fixedDeltaTime makes the force scale with the step rate.
		float magnitude = RB.mass * COMRatio * (RB.velocity.magnitude * (1 / Time.fixedDeltaTime)) * dragDot;

		RB.AddForce(-1 * RB.velocity.normalized * magnitude);
	}
	
	void FixedUpdate()
	{
		if( RB != null && _isOwnedByPlayer && _functionalsEnabled)
		{
			// Controller capacity clamped to the body's mass, divided by that mass, giving 0 to 1.
			// With mass 500 and capacity 200 the ratio is 0.4, and every force below is multiplied
			// by it.
			if(iAmAWing)
				_liftToMassRatio = 1.0f / RB.mass * Mathf.Clamp( aerofoilManager.GetLiftCapacity(), 0, RB.mass );
			else
				_liftToMassRatio = 1.0f / RB.mass * Mathf.Clamp( aerofoilManager.GetWeightCapacity(), 0, RB.mass );

			// Both ratios must be computed before the Apply methods that read them.
			CalculateForwardFactor();

			CalculateForwardToSidewaysRatio();

			if(iAmAWing)
			{
				ApplyLiftForce();
				ApplyBanking();
			}

			ApplyFlapForce();
			ApplyLateralForce();
			ApplyDragForce();

		}
	}

	private void OnEnable()
	{
		// _isInitialized skips the OnEnable that comes before Start, when ownership is still
		// unknown; Start does the first registration.
		if( _isInitialized && _isOwnedByPlayer )
		{
			aerofoilManager.AddAerofoil(this);
		}
	}

	private void OnDisable()
	{
		if( _isInitialized && _isOwnedByPlayer )
		{
			aerofoilManager.RemoveAerofoil(this);
		}
	}
}
