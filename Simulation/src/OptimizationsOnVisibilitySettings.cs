/*
 * Serializable tuning values for visibility-based optimisations; this class only supplies defaults
 * and reads none of them.
 */
using UnityEngine;

[System.Serializable]
public sealed class OptimizationsOnVisibilitySettings
{
    public float findViewportTolerance = 0.2f;

    public float loseViewportTolerance = 0.1f;

    public float cameraLowerInactivityDistance = 45f;

    public float cameraUpperInactivityDistance = 50f;

    public float maxCameraActivityDistance = 100f;
}
