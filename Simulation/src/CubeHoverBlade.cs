/*
 * Hover-blade propulsion: each blade applies its own share of lift, damping, drive, braking and
 * yaw torque to the shared Rigidbody found in its parents. Update only samples input from the
 * CubeInput component added in Awake. FixedUpdate then runs a fixed pipeline. It refreshes the
 * diminishing-returns scale, casts a ray to the ground and derives the height and mass ratios,
 * then moves the target height and applies each force in turn. Every force is divided by
 * numHoverBlades, so several blades together produce one vehicle-sized effect. An optional manager
 * supplies the starting target height and the lowest centre-of-mass offset, and receives this
 * blade's offset.
 */
using System.Linq;
using System.Timers;

using Bolt;

using UnityEngine;
using EasyAntiCheat.Client;
public sealed class CubeHoverBlade : MonoBehaviour, IFunctionalsToggle, ILevelUpReceiver, IDisableOffScreen, IRemoteMultiplayer
{
    /// <summary>
    /// Doubles gravity in the lift formula, so a distance ratio of 0.5 cancels this blade's share
    /// of gravity exactly.
    /// </summary>
    private const float GRAVITY_MULTIPLIER = 2f;
    /// <summary>
    /// Width of the fade band above a speed limit, as a fraction of that limit; also the minimum
    /// slope scale in HillSideForce.
    /// </summary>
    private const float MAX_SPEED_THRESHOLD = 0.25f;
    private const float HILL_SIDE_THRESHOLD = 0.75f;
    private const float NO_INPUT_THRESHOLD = 0.1f;
    private const float HOVER_DELAY_TIME = 0.1f;
    private const float HOVER_DAMPING_MULTIPLIER = 2f;
    /// <summary>
    /// Used as the floor of the mass ratio when scaling speed limits, so an overloaded vehicle
    /// keeps at least 60% of its top speed and turn rate.
    /// </summary>
    private const float MASS_RATIO_LOWER_CAP = 0.6f;
    private const float DEFAULT_LOWEST_COM = -1.5f;
    private const float MIN_DAMPING_RATIO = 0.1f;

    public int level = 1;

    /// <summary>
    /// Mass one blade can lift at full performance; compared with the blade's share of body mass to
    /// get _massRatio.
    /// </summary>
    public float bladeCarryMass = 50f;

    public float maxHoverHeight = 4f;
    public float heightChangeSpeed = 1f;
    /// <summary>
    /// Half-width of the band around the target height in which lift fades linearly.
    /// </summary>
    public float heightThreshold = 0.25f;
    public float hoverDamping = 1f;
    public float heightChangeHoverDamping = 0.5f;

    public float maxVerticalVelocity = 0.2f;

    public float maxLateralVelocity = 2f;
    public float acceleration = 5f;
    public float exceedMaxVelocityBrake = 10f;
    public float lateralDamping = 2f;
    public float strafeSpeedMultiplier = 0.75f;

    public float turnTorque = 2f;
    public float maxAngularVelocity = 1f;
    public float angularDamping = 1f;

    public float hillSideForce = 5f;

    public float offsetForBetterBalance = 0.5f;

    public Transform thrustTransform;

    /// <summary>
    /// Its diminishingReturnsValue scales lift, hover damping, drive and lateral damping, but not
    /// braking, turning or angular damping.
    /// </summary>
    public DiminishingReturnsScalar diminishingReturns;

    private Transform _T;
    private Transform _RB_T;

    private Vector3 _lastPos;
    private float _desiredHoverHeight;
    private bool _functionalEnabled = true;
    /// <summary>
    /// Vertical distance from the vehicle's centre of mass up to the thrust point, measured once in
    /// Start.
    /// </summary>
    private float _COMOffset;
    private float _startTime;

    private float _initialMaxLateralVelocity;

    private RaycastHit _raycastHit;
    private Vector3 _inputVector;
    private float _distanceRatio;
    private float _hoverDampRatio;
    private float _massRatio;
    /// <summary>
    /// 1 near the ground and 0 far above it; only scales turning torque.
    /// </summary>
    private float _validGroundScalar = 1f;
    private float _numHoverBladeRatio;

    /// <summary>
    /// Set on enable so the first HoverDamping step after a respawn measures no vertical movement
    /// instead of a jump from the old position.
    /// </summary>
    private bool _justRespawned = false;

