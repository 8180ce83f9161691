/*
 * Holds near and far distances and a cosine angle, set in the inspector.
 */
using UnityEngine;
using Svelto.ES.Legacy;

public sealed class CubeChair : MonoBehaviour , IComponent
{
    public float nearDistanceCheck;
    public float farDistanceCheck;
    public float cosineAngleCheck;
}
