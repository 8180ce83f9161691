/*
 * Exposes this trail's state to simulation code through the trail effects interface, which other
 * code uses to read the renderer and default time and to set the reset flag and disable countdown.
 * Start looks up the child TrailRenderer and records its configured trail time as the default.
 * Until Start runs, the interface returns a null renderer and a zero default time.
 */
using Simulation;
using UnityEngine;

public sealed class LaserProjectileTrailMonoBehaviour : MonoBehaviour, Simulation.ILaserProjectileTrailEffects
{
    bool ILaserProjectileTrailEffects.trailResetNeeded { get { return _trailResetNeeded; } set { _trailResetNeeded = value; } }

    float ILaserProjectileTrailEffects.defaultTrailTime { get { return _defaultTrailTime; } }

    GameObject ILaserProjectileTrailEffects.trailRendererObject { get { return trailRendererObject; } }

    TrailRenderer ILaserProjectileTrailEffects.trailRenderer { get { return _trailRenderer; } }

    float ILaserProjectileTrailEffects.disableCountdown { get { return _disableCountdown; } set { _disableCountdown = value; } }

    public GameObject trailRendererObject;

    private TrailRenderer _trailRenderer;

    private float _defaultTrailTime;

    private bool _trailResetNeeded;

    private float _disableCountdown;

    private void Start()
    {
        _trailRenderer = trailRendererObject.GetComponentInChildren<TrailRenderer>();

        // The original trail time is saved so it can be read back after the live renderer's time
        // is changed.
        _defaultTrailTime = _trailRenderer.time;

        _trailResetNeeded = false;
    }
}
