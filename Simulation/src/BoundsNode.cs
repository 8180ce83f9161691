/*
 * Builds a node that merges the two hierarchy nodes linked by a PriorityEntry. The constructor
 * copies the entry's zone, bounds, priority (as cost), volume and squared diagonal, makes the
 * first node the parent and the second the root, and sums their distances. It marks both nodes as
 * owned by the new one through SetStateMachine. It then takes over every child entry of both nodes
 * except the merging entry and drops duplicate links to the same pair of nodes. Each surviving
 * child goes to addCallback, and Refresh is called on both merged nodes last. That order matters,
 * because adoption reads the old nodes' child lists.
 */
using Simulation;
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class BoundsNode : IHierarchyNode
{
    UnityEngine.Bounds bounds;
    internal float sizeFactor;
    internal double weight;
    internal CubeBoundsHolder nodeData;
    internal int depth;
    List<PriorityEntry> children;
    double cost;
    bool ready;
    IHierarchyNode parent;
    float distance;
    BoundsNode stateMachine;
    IHierarchyNode root;

    public BoundsNode(PriorityEntry entry, Action<PriorityEntry> addCallback, Action<PriorityEntry> adoptCallback)
    {
        SetReady(true);
        SetChildren(new List<PriorityEntry>());

        nodeData = entry.GetZone();
        bounds = entry.GetBounds();

        SetCost(entry.GetPriority());

        IHierarchyNode first = entry.GetFirst();
        IHierarchyNode second = entry.GetSecond();

        SetParent(first);
        SetRoot(second);

        // The merged distance is the sum of both inputs, so distances 2.5 and 1.5 give 4.
        SetDistance(first.GetDistance() + second.GetDistance());

        sizeFactor = entry.GetVolume();
        weight = entry.GetDiagonalSquared();

        // Both merged nodes point back to this node from here on, before any child entry is
        // re-pointed.
        first.SetStateMachine(this);
        second.SetStateMachine(this);

        AdoptChildren(entry, adoptCallback, first);
        AdoptChildren(entry, adoptCallback, second);

        // Duplicates can only be found after both adoption passes, since the two copies of a link
        // may come from different source nodes.
        RemoveSharedEdges();

        // addCallback sees only the children that survived duplicate removal.
        foreach (var item in GetChildren())
        {
            addCallback(item);
        }

        first.Refresh();
        second.Refresh();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Bounds GetBounds() { return bounds; }

    [System.Runtime.CompilerServices.SpecialName]
    public List<PriorityEntry> GetChildren() { return children; }

    void SetChildren(List<PriorityEntry> value) { children = value; }

    /// <summary>
    /// Returns the cost taken from the entry's priority, not the weight field set from the squared
    /// diagonal.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public double GetWeight() { return cost; }

    internal void SetCost(double value) { cost = value; }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetReady(bool value) { ready = value; }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReady() { return ready; }

    /// <summary>
    /// A merged node always reports itself as neither dirty nor enabled.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsDirty() { return false; }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsEnabled() { return false; }

    [System.Runtime.CompilerServices.SpecialName]
    public IHierarchyNode GetParent() { return parent; }

    void SetParent(IHierarchyNode value) { parent = value; }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetDistance() { return distance; }

    internal void SetDistance(float value) { distance = value; }

    [System.Runtime.CompilerServices.SpecialName]
    public BoundsNode GetStateMachine() { return stateMachine; }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetStateMachine(BoundsNode value) { stateMachine = value; }

    [System.Runtime.CompilerServices.SpecialName]
    public IHierarchyNode GetRoot() { return root; }

    void SetRoot(IHierarchyNode value) { root = value; }

    /// <summary>
    /// After this call GetChildren returns null, so this node's child list must not be read again.
    /// </summary>
    public void Refresh()
    {
        SetChildren(null);
    }

    /// <summary>
    /// Finds pairs of children with different sequence numbers that link the same two nodes in
    /// either order, for example (X, Y) and (Y, X). The later entry of each pair is dropped from
    /// this list and from its second node's list.
    /// </summary>
    void RemoveSharedEdges()
    {
        for (int i = 0; i < GetChildren().Count; i++)
        {
            var edge1 = GetChildren()[i];
            for (int j = i + 1; j < GetChildren().Count; j++)
            {
                var edge2 = GetChildren()[j];
                if (edge1.GetSequence() != edge2.GetSequence())
                {
                    if ((edge2.GetFirst() == edge1.GetFirst() && edge2.GetSecond() == edge1.GetSecond()) ||
                        (edge2.GetFirst() == edge1.GetSecond() && edge2.GetSecond() == edge1.GetFirst()))
                    {
                        GameObjectUtils.RemoveAtSwapBack(GetChildren(), j);
                        // The element now at index j is a different one, so it still has to be
                        // compared with edge1.
                        j--; // Adjust index after removal
                        // The dropped entry must also be present in its second node's child list;
                        // if it is missing, an exception is thrown.
                        if (!edge2.GetSecond().GetChildren().Remove(edge2))
                            throw new System.Exception(ResourceStrings.Lookup(-700158903));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves each child entry of node, except the entry that caused the merge, onto this node. The
    /// entry is re-initialised with this node and its other endpoint, so a child linking node and Z
    /// becomes (this, Z).
    /// </summary>
    void AdoptChildren(PriorityEntry entry, Action<PriorityEntry> callback, IHierarchyNode node)
    {
        var nodeChildren = node.GetChildren();
        int index = 0;
        for (; index < nodeChildren.Count; index = index + 1)
        {
            PriorityEntry child = nodeChildren[index];
            if (child != entry)
            {
                // The callback runs before Initialize, so it still sees the child with its old
                // endpoints.
                callback(child);
                if (child.GetFirst() == node)
                    child.Initialize(this, child.GetSecond());
                else
                    child.Initialize(this, child.GetFirst());

                GetChildren().Add(child);
            }
        }
    }
}
