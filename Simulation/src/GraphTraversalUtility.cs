/*
 * Walks a graph breadth-first from a root. It calls the visit action once per reachable node in
 * queue order, and the edge action once for each edge that first discovers a node, so the edges
 * reported form a spanning tree.
 */
using System;
using System.Collections.Generic;

public sealed class GraphTraversalUtility {

	public static void Traverse<NodeType>(NodeType root, Action<NodeType> functionOnNodeVisit, Action<NodeType, NodeType> functionBetweenVisitedNodes) where NodeType : IGraphNode<NodeType>
	{
		Queue<NodeType> queue = new Queue<NodeType>();
		Dictionary<NodeType, bool> visitedNodes = new Dictionary<NodeType, bool>();
		
		queue.Enqueue(root);
		visitedNodes.Add(root, false);
		
		//Traversal: BFS
		while(queue.Count > 0)
		{
			var visitingNode = queue.Dequeue();
			functionOnNodeVisit(visitingNode);
			
			visitingNode.VisitNeighbours((neighbour) =>
			{
				// Nodes are marked when queued rather than when visited, so a node reached from
				// several neighbours is queued once and cycles end.
				if(!visitedNodes.ContainsKey(neighbour))
				{
					visitedNodes.Add(neighbour, false);
					functionBetweenVisitedNodes(visitingNode, neighbour);
					queue.Enqueue(neighbour);
				}
			});
		}
	}
}
