/*
 * Extends the cube factory with dummy cubes, built from a type and a flag.
 */
using UnityEngine;

public interface IEditorCubeFactory : ICubeFactory
{
	GameObject BuildDummyCube(CubeTypeID p0, bool p1);
}
