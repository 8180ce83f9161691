/*
 * Runs Physics.OverlapSphere and returns its hit count, passing the array of hits out through
 * results.
 */
using UnityEngine;

internal sealed class PhysicsOverlapUtility
{
	public static int OverlapSphereNonAlloc(ref Vector3 center, float radius, int layerMask, out Collider[] results)
	{
		results = Physics.OverlapSphere(center, radius, layerMask);

		return results.Length;
	}
}
