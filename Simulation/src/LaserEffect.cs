/*
 * Pairs a target Transform with a target Material, and both are null by default.
 */
using UnityEngine;

internal struct LaserEffect
{
    public global::UnityEngine.Transform TargetTransform;

    public UnityEngine.Material TargetMaterial;
}
