using UnityEngine;

/// <summary>
/// Holds an array of points and an active flag that starts as true.
/// </summary>
internal sealed class WaypointData {
	public Vector3[] Points;
	public bool IsActive = true;
}
