/*
 * Scroll settings of a track's texture. The radius is the mean of the wheel radii reported to
 * AddWheelRadius; pastRPM holds the last numberFramesToAvg rpm samples for smoothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Simulation
{
	[System.Serializable]
	public sealed class TrackScrollItem
	{
		public Material scrollingMaterial;
		public float scrollScale = 1f;
		public int numberFramesToAvg = 5;
		[System.NonSerialized]
		public float radius = 1f;
		[System.NonSerialized]
		public float scrollAmount;
		[System.NonSerialized]
		public Queue<float> pastRPM = new Queue<float>();
		float _radiusSum;
		int _radiusCount;

		public void InitScrolling()
		{
			scrollAmount = 0f;
			pastRPM.Clear();
		}

		public void AddWheelRadius(float wheelRadius)
		{
			_radiusSum += wheelRadius;
			_radiusCount++;
			radius = _radiusSum / _radiusCount;
		}
	}
}
