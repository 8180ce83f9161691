/*
 * The visuals of one machine's teleport: the burst where it leaves, the trail that follows it and
 * the burst where it arrives.
 */
using UnityEngine;

internal sealed class TeleportEffect : MonoBehaviour
{
    public GameObject startEffect;
    public GameObject trailEffect;
    public GameObject endEffect;
    public Renderer trailEffectParticleRenderer;
    public ParticleSystem trailEffectParticleSystem;
    public TrailRenderer[] trailRenderers;
}
