/*
 * The camera overlay shown while the local machine teleports or cloaks, and the timings and
 * strengths of its fade, vignette and chromatic aberration.
 */
using UnityEngine;

internal sealed class CloakCameraEffect : MonoBehaviour
{
    public GameObject cloakCameraEffect;
    public Renderer cloakEffectMaterial;
    public float openTime;
    public float closeTime;
    public float startValueVignetting;
    public float endValueVignetting;
    public float durationUpTransitionVignetting;
    public float durationDownTransitionVignetting;
    public float startValueAberration;
    public float endValueAberration;
    public float durationUpTransitionAberration;
    public float durationDownTransitionAberration;
}
