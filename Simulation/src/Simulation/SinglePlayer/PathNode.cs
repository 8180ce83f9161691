/*
 * One waypoint of an AI path: a child of its PathController, linked to the next waypoint. An AI
 * machine counts the node reached once within its destination radius.
 */
using UnityEngine;

namespace Simulation.SinglePlayer
{
	public sealed class PathNode : MonoBehaviour
	{
		public PathNode NextNode;
		public float DestinationRadius = 5f;

		public PathController Controller { get; set; }

		public Vector3 position
		{
			get { return transform.position; }
		}
	}
}
