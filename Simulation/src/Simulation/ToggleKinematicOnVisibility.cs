/*
 * Keeps a Rigidbody asleep while its centre of mass is off screen or far from the main camera.
 * Each Update asks IsVisible, and when the answer disagrees with isPaused the body is made
 * kinematic without gravity, or switched back. IsVisible uses different margins and near distances
 * for waking and for sleeping, so the state does not flicker at the edge. The injected zoom
 * engine's speed factor widens both the margin and the outer limit. The distance limits stay zero
 * until InitialiseKinematicOnVisibilitySettings is called.
 */
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// Whenever a Rigidbody is not being rendered, it can be moved to kinematic, reducing the amount of 
    /// work the physics integrator needs to do. It remains static until it comes back into view or close enough to the camera.
    /// </summary>
    public sealed class ToggleKinematicOnVisibility : MonoBehaviour
    {
        /// <summary>
        /// Must be injected before the first Update, because IsVisible calls it every frame.
        /// </summary>
        [Inject] internal WeaponZoomEngine zoom { private get { return _zoom; } set { _zoom = value; } }
        WeaponZoomEngine _zoom;

        /// <summary>
        /// True while the object is treated as out of view. It also picks which margin and near
        /// distance IsVisible applies.
        /// </summary>
        public bool isPaused { get { return _isPaused; } private set { _isPaused = value; } }

        /// <summary>
        /// When false, isPaused is still tracked, but the Rigidbody's kinematic and gravity flags
        /// are left alone.
        /// </summary>
        public bool toggleRB { private get { return _toggleRB;  } set { _toggleRB = value;  } }

        /// <summary>
        /// Strictness towards satisfying the constraint that an object be within the camera's view before
        /// unpausing it.
        /// </summary>
        float _findViewportTolerance = 0.2f;
        /// <summary>
        /// Strictness towards satisfying the constraint that an object be within the camera's view before
        /// pausing it.
        /// </summary>
        float _loseViewportTolerance = 0.1f;
        /// <summary>
        /// Distance within which a paused object is unpaused regardless of the camera's view.
        /// </summary>
        float _cameraLowerInactivityDistance;
        /// <summary>
        /// Distance within which an unpaused object stays unpaused regardless of the camera's view.
        /// </summary>
        float _cameraUpperInactivityDistance;
        /// <summary>
        /// Represents the threshold beyond which the object is paused, whether or not it is within the camera's view.
        /// </summary>
        float _maxCameraActivityDistance;
        /// <summary>
        /// Represents the square of the threshold beyond which the object is paused, whether or not it is within the camera's view.
        /// </summary>
        float _sqrMaxCameraActivityDistance;
        
        Rigidbody _rb;
        
        bool _isPaused;
        bool _toggleRB;

        Camera mainCam;
        Transform mainCamTransform;

        void Awake()
        {
            toggleRB = true;
            isPaused = false;
            _rb = GetComponent<Rigidbody>();
            mainCam = Camera.main;
            mainCamTransform = mainCam.transform;
        }

        /// <summary>
        /// Sets the body's starting state directly. isPaused stays false here, so a body that
        /// starts hidden gets isPaused set to true on the first Update.
        /// </summary>
        void Start() 
        {
            if (toggleRB) {
                bool isVisible = IsVisible ();
                _rb.isKinematic = !isVisible;
                _rb.useGravity = isVisible;
            }
        }

        public void InitialiseKinematicOnVisibilitySettings(KinematicOnVisibilitySettings settings)
        {
            _findViewportTolerance = settings.findViewportTolerance;
            _loseViewportTolerance = settings.loseViewportTolerance;
            _cameraLowerInactivityDistance = settings.cameraLowerInactivityDistance;
            _cameraUpperInactivityDistance = settings.cameraUpperInactivityDistance;
            _maxCameraActivityDistance = settings.maxCameraActivityDistance;
            _sqrMaxCameraActivityDistance = _maxCameraActivityDistance * _maxCameraActivityDistance;
        }

        void Update()
        {
            if (mainCam == null)
            {
                return;
            }
            bool isVisible = IsVisible();
            // Equal values mean the stored state is out of date: either paused and now visible, or
            // running and now hidden.
            if (isPaused == isVisible) {
                isPaused = !isVisible;
                if (toggleRB) {
                    _rb.isKinematic = !isVisible;
                    _rb.useGravity = isVisible;
                }
            }
        }

        bool IsVisible () {
            float tolerance;
            float zoom = this.zoom.GetSpeedFactor();
            // A zero factor would shrink the margin and the outer limit to nothing, so it is
            // treated as 1.
            if (zoom == 0) {
                zoom = 1;
            }
            Vector3 viewportPos = mainCam.WorldToViewportPoint(_rb.worldCenterOfMass);
            // With the default margins, 0.2 for finding and 0.1 for losing, an object must come
            // further into view to wake than it may drift out before it sleeps.
            if (isPaused) {
                tolerance = _findViewportTolerance;
            }
            else {
                tolerance = _loseViewportTolerance;
            }
            // For example, a lose margin of 0.1 with factor 2 accepts viewport x and y from -0.2
            // to 1.2; z below 0 means behind the camera.
            tolerance *= zoom;
            bool isVisible = false;
            if (viewportPos.y >= -tolerance && viewportPos.y <= 1f + tolerance && viewportPos.x >= -tolerance && viewportPos.x <= 1f + tolerance && viewportPos.z >= 0f)
            {
                isVisible = true;
            }
            float sqrDist = (_rb.worldCenterOfMass - mainCamTransform.position).sqrMagnitude;
            // Near distances override the viewport test: the lower one applies for waking and the
            // upper one for staying awake.
            if (isPaused)
            {
                isVisible |= sqrDist <= _cameraLowerInactivityDistance * _cameraLowerInactivityDistance;
            }
            else
            {
                isVisible |= sqrDist <= _cameraUpperInactivityDistance * _cameraUpperInactivityDistance;
            }
            // The outer limit overrides both tests. The squared limit is multiplied by the factor
            // itself, so a max of 50 with factor 2 allows 5000, a radius of about 70.7.
            isVisible &= sqrDist <= _sqrMaxCameraActivityDistance * zoom;

            return isVisible;
        }
    }
}
