/*
 * Sealed component whose OnDrawGizmos callback Unity calls when drawing gizmos.
 */
using UnityEngine;

public sealed class DebugCollider : MonoBehaviour
{
	private void OnDrawGizmos()
    {
    }
}
