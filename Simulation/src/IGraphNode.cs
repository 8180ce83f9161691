using System;

/// <summary>
/// A node of a graph that can be walked: it hands each of its neighbours to the visitor.
/// </summary>
public interface IGraphNode<NodeType>
{
    void VisitNeighbours(Action<NodeType> visit);
}
