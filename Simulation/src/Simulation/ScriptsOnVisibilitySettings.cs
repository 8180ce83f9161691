/*
 * Serializable tuning values set in the inspector, with defaults of 0.2 and 0.1 for viewport
 * tolerance and 200, 300 and 500 for camera distances.
 */
#region

using System;

#endregion

namespace Simulation
{
    [Serializable]
    public sealed class ScriptsOnVisibilitySettings
    {
        public float findViewportTolerance = 0.2f;

        public float loseViewportTolerance = 0.1f;

        public float cameraLowerInactivityDistance = 200f;

        public float cameraUpperInactivityDistance = 300f;

        public float maxCameraActivityDistance = 500f;
    }
}
