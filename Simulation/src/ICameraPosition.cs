using UnityEngine;

/// <summary>
/// Exposes one query: the camera's current orientation as a rotation quaternion.
/// </summary>
public interface ICameraPosition
{
	Quaternion GetCameraOrientation();
}
