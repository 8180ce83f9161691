/*
 * One suspension visual of a track: the graphic moved to the ground, the object the ground ray
 * starts from and the ray's length. InitSuspension turns the ray origin to the track's base
 * rotation, so the ray goes down along it.
 */
using UnityEngine;

namespace Simulation
{
	[System.Serializable]
	public sealed class TrackSuspensionItem
	{
		public Transform transform;
		public Transform raycastingObj;
		public float raycastDist = 1f;

		public void InitSuspension(Transform track, Transform baseRotation)
		{
			if (raycastingObj == null)
			{
				raycastingObj = track;
			}
			if (baseRotation != null)
			{
				raycastingObj.rotation = baseRotation.rotation;
			}
		}
	}
}
