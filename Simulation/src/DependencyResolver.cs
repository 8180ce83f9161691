/*
 * Works out which cubes fall off a structure when cubes are removed, by searching a graph of
 * BuildingNode objects in which depth 0 counts as a root. Removed nodes are marked selected. For
 * each of their neighbours, a breadth-first search either reaches a root, or finds an anchor and
 * re-parents the searched path to it. If it does neither, every node it reached becomes a removed
 * cube. When a removed node has no parent, everything reachable from its neighbours is removed
 * instead. Each removed group is appended to removedCubesData as an offset, count and cost triple.
 * Lists, queues and frames are reused fields, so the returned list is overwritten by the next
 * call.
 */
using System.Collections.Generic;

internal sealed class DependencyResolver
{
    /// <summary>
    /// Depth of the removed node whose neighbours are being searched; candidates deeper than this
    /// are rejected as anchors.
    /// </summary>
    int depth;
    bool reachedRoot;
    /// <summary>
    /// Used only inside ReleaseFrames as a loop bound.
    /// </summary>
    static int queueSize;
    CubeCatalog cubeCatalog;
    /// <summary>
    /// Nodes reached by the current search or flood, each locked until its group is finished.
    /// </summary>
    Svelto.DataStructures.FasterList<BuildingNode> floodNodes = new Svelto.DataStructures.FasterList<BuildingNode>();
    /// <summary>
    /// Returned by both Resolve overloads and cleared at the start of each call.
    /// </summary>
    Svelto.DataStructures.FasterList<Cube> removedCubes = new Svelto.DataStructures.FasterList<Cube>();
    Queue<SearchFrame> searchQueue = new Queue<SearchFrame>();
    Svelto.DataStructures.FasterList<BuildingNode> depthQueue = new Svelto.DataStructures.FasterList<BuildingNode>();
    /// <summary>
    /// Spare frames. elements holds the frames handed out during the current search so
    /// ReleaseFrames can return them all.
    /// </summary>
    Stack<SearchFrame> pool = new Stack<SearchFrame>();
    Stack<SearchFrame> elements = new Stack<SearchFrame>();
    Queue<BuildingNode> search = new Queue<BuildingNode>();
    Svelto.DataStructures.FasterList<BuildingNode> candidates = new Svelto.DataStructures.FasterList<BuildingNode>();
    Svelto.DataStructures.FasterList<BuildingNode> reparented = new Svelto.DataStructures.FasterList<BuildingNode>();
    Svelto.DataStructures.FasterList<BuildingNode> resolvedNodes = new Svelto.DataStructures.FasterList<BuildingNode>();

    public DependencyResolver(CubeCatalog cubeCatalog)
    {
        this.cubeCatalog = cubeCatalog;
    }

    /// <summary>
    /// Chooses the strategy from the removed nodes: if any has no parent, FloodChildren removes
    /// everything reachable; otherwise ResolveChildren keeps whatever still reaches a root.
    /// weHadExitNode is only ever set to true, so the caller's starting value stands when no such
    /// node is found.
    /// </summary>
    public Svelto.DataStructures.FasterList<Cube> Resolve(Svelto.DataStructures.FasterList<Cube> toRemove, Svelto.DataStructures.FasterList<uint> removedCubesData, ref bool weHadExitNode)
    {
        removedCubes.Clear();

        Svelto.DataStructures.FasterList<BuildingNode> removed = LookupNodes(toRemove, ref weHadExitNode);

        if (weHadExitNode)
        {
            for (int i = removed.Count - 1; i >= 0; i--)
            {
                FloodChildren(removed[i], removedCubesData);
            }
        }
        else
        {
            for (int i = removed.Count - 1; i >= 0; i--)
            {
                ResolveChildren(removed[i], removedCubesData);
            }
        }

        return removedCubes;
    }

    /// <summary>
    /// For each neighbour not yet removed, floods outward and removes the whole reached set as one
    /// group. Neighbours already pulled into an earlier group are selected by then and skipped.
    /// </summary>
    void FloodChildren(BuildingNode node, Svelto.DataStructures.FasterList<uint> removedCubesData)
    {
        var listNodes = node.GetChildren();

        for (int k = listNodes.Count - 1; k >= 0; k--)
        {
            if (listNodes[k].isSelected == false)
            {
                floodNodes.Clear();
                Flood(listNodes[k]);

                uint totalCost = 0;

                for (int i = 0; i < floodNodes.Count; i++)
                {
                    var cube = floodNodes[i].GetElement();

                    removedCubes.Add(cube);

                    floodNodes[i].isSelected = true;

                    totalCost += this.cubeCatalog.GetCostForCubeType(cube.GetPersistentCubeData().cubeType);

                    // The lock is cleared again, since isSelected now keeps the node out of later
                    // searches.
                    floodNodes[i].isLocked = false;
                }

                if (floodNodes.Count > 0)
                {
                    int offset;
                    // removedCubesData holds triples, so its Count must be 0 or a multiple of 3. A
                    // new group starts right after the previous one: a prior triple (0, 3, 30)
                    // gives offset 0 + 3 = 3.
                    if (removedCubesData.Count == 0)
                        offset = 0;
                    else
                        offset = (int)(removedCubesData[removedCubesData.Count - 3] + removedCubesData[removedCubesData.Count - 2]);

                    uint Offset = (uint)offset;
                    removedCubesData.Add(Offset);
                    removedCubesData.Add((uint)floodNodes.Count);
                    removedCubesData.Add(totalCost);
                }
            }
        }
    }

