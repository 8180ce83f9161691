/*
 * Holds six serializable flags, one for each face of a cube.
 */
using System;

[Serializable]
public class CubeFaces
{
	public bool up;

	public bool down;

	public bool left;

	public bool right;

	public bool back;

	public bool front;
}
