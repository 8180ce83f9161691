/*
 * Configures one ski's wheel once its wheel collider is handed over and activated. Awake creates
 * the SkiState, and SetWheelColliderInfo stores the collider data. WheelColliderActivated needs
 * both of those done first; it then copies the collider into the state and sets its torque,
 * suspension and friction.
 */
using UnityEngine;

namespace Simulation
{
    public sealed class CubeSki : MonoBehaviour, IWheelColliderInfo
    {
        public WheelCollider wheelCollider;
        public float maxSteerAngle;
        public float steerDegreesPerSec;
        public float lightMass = 100;
        public float heavyMass = 1000;
        public SkiForces lightForces;
        public SkiForces heavyForces;
        public WheelFriction friction;

        /// <summary>
        /// Held only between SetWheelColliderInfo and activation, which reads its wheelCollider.
        /// </summary>
        private WheelColliderData _wheelData;

        public Transform CachedTransform { get; private set; }
        internal SkiState data { get; private set; }

        internal bool backOfMachine { get; set; }

        void IWheelColliderInfo.SetWheelColliderInfo(WheelColliderData data)
        {
            _wheelData = data;
        }

        void IWheelColliderInfo.WheelColliderActivated()
        {
            this.data.wheelCollider = _wheelData.wheelCollider;
            // Zeroing both torques leaves the wheel rolling freely, with no drive or brake applied
            // at the start.
            this.data.wheelCollider.brakeTorque = 0;
            this.data.wheelCollider.motorTorque = 0;

            // A targetPosition of 0.5 rests the wheel at the middle of its suspension travel.
            var spring = new JointSpring 
            {
                spring = 1000,
                damper = 100,
                targetPosition = 0.5f,
            };
            this.data.wheelCollider.suspensionSpring = spring;

            var forwardFriction = friction.GetForwardWheelFrictionCurve(1, 0);
            var sidewaysFriction = friction.GetSidewaysWheelFrictionCurve(1, 0);

            this.data.SetFriction(forwardFriction, sidewaysFriction);
        }

        void Awake()
        {
            this.data = new SkiState();
            this.CachedTransform = this.GetComponent<Transform>();
        }
    }
}