    /// <summary>
    /// Breadth-first walk that builds a fresh tree. The start node loses its parent, and each newly
    /// reached node is parented to the node it was reached from. Locked and selected nodes are not
    /// entered.
    /// </summary>
    void Flood(BuildingNode node)
    {
        node.SetParent(null);
        node.isLocked = true;
        search.Enqueue(node);
        floodNodes.Add(node);
        while (search.Count > 0)
        {
            var current = search.Dequeue();

            var listNodes = current.GetChildren();

            for (int i = listNodes.Count - 1; i >= 0; i--)
            {
                var adjacent = listNodes[i];

                if (adjacent.isLocked == false && adjacent.isSelected == false)
                {
                    adjacent.isLocked = true;
                    adjacent.SetParent(current);
                    search.Enqueue(adjacent);
                    floodNodes.Add(adjacent);
                }
            }
        }
    }

    /// <summary>
    /// Single-cube variant that always uses the reattaching search, with no check for a parentless
    /// node.
    /// </summary>
    public Svelto.DataStructures.FasterList<Cube> Resolve(Cube cube, Svelto.DataStructures.FasterList<uint> removedCubesData)
    {
        removedCubes.Clear();
        var node = cube.GetNode();
        node.isSelected = true;
        ResolveChildren(node, removedCubesData);
        return removedCubes;
    }

    /// <summary>
    /// For each neighbour, the search stops as soon as Visit reports a root or a reattachment, and
    /// the reached nodes then stay. If the queue empties first, every reached node is detached and
    /// removed as one group.
    /// </summary>
    void ResolveChildren(BuildingNode node, Svelto.DataStructures.FasterList<uint> removedCubesData)
    {
        depth = node.GetDepth();

        var listNodes = node.GetChildren();

        for (int k = listNodes.Count - 1; k >= 0; k--)
        {
            floodNodes.Clear();
            reachedRoot = false;
            // The first frame has no parent frame, which ends the path walk in Reattach.
            searchQueue.Enqueue(AllocateFrame(listNodes[k], null));

            while (!reachedRoot && searchQueue.Count > 0)
            {
                var frame = searchQueue.Dequeue();
                reachedRoot |= Visit(frame);
            }

            if (reachedRoot)
            {
                // Leftover frames would go back to the pool in ReleaseFrames and be reused, so the
                // queue is emptied along with them.
                searchQueue.Clear();
            }

            uint totalCost = 0;

            for (int i = 0; i < floodNodes.Count; i++)
            {
                if (!reachedRoot)
                {
                    var cube = floodNodes[i].GetElement();
                    cube.isConnected = false;
                    removedCubes.Add(cube);
                    floodNodes[i].isSelected = true;
                    totalCost += this.cubeCatalog.GetCostForCubeType(cube.GetPersistentCubeData().cubeType);
                }

                // Every reached node is unlocked, whether kept or removed, so the next neighbour's
                // search can pass through kept nodes.
                floodNodes[i].isLocked = false;
            }

            if (!reachedRoot && floodNodes.Count > 0)
            {
                int offset;
                if (removedCubesData.Count == 0)
                    offset = 0;
                else
                    offset = (int)(removedCubesData[removedCubesData.Count - 3] + removedCubesData[removedCubesData.Count - 2]);

                uint Offset = (uint)offset;
                removedCubesData.Add(Offset);
                removedCubesData.Add((uint)floodNodes.Count);
                removedCubesData.Add(totalCost);
            }

            ReleaseFrames();
        }
    }

    /// <summary>
    /// Returns true to end the search. A depth-0 node counts as reaching a root and is neither
    /// locked nor collected. Otherwise the node is locked and collected, and the valid anchor with
    /// the smallest depth among its neighbours is taken. Because of the reverse scan and strict
    /// comparison, ties go to the one nearest the end of the list. Without an anchor, its free
    /// neighbours are queued with this frame as their parent.
    /// </summary>
    bool Visit(SearchFrame frame)
    {
        if (frame.Node.isLocked || frame.Node.isSelected)
        {
            return false;
        }

        if (frame.Node.GetDepth() == 0)
        {
            return true;
        }

        frame.Node.isLocked = true;
        floodNodes.Add(frame.Node);

        candidates.Clear();
        candidates.AddRange(frame.Node.GetChildren());

        BuildingNode anchor = null;
        int anchorDepth = int.MaxValue;

        for (int i = candidates.Count - 1; i >= 0; i--)
        {
            var candidate = candidates[i];

            if (IsValidAnchor(candidate) && candidate.GetDepth() < anchorDepth)
            {
                anchorDepth = candidate.GetDepth();
                anchor = candidate;
            }
        }

        if (anchor != null)
        {
            Reattach(anchor, frame);
            return true;
        }

        EnqueueNeighbours(candidates, frame);
        return false;
    }

