/*
 * Exposes a radius multiplier, set in the inspector, through IRadiusProvider.
 */
using UnityEngine;

public class CameraIndicatorData : MonoBehaviour, IRadiusProvider
{
    [SerializeField]
    private float radiusMultiplier;

    public float GetRadiusMultiplier()
    {
        return radiusMultiplier;
    }
}
