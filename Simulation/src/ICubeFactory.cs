/*
 * Creates a cube game object of a given type at a position and rotation, tagged with a TargetType.
 */
using UnityEngine;

public interface ICubeFactory
{
	GameObject BuildCube(CubeTypeID p0, Vector3 p1, Quaternion p2, TargetType p3);
}