    /// <summary>
    /// Points the found node at the anchor, then follows the frame chain back to the search start,
    /// making each earlier node's parent the node found after it. For a path A, B, C with C next to
    /// anchor X, parents become C to X, B to C and A to B, and all three get their depths
    /// refreshed.
    /// </summary>
    void Reattach(BuildingNode anchor, SearchFrame frame)
    {
        reparented.Clear();

        if (frame != null)
        {
            frame.Node.SetParent(anchor);

            // The frame.Parent != frame test stops on a self-linked frame.
            for (; frame.Parent != null && frame.Parent != frame; frame = frame.Parent)
            {
                reparented.Add(frame.Node);
                frame.Parent.Node.SetParent(frame.Node);
            }

            reparented.Add(frame.Node);
        }

        for (int i = 0; i < reparented.Count; i++)
        {
            RefreshDepths(reparented[i]);
        }
    }

    /// <summary>
    /// Recomputes depths outward from a re-parented node. After each RefreshDepth, nodes from
    /// GetParents whose depth is not one more than the current node's are queued, so the walk stops
    /// where depths already agree.
    /// </summary>
    void RefreshDepths(BuildingNode node)
    {
        depthQueue.Clear();
        depthQueue.Add(node);

        while (depthQueue.Count > 0)
        {
            var current = depthQueue[0];
            depthQueue.UnorderredRemoveAt(0);

            current.RefreshDepth();

            var listNodes = current.GetParents();

            for (int i = 0; i < listNodes.Count; i++)
            {
                if (listNodes[i].GetDepth() != current.GetDepth() + 1)
                {
                    depthQueue.Add(listNodes[i]);
                }
            }
        }
    }

    void EnqueueNeighbours(Svelto.DataStructures.FasterList<BuildingNode> listNodes, SearchFrame frame)
    {
        for (int i = listNodes.Count - 1; i >= 0; i--)
        {
            if (listNodes[i].isLocked == false && listNodes[i].isSelected == false)
            {
                searchQueue.Enqueue(AllocateFrame(listNodes[i], frame));
            }
        }
    }

    /// <summary>
    /// Marks every removed node selected before any search runs, so no search passes through them
    /// or anchors on them.
    /// </summary>
    Svelto.DataStructures.FasterList<BuildingNode> LookupNodes(Svelto.DataStructures.FasterList<Cube> toRemove, ref bool weHadExitNode)
    {
        resolvedNodes.Clear();
        for (int i = toRemove.Count - 1; i >= 0; i--)
        {
            var node = toRemove[i].GetNode();

            if (node.GetParent() == null)
                weHadExitNode = true;

            node.isSelected = true;
            resolvedNodes.Add(node);
        }
        return resolvedNodes;
    }

    /// <summary>
    /// An anchor must be no deeper than the removed node, and its whole parent chain must be free
    /// of locked and selected nodes. This keeps reattachment off removed cubes and off the group
    /// being searched.
    /// </summary>
    bool IsValidAnchor(BuildingNode node)
    {
        if (node.GetDepth() > depth)
        {
            return false;
        }

        for (; node != null; node = node.GetParent())
        {
            if (node.isLocked || node.isSelected)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Reuses a pooled frame when one exists; every frame handed out is recorded in elements so
    /// ReleaseFrames can reclaim it.
    /// </summary>
    SearchFrame AllocateFrame(BuildingNode node, SearchFrame parent)
    {
        if (pool.Count > 0)
        {
            var frame = pool.Pop();
            frame.Assign(node, parent);
            elements.Push(frame);
            return frame;
        }

        var newFrame = new SearchFrame(node, parent);
        elements.Push(newFrame);
        return newFrame;
    }

    void ReleaseFrames()
    {
        queueSize = elements.Count;
        for (int i = queueSize - 1; i >= 0; i--)
        {
            pool.Push(elements.Pop());
        }
    }

    /// <summary>
    /// Links a node to the frame it was reached from, giving Reattach the path back to the search
    /// start.
    /// </summary>
    sealed class SearchFrame
    {
        public BuildingNode Node;
        public SearchFrame Parent;

        public SearchFrame(BuildingNode node, SearchFrame parent)
        {
            Assign(node, parent);
        }

        public void Assign(BuildingNode node, SearchFrame parent)
        {
            Node = node;
            Parent = parent;
        }
    }
}
