/*
 * Tracks whether the object is in view of the main camera or near it, with separate margins and near
 * distances for waking and for sleeping, and when toggleScripts is set switches the object's
 * IDisableOffScreen behaviours off while it is out of view.
 */
using UnityEngine;

namespace Simulation
{
    public class ToggleOptimizationsOnVisibility : MonoBehaviour
    {
        public bool isPaused { get; private set; }

        public bool toggleScripts { private get; set; }

        float _findViewportTolerance;
        float _loseViewportTolerance;
        float _cameraLowerInactivityDistance;
        float _cameraUpperInactivityDistance;
        float _maxCameraActivityDistance;

        Camera _mainCam;

        protected virtual void Awake()
        {
            toggleScripts = true;
            _mainCam = Camera.main;
        }

        public void InitialiseOptimizationsOnVisibilitySettings(OptimizationsOnVisibilitySettings settings)
        {
            Initialise(settings.findViewportTolerance, settings.loseViewportTolerance, settings.cameraLowerInactivityDistance,
                settings.cameraUpperInactivityDistance, settings.maxCameraActivityDistance);
        }

        protected void Initialise(float findTolerance, float loseTolerance, float lowerDistance, float upperDistance, float maxDistance)
        {
            _findViewportTolerance = findTolerance;
            _loseViewportTolerance = loseTolerance;
            _cameraLowerInactivityDistance = lowerDistance;
            _cameraUpperInactivityDistance = upperDistance;
            _maxCameraActivityDistance = maxDistance;
        }

        void Update()
        {
            if (_mainCam == null)
            {
                return;
            }
            bool isVisible = IsVisible();
            if (isPaused == isVisible)
            {
                isPaused = !isVisible;
                if (toggleScripts)
                {
                    MonoBehaviour[] behaviours = GetComponentsInChildren<MonoBehaviour>(true);
                    for (int i = 0; i < behaviours.Length; i++)
                    {
                        if (behaviours[i] is IDisableOffScreen)
                        {
                            behaviours[i].enabled = isVisible;
                        }
                    }
                }
            }
        }

        bool IsVisible()
        {
            Vector3 position = transform.position;
            Vector3 viewportPos = _mainCam.WorldToViewportPoint(position);
            float tolerance = isPaused ? _findViewportTolerance : _loseViewportTolerance;
            bool isVisible = viewportPos.y >= -tolerance && viewportPos.y <= 1f + tolerance
                && viewportPos.x >= -tolerance && viewportPos.x <= 1f + tolerance && viewportPos.z >= 0f;
            float nearDistance = isPaused ? _cameraLowerInactivityDistance : _cameraUpperInactivityDistance;
            float sqrDist = (position - _mainCam.transform.position).sqrMagnitude;
            isVisible |= sqrDist <= nearDistance * nearDistance;
            isVisible &= sqrDist <= _maxCameraActivityDistance * _maxCameraActivityDistance;
            return isVisible;
        }
    }
}
