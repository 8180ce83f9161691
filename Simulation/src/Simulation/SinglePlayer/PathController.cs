/*
 * Registers a path with the spawn service, then gathers the child nodes, points each back to this
 * path, and picks a random starting node if none is set.
 */
using UnityEngine;
using Svelto.IoC;

namespace Simulation.SinglePlayer
{
	public sealed class PathController : MonoBehaviour
	{
		public PathNode[] nodes { get; private set; }
		public PathNode StartingNode;
		public bool IsLargePath;
		[Inject]
		internal MachineSpawnService aiManager { private get; set; }  

		void Start()
		{
			aiManager.Tell(this);

			nodes = GetComponentsInChildren<PathNode>();
			foreach (PathNode node in nodes)
			{
				node.Controller = this;
			}
			if (StartingNode == null)
			{
				StartingNode = nodes[Random.Range(0, nodes.Length)];
			}
		}
	}
}
