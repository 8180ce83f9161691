/*
 * A rail projectile's smoke trail and beam, as its prefab sets them up, exposed to simulation code
 * through the rail trail interface; the fade state is the trail engine's to set. Awake records the
 * smoke's scale and material and the beam trail's time, which a reset puts back.
 */
using Simulation;
using UnityEngine;

public sealed class RailProjectileTrailMonoBehaviour : MonoBehaviour, IRailProjectileTrailComponent
{
    public Transform smoke;
    public GameObject projectileMesh;
    public GameObject projectileGlow;
    public TrailRenderer projectileTrail;
    public float beamCollapseTimeMultiplier = 1f;
    public float smokeRotateRate;
    public float smokeDiameterScaleRate;
    public float tilingScale = 1f;
    public float smokeFadeDelay;
    public float smokeFadeUnitsPerSecond;

    Transform IRailProjectileTrailComponent.smoke { get { return smoke; } }
    Material IRailProjectileTrailComponent.smokeMaterial { get { return _smokeMaterial; } }
    GameObject IRailProjectileTrailComponent.projectileMesh { get { return projectileMesh; } }
    GameObject IRailProjectileTrailComponent.projectileGlow { get { return projectileGlow; } }
    TrailRenderer IRailProjectileTrailComponent.projectileTrail { get { return projectileTrail; } }
    Vector3 IRailProjectileTrailComponent.originalSmokeScale { get { return _originalSmokeScale; } }
    float IRailProjectileTrailComponent.originalBeamCollapseTime { get { return _originalBeamCollapseTime; } }
    float IRailProjectileTrailComponent.beamCollapseTimeMultiplier { get { return beamCollapseTimeMultiplier; } }
    float IRailProjectileTrailComponent.smokeRotateRate { get { return smokeRotateRate; } }
    float IRailProjectileTrailComponent.smokeDiameterScaleRate { get { return smokeDiameterScaleRate; } }
    float IRailProjectileTrailComponent.tilingScale { get { return tilingScale; } }
    float IRailProjectileTrailComponent.smokeFadeDelay { get { return smokeFadeDelay; } }
    float IRailProjectileTrailComponent.smokeFadeUnitsPerSecond { get { return smokeFadeUnitsPerSecond; } }
    bool IRailProjectileTrailComponent.allowFadeSmoke { get; set; }
    float IRailProjectileTrailComponent.currentSmokeFadeAmount { get; set; }

    Material _smokeMaterial;
    Vector3 _originalSmokeScale;
    float _originalBeamCollapseTime;

    void Awake()
    {
        _smokeMaterial = smoke.GetComponent<Renderer>().material;
        _originalSmokeScale = smoke.localScale;
        _originalBeamCollapseTime = projectileTrail.time;
    }
}
