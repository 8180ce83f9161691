/*
 * Declares a MonoBehaviour with no fields or behaviour at all.
 */
using UnityEngine;

public sealed class CubeHealthEffects : MonoBehaviour
{
}
