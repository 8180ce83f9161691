/*
 * Holds a Byte3 grid location on a GameObject, with no behaviour.
 */
using UnityEngine;

public sealed class CubeGridLocation : MonoBehaviour
{
	public Byte3 gridLocation;
}