    public CubeInput cubeInput { get; private set; }
    public int raycastLayer { get; private set; }
    public int numHoverBlades { get; set; }
    public bool isRemotePlayer { private get; set; }

    public RaycastHit GetHit()
    {
        return _raycastHit;
    }

    public Rigidbody Body { get; private set; }

    public Transform GetRB_T()
    {
        return _RB_T;
    }

    public float GetDesiredHoverHeight()
    {
        return _desiredHoverHeight;
    }

    public Vector3 GetInput()
    {
        return _inputVector;
    }

    internal BladeManager manager { get; set; }

    public void SetFunctionalsEnabled(bool enable)
    {
        _functionalEnabled = enable;
    }

    public void LevelUp(OverclockerLevelData levelData)
    {
        // Scales from the value captured in Awake, so repeated level-ups do not compound.
        maxLateralVelocity = _initialMaxLateralVelocity * levelData.hoverbladeTopSpeed;
    }

    private void Awake()
    {
        cubeInput = gameObject.AddComponent<CubeInput>();

        _T = gameObject.transform;
        // With the default maxHoverHeight of 4 the vehicle starts aiming for a height of 2.
        _desiredHoverHeight = maxHoverHeight / 2f;

        // Bit mask of the two layers that the ground raycast can hit.
        raycastLayer = 1 << PhysicsLayers.LayerIndex14 | 1 << PhysicsLayers.LayerIndex12;

        _startTime = Time.time;
        _initialMaxLateralVelocity = maxLateralVelocity;
    }

    private void OnEnable()
    {
        if (manager != null)
        {
            // OnEnable runs before Start, so on the first enable the manager may not be set yet
            // and the half-height from Awake is kept.
            _desiredHoverHeight = manager.GetHoverHeight(this);
        }
        _justRespawned = true;
    }

    private void Start()
    {
        Body = GameObjectUtils.GetRigidbodyInParents(_T);
        _RB_T = Body.transform;

        // Needs thrustTransform assigned and a Rigidbody in the parents, otherwise Start throws.
        _COMOffset = thrustTransform.position.y - Body.worldCenterOfMass.y;

        if (manager != null)
        {
            manager.ReportCOMOffset(_COMOffset);
        }
    }

    /// <summary>
    /// Collapses each axis to -1, 0 or 1; when both directions are held, Right, Up and Forward win.
    /// </summary>
    private void ProcessInput()
    {
        if (this.cubeInput.Right)
        {
            _inputVector.x = 1f;
        }
        else if (this.cubeInput.Left)
        {
            _inputVector.x = -1f;
        }
        else
        {
            _inputVector.x = 0f;
        }

        if (this.cubeInput.Up)
        {
            _inputVector.y = 1f;
        }
        else if (this.cubeInput.Down)
        {
            _inputVector.y = -1f;
        }
        else
        {
            _inputVector.y = 0f;
        }

        if (this.cubeInput.Forward)
        {
            _inputVector.z = 1f;
        }
        else if (this.cubeInput.Back)
        {
            _inputVector.z = -1f;
        }
        else
        {
            _inputVector.z = 0f;
        }
    }

    private void CalculateHoverHeight()
    {
        this._desiredHoverHeight += this._inputVector.y * this.heightChangeSpeed * Time.deltaTime;

        // Uses the _massRatio just computed in CalculateRatios, so heavier loads lower the
        // ceiling: maxHoverHeight 4 at mass ratio 0.5 caps the target at 2.
        _desiredHoverHeight = Mathf.Clamp(_desiredHoverHeight, 0f, maxHoverHeight * _massRatio);
    }

    private float LowestCOMOffset()
    {
        if (manager != null)
        {
            return manager.GetLowestCOMOffset();
        }

        return DEFAULT_LOWEST_COM;
    }

    private void CalculateDiminishingReturns()
    {
        this.diminishingReturns.CalculateDiminishingReturnsScale(this.numHoverBlades);
    }

