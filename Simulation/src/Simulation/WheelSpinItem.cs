/*
 * Spin settings for one wheel visual. InitSpinning stores the real wheel radius and derives
 * sizeScale from it relative to the authored radius.
 */
using UnityEngine;

namespace Simulation
{
	[System.Serializable]
	public sealed class WheelSpinItem
	{
		public Transform spinningTransform;
		public Transform wheelObj;
		public float radius = 1f;
		public float spinScale = 1f;
		public Vector3 axis = Vector3.right;
		[System.NonSerialized]
		public float sizeScale = 1f;
		[System.NonSerialized]
		public float wheelRadius = 1f;

		public void InitSpinning(float _radius)
		{
			wheelRadius = _radius;

			// With a radius of 0 or less, sizeScale keeps its previous value; for example, a
			// radius of 0.5 and _radius of 1 give 2.
			if (radius > 0f)
			{
				sizeScale = wheelRadius / radius;
			}
		}
	}
}
