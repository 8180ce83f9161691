/*
 * The camera's damage overlay effect; the quality settings switch it on or off. No rendering
 * happens here.
 */
using UnityEngine;

public sealed class OverlayEffectController : MonoBehaviour
{
}