    /// <summary>
    /// Turns the ground distance into three ratios used by the force methods. Only the new
    /// _massRatio, assigned last, is left for later steps; the branches above still read the value
    /// from the previous step, which is 0 on the first step.
    /// </summary>
    private void CalculateRatios()
    {
        this._numHoverBladeRatio = 1f / this.numHoverBlades;

        float distance;

        // The ray starts below the thrust point by the gap between this blade's centre-of-mass
        // offset and the lowest one, so blades mounted at different heights measure from a common
        // level. It reaches 50 units.
        if (Physics.Raycast(this.thrustTransform.position + Vector3.down * (this._COMOffset - this.LowestCOMOffset()), Vector3.down, out this._raycastHit, 50f, this.raycastLayer))
        {
            distance = this._raycastHit.distance;
        }
        else
        {
            // A miss counts as infinitely far, which gives zero lift, zero turning and minimum
            // damping.
            distance = float.MaxValue;
        }

        if (distance < this._desiredHoverHeight - this.heightThreshold)
        {
            // Below the band, lift rises past 1 as the ground gets closer: target 2 and threshold
            // 0.25 at distance 1 gives 2 - 1/1.75 ≈ 1.43, reaching 2 at contact.
            this._distanceRatio = 2f - distance / (this._desiredHoverHeight - this.heightThreshold);
        }
        else if (distance > this._desiredHoverHeight + this.heightThreshold)
        {
            this._distanceRatio = 0f;
        }
        else
        {
            // Inside the band the ratio falls linearly from 1 to 0 and matches the other branches
            // at both edges: distance 2 gives (2.25 - 2) / 0.5 = 0.5, the hovering balance point.
            this._distanceRatio = (this._desiredHoverHeight + this.heightThreshold - distance) / (this.heightThreshold * 2f);
        }

        float validGroundDistance = this.maxHoverHeight * this._massRatio + this.heightThreshold;

        if (distance < validGroundDistance)
        {
            this._validGroundScalar = 1f;
        }
        else if (distance < validGroundDistance * 2f)
        {
            // Fades turning out over a second band of the same width: a valid distance of 4.25 at
            // distance 6 gives (8.5 - 6) / 4.25 ≈ 0.59.
            this._validGroundScalar = Mathf.Clamp01((2f * validGroundDistance - distance) / validGroundDistance);
        }
        else
        {
            this._validGroundScalar = 0f;
        }

        if (distance < this.maxHoverHeight * this._massRatio)
        {
            this._hoverDampRatio = 1f;
        }
        else if (distance > this.maxHoverHeight * this._massRatio * 2f)
        {
            this._hoverDampRatio = MIN_DAMPING_RATIO;
        }
        else
        {
            float dampDistance = distance - this.maxHoverHeight * this._massRatio;
            float range = this.maxHoverHeight * this._massRatio * 2f - this.maxHoverHeight * this._massRatio;
            // Linear fade over one more ceiling height, floored at 0.1: a ceiling of 4 at distance
            // 6 gives 1 - 2/4 = 0.5.
            this._hoverDampRatio = Mathf.Max(1f - dampDistance / range, MIN_DAMPING_RATIO);
        }

        // Mass this blade can carry divided by its share of body mass, capped at 1: 50 carry with
        // 4 blades on a 400 mass body gives 50 / 100 = 0.5.
        this._massRatio = Mathf.Clamp01(1f / (this.Body.mass * this._numHoverBladeRatio) * this.bladeCarryMass);
    }

    private void Hover()
    {
        // Physics.gravity points down, so the minus sign makes lift point up.
        Vector3 force = -GRAVITY_MULTIPLIER * this.Body.mass * this._distanceRatio * this._numHoverBladeRatio * diminishingReturns.diminishingReturnsValue * Physics.gravity;

        // Applied above the thrust point by offsetForBetterBalance along the body's up axis, so
        // lift also produces torque.
        this.Body.AddForceAtPosition(force, this.thrustTransform.position + this._RB_T.up * this.offsetForBetterBalance);
    }

    private void HoverDamping()
    {
        if (this._justRespawned)
        {
            this._justRespawned = false;
            this._lastPos = this._T.position;
        }

        // Movement per physics step, not per second, so maxVerticalVelocity is a distance per
        // step.
        float deltaY = this._T.position.y - this._lastPos.y;
        this._lastPos = this._T.position;

        float velocityRatio = deltaY / this.maxVerticalVelocity;
        if (velocityRatio < 0f)
        {
            // Falling is damped twice as hard as rising: a drop of 0.1 against 0.2 gives -0.5,
            // doubled to -1.
            velocityRatio *= 2f;
        }

        float damping = this.hoverDamping;

        if (Mathf.Abs(this._inputVector.y) > NO_INPUT_THRESHOLD)
        {
            damping = this.heightChangeHoverDamping;
        }

        // Multiplying by gravity makes rising produce a downward force and falling an upward one;
        // the whole force fades to a tenth when far from the ground.
        Vector3 dampingForce = damping * velocityRatio * this.Body.mass * Physics.gravity * this._numHoverBladeRatio * this._hoverDampRatio * diminishingReturns.diminishingReturnsValue;

        this.Body.AddForceAtPosition(dampingForce, this.thrustTransform.position + this._RB_T.up * this.offsetForBetterBalance);
    }

