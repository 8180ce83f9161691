/*
 * Moves each of the two transforms that carries a Joint to the other one's position. Both
 * positions are read before either move, so the second reset still uses the original spot; the
 * child lookup returns its input unchanged.
 */
using UnityEngine;

public sealed partial class CubeTransformGet
{
	public static void GetCorrectTransform(ref Transform aTran, ref Transform bTran)
	{
		Vector3 aPos = aTran.position;
		Vector3 bPos = bTran.position;
		if(aTran.GetComponent<Joint>() != null)
		{
			ReSetTransform(aTran, bPos);
		}

		if(bTran.GetComponent<Joint>() != null)
		{
			ReSetTransform(bTran, aPos);
		}
	}

	public static Transform GetCorrectChildTransform(Transform tran, Vector3 colPosition)
	{
		Transform correctTransform = tran;
		return correctTransform;
	}
}
