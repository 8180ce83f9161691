/*
 * Serialisable viewport tolerances and camera distance limits used for switching unseen objects on
 * and off.
 */
using System;
using UnityEngine;

namespace Simulation
{
	[Serializable]
	public sealed class KinematicOnVisibilitySettings
	{
		public float findViewportTolerance = 0.2f;

		public float loseViewportTolerance = 0.1f;

		public float cameraLowerInactivityDistance = 200f;

		public float cameraUpperInactivityDistance = 300f;

		public float maxCameraActivityDistance = 500f;
	}
}