    private void LateralMovement()
    {
        if (Mathf.Abs(this._inputVector.z) > NO_INPUT_THRESHOLD)
        {
            // Mathf.Clamp returns the minimum when the value is below it, so this is effectively
            // max(_massRatio, 0.6).
            float maxSpeed = this.maxLateralVelocity * Mathf.Clamp(this._massRatio, MASS_RATIO_LOWER_CAP, this._massRatio);

            // Signed speed along the body's forward axis, negative when moving backward.
            float forwardSpeed = this.Body.velocity.magnitude * Vector3.Dot(this.Body.velocity.normalized, this._RB_T.forward);

            float forwardLateralForceScalar;

            // Full thrust below the limit, and always when pushing against the current motion,
            // which lets the player brake or reverse.
            if (Mathf.Abs(forwardSpeed) < maxSpeed || Mathf.Sign(forwardSpeed) != Mathf.Sign(this._inputVector.z))
            {
                forwardLateralForceScalar = 1f;
            }
            else
            {
                // Thrust fades out over the 25% above the limit: limit 2 at speed 2.25 gives 1 -
                // (0.25 / 0.5) = 0.5, and at 2.5 it gives 0.
                forwardLateralForceScalar = 1f - (Mathf.Clamp01(1f / (maxSpeed * MAX_SPEED_THRESHOLD) * (Mathf.Abs(forwardSpeed) - maxSpeed)));
            }

            Vector3 force = forwardLateralForceScalar * this.Body.mass * this._inputVector.z * this._RB_T.forward * this.acceleration * this._numHoverBladeRatio * diminishingReturns.diminishingReturnsValue;

            this.Body.AddForce(force);
        }
    }

    private void ApplyMaxVelocityBrake()
    {
        Vector3 flatVelocity = new Vector3(this.Body.velocity.x, 0f, this.Body.velocity.z);

        float maxLateralVelocity = this.maxLateralVelocity * Mathf.Clamp(this._massRatio, MASS_RATIO_LOWER_CAP, this._massRatio);

        if (flatVelocity.magnitude > maxLateralVelocity)
        {
            // Opposes horizontal velocity in proportion to the excess: 1 unit over with brake 10
            // gives 10 × mass / blades.
            float force = (flatVelocity.magnitude - maxLateralVelocity) * this.exceedMaxVelocityBrake * this.Body.mass * this._numHoverBladeRatio;

            Vector3 accel = -flatVelocity.normalized * force;

            this.Body.AddForce(accel);
        }
    }

    private void LateralDamping()
    {
        Vector3 lateralVelocity = new Vector3(this.Body.velocity.x, 0f, this.Body.velocity.z);

        // A dot product with the unnormalised velocity, then multiplied by speed, so these
        // components grow with the square of speed.
        float forwardVelocity = Vector3.Dot(this._RB_T.forward, lateralVelocity) * lateralVelocity.magnitude;
        float rightVelocity = Vector3.Dot(this._RB_T.right, lateralVelocity) * lateralVelocity.magnitude;

        // Forward motion coasts freely only while the player gives no drive input; sideways drift
        // is always damped.
        if (Mathf.Abs(this._inputVector.z) < NO_INPUT_THRESHOLD)
        {
            this.Body.AddForce(-this._RB_T.forward * forwardVelocity * this.lateralDamping * this.Body.mass * this._numHoverBladeRatio * diminishingReturns.diminishingReturnsValue);
        }

        this.Body.AddForce(-this._RB_T.right * rightVelocity * this.lateralDamping * this.Body.mass * this._numHoverBladeRatio * diminishingReturns.diminishingReturnsValue);
    }

