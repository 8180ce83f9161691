/*
 * Holds the tuning values for one hover rotor and keeps it registered with the injected
 * RotorRegistry while the object is enabled. Awake creates the cached transform and a fresh
 * RotorState. Start registers the rotor, sets up its graphics, derives the drag slope and stores
 * the base speed limits. LevelUp later rescales those limits from the stored bases. OnEnable and
 * OnDisable register and unregister the rotor, and a flag stops either from happening twice.
 */
using UnityEngine;

namespace Simulation
{
    public class CubeRotor : MonoBehaviour, IVehicleElement, IVisibilityTracker
    {
        public float ceilingHeightModifier = 1f;

        public float maxCarryingMass = 10f;

        public Transform tiltPivot;

        public Transform spinningPivot;

        public float rotorRadius = 1f;

        public float zeroTiltRadius = 0.2f;

        // How much the go up/down(m/s^2)
        public float heightAcceleration = 1f;

        public float heightMaxChangeSpeed = 1f;

        // Accelerate on input forward/sideways (GoForward) - will cancel out any velocity if we are moving opposite to input
        public float strafeAcceleration = 1f;

        // Maximum Speed when accelerating on input forward/sideways
        public float strafeMaxSpeed = 1f;

        // How quickly we accelerate to RotateMaxRate
        public float turnAcceleration = 90f;

        // Maximum angular speed
        public float turnMaxRate = 90f;

        public float turnTangentalAcceleration = 1f;

        // Maximum tangental speed
        public float turnTangentalMaxSpeed = 10f;

        // Maximum turning torque around local X/Z axis
        public float levelAcceleration = 90f;

        // Maximum angular speed
        public float levelMaxRate = 90f;

        // Accelerate on Driving Input - for both goFordward and idle drifting
        public float driftAcceleration = 1f;

        // Maximum Speed when driving on Input.
        public float driveMaxSpeed = 1f;

        // Maximum slope at which the drift can stop
        public float driftMaxSpeedAngle = 30f;

        // How much the rotor tilts when rotating
        public float tiltDegrees = 15f;

        public float movementTilt = 15f;

        public float bankTilt = 30f;

        public float forcePointScale = 1f;

        public float fullHoverAngle = 45f;

        public float minHoverAngle = 90f;

        public float minHoverRatio = 0.5f;

        public float maxVelocity = 10f;

        public float forceMagnitude = 1f;

        public float dragStartSpeed = 10f;

        // How long it takes to reach the end of the drag curve.
        // Procedurally generated from dragStartSpeed
        // Must match the end of the curve asset
        public float dragCurveSpan = 10f;

        // The maximum delta speed that can be applied by the drag curve
        public float dragCurveForce = 1000f;

        public DiminishingReturnsScalar rotorRadiusExpansion;

        public AnimationCurve dragCurve;

        /// <summary>
        /// Not serialized, so it is never saved with the scene; Start derives it again from the
        /// last key of dragCurve on every run.
        /// </summary>
        [System.NonSerialized]
        public float dragCurveSlope;

        public int audioLevel = 0;

        public DiminishingReturnsScalar hoverDiminishingReturns;

        public DiminishingReturnsScalar propDiminishingReturns;

        /// <summary>
        /// True only after TryForwardRotor returned true; Register and Unregister check it so each
        /// registry call happens at most once per registration.
        /// </summary>
        private bool _registerred;

        public RotorGraphics graphics;

        /// <summary>
        /// Base values captured in Start; LevelUp always scales from these, never from the current
        /// values, so successive levels do not compound.
        /// </summary>
        private float _initialStrafeMaxSpeed;
        private float _initialDriveMaxSpeed;
        private float _initialHeightMaxChangeSpeed;
        private float _initialDragStartSpeed;


        /// <summary>
        /// Filled by Svelto injection; while it is null, Register and Unregister do nothing.
        /// </summary>
        [Svelto.IoC.Inject]
        internal RotorRegistry rotorController { private get; set; }

        internal RotorState rotorData { get; private set; }

        public Transform CachedTransform { get; private set; }

        public bool isHidden { get; set; }

        void Awake()
        {
            this.CachedTransform = this.GetComponent<Transform>();

            this.rotorData = new RotorState();
        }

        void Start()
        {
            // OnEnable runs before Start, so that earlier attempt does nothing if the registry was
            // not injected yet; calling again here retries, and the flag blocks a second
            // registration if the first worked.
            Register();

            this.graphics.InitialiseRotorGraphics(this.CachedTransform);

            // Uses the incoming tangent of the final key as the slope past the end of the curve;
            // an empty curve falls back to a slope of 1.
            if(this.dragCurve.keys.Length > 0)
            {
                this.dragCurveSlope = this.dragCurve.keys[this.dragCurve.keys.Length - 1].inTangent;
            }
            else
            {
                this.dragCurveSlope = 1f;
            }

            // LevelUp multiplies these copies, so they must be set before the first level-up.
            this._initialStrafeMaxSpeed = this.strafeMaxSpeed;
            this._initialDriveMaxSpeed = this.driveMaxSpeed;
            this._initialHeightMaxChangeSpeed = this.heightMaxChangeSpeed;
            this._initialDragStartSpeed = this.dragStartSpeed;
        }

        public void LevelUp(OverclockerLevelData levelData)
        {
            // Example: a base strafeMaxSpeed of 1 with rotorTopSpeed 1.5 gives 1.5; a later level
            // with 2 gives 2, not 3.
            this.strafeMaxSpeed = _initialStrafeMaxSpeed * levelData.rotorTopSpeed;
            this.driveMaxSpeed = _initialDriveMaxSpeed * levelData.rotorTopSpeed;
            this.heightMaxChangeSpeed = _initialHeightMaxChangeSpeed * levelData.rotorTopSpeed;
            this.dragStartSpeed = _initialDragStartSpeed * levelData.rotorTopSpeed;
        }

        void OnEnable()
        {
            this.Register();
        }

        void OnDisable()
        {
            this.Unregister();
        }

        /// <summary>
        /// A failed TryForwardRotor leaves the flag false, so the next OnEnable or Start tries
        /// again.
        /// </summary>
        void Register()
        {
            if (this.rotorController != null)
            {
                if (this._registerred == false)
                    this._registerred = this.rotorController.TryForwardRotor(this);
            }
        }

        void Unregister()
        {
            if (this.rotorController != null)
            {
                if (this._registerred == true)
                {
                    // The flag is cleared only after ApplyRotor, so a second OnDisable will not
                    // call it again.
                    this.rotorController.ApplyRotor(this);
                    this._registerred = false;
                }
            }
        }
    }
}
