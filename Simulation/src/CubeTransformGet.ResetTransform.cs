using UnityEngine;

public sealed partial class CubeTransformGet
{
	/// <summary>
	/// Puts the transform at the given world position.
	/// </summary>
	static void ReSetTransform(Transform tran, Vector3 position)
	{
		tran.position = position;
	}
}