    private void Turning()
    {
        if (Mathf.Abs(this._inputVector.x) > NO_INPUT_THRESHOLD)
        {
            float maxAngularVelocity = this.maxAngularVelocity * Mathf.Clamp(this._massRatio, MASS_RATIO_LOWER_CAP, this._massRatio);

            float inputScalar = this._inputVector.x;

            float angularScalar;

            // Same taper as LateralMovement, but on the world-space yaw rate; full torque when
            // steering against the current spin.
            if (Mathf.Abs(this.Body.angularVelocity.y) < maxAngularVelocity || Mathf.Sign(this.Body.angularVelocity.y) != Mathf.Sign(inputScalar))
            {
                angularScalar = 1f;
            }
            else
            {
                angularScalar = 1f - (Mathf.Clamp01(1f / (maxAngularVelocity * MAX_SPEED_THRESHOLD) * (Mathf.Abs(this.Body.angularVelocity.y) - maxAngularVelocity)));
            }

            // The _validGroundScalar factor means a vehicle high above ground cannot turn.
            this.Body.AddTorque(this._RB_T.up * angularScalar * this._validGroundScalar * this.Body.mass * inputScalar * this.turnTorque * this._numHoverBladeRatio);
        }
    }

    private void AngularDamping()
    {
        float maxAngularVelocity = this.maxAngularVelocity * Mathf.Clamp(this._massRatio, MASS_RATIO_LOWER_CAP, this._massRatio);

        float dampScalar;

        float steering = this._inputVector.x;

        // While steering with the spin, only the yaw rate above the limit is damped: limit 1 at
        // rate 1.5 gives 0.5. Otherwise the whole yaw rate is damped.
        if (Mathf.Abs(steering) > NO_INPUT_THRESHOLD)
        {
            if (Mathf.Sign(steering) == Mathf.Sign(this.Body.angularVelocity.y))
            {
                float angSign = Mathf.Sign(steering) * this.Body.angularVelocity.y;
                float over = angSign - maxAngularVelocity;
                dampScalar = 1f / maxAngularVelocity * Mathf.Max(over, 0f) * Mathf.Sign(steering);
            }
            else
            {
                dampScalar = 1f / maxAngularVelocity * this.Body.angularVelocity.y;
            }
        }
        else
        {
            dampScalar = 1f / maxAngularVelocity * this.Body.angularVelocity.y;
        }

        // The sign of up·world-up flips the torque when the body is upside down, because local up
        // then points the other way.
        this.Body.AddTorque(this._RB_T.up * Mathf.Sign(Vector3.Dot(this._RB_T.up, Vector3.up)) * -dampScalar * this.angularDamping * this.Body.mass * this._numHoverBladeRatio);
    }

    private void HillSideForce()
    {
        float upDot = Vector3.Dot(this._raycastHit.normal, Vector3.up);
        // Scales the slope push from 1 on flat or gentle ground down to 0.25 on a vertical
        // surface.
        float slopeScalar = Mathf.Clamp01(MAX_SPEED_THRESHOLD + upDot);
        // The double cross product gives an uphill direction within the hit surface, with length
        // equal to the sine of the slope, so the negated force pushes downhill and vanishes on
        // flat ground.
        Vector3 slopeDirection = Vector3.Cross(Vector3.Cross(this._raycastHit.normal, Vector3.up), this._raycastHit.normal);
        this.Body.AddForce(-slopeDirection * this.hillSideForce * slopeScalar * this.Body.mass * this._numHoverBladeRatio);
    }

    private void Update()
    {
        // Sampled each frame; FixedUpdate uses the latest sample.
        this.ProcessInput();
    }

    private void FixedUpdate()
    {
        // Forces are withheld for 0.1 seconds after Awake.
        if (Time.time < _startTime + HOVER_DELAY_TIME)
        {
            return;
        }

        // Remote, kinematic or disabled blades apply no forces; the blade-count check also
        // prevents division by zero in CalculateRatios.
        if (this.Body != null && !isRemotePlayer && !this.Body.isKinematic && this._functionalEnabled && this.numHoverBlades > 0)
        {
            // The order matters: ratios feed the hover-height clamp, and both must be ready before
            // any force is applied.
            this.CalculateDiminishingReturns();

            this.CalculateRatios();

            this.CalculateHoverHeight();

            this.Hover();

            this.HoverDamping();

            this.LateralMovement();

            this.ApplyMaxVelocityBrake();

            this.LateralDamping();

            this.Turning();

            this.AngularDamping();

            this.HillSideForce();
        }
    }
}
