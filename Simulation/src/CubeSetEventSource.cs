/*
 * Tracks which cubes of a build are joined to each other. It splits them into groups keyed by a
 * root cube and treats the group with the highest catalog weight as the main one, whose cubes
 * carry isConnected = true. RecomputeGroups and RecomputeMainGroup rebuild everything from the
 * grid's dirty cubes. OnCubeAdded and OnCubeRemoved update the groups step by step, either by
 * linking neighbours through connection points or by splitting off the subtrees the dependency
 * resolver reports. Lookups such as _groupRootOf[cube] followed by _groups[root] expect each cube
 * handled to map to a root that is still a key of _groups. Subscribers receive lists of cubes that
 * left, joined or stayed outside the main group, and OnDependenciesInjected must run before any
 * removal because it creates the resolver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed class CubeSetEventSource : IDependencyAware
{
    /// <summary>
    /// Reused result buffer for GetConnectedCubes, refilled on every call.
    /// </summary>
    private FasterList<Cube> _connectedCubes = new FasterList<Cube>();
    /// <summary>
    /// Nodes queued by the current PropagateConnections pass, so its neighbour scan queues each
    /// unconnected node at most once.
    /// </summary>
    private HashSet<BuildingNode> _visitedNodes = new HashSet<BuildingNode>();
    /// <summary>
    /// Cubes that became connected in the current operation; they are handed to added listeners.
    /// </summary>
    private FasterList<Cube> _addedCubes = new FasterList<Cube>();
    /// <summary>
    /// Cubes that ended up outside the main group in the latest operation; HandleCubeRemoved
    /// replaces it with the list the resolver returns.
    /// </summary>
    private FasterList<Cube> _removedCubes = new FasterList<Cube>();
    private DependencyResolver _dependencyResolver;
    /// <summary>
    /// Dirty cubes not yet placed in a group while BuildGroups runs.
    /// </summary>
    private HashSet<Cube> _unassignedCubes = new HashSet<Cube>();
    /// <summary>
    /// Root cube of each group mapped to its members and total weight.
    /// </summary>
    private Dictionary<Cube, CubeGroup> _groups = new Dictionary<Cube, CubeGroup>();
    /// <summary>
    /// Each grouped cube mapped to the root of the group that holds it; a root maps to itself.
    /// </summary>
    private Dictionary<Cube, Cube> _groupRootOf = new Dictionary<Cube, Cube>();
    /// <summary>
    /// Roots touched by the current change: split-off subtrees on removal, groups of unconnected
    /// neighbours on addition.
    /// </summary>
    private HashSet<Cube> _affectedRoots = new HashSet<Cube>();
    /// <summary>
    /// Shared breadth-first queue; FindConnectedNeighbour leaves unconnected neighbours in it for
    /// ConnectCube and PropagateConnections to consume.
    /// </summary>
    private Queue<BuildingNode> _nodeQueue = new Queue<BuildingNode>();
    /// <summary>
    /// Root of the heaviest group; null when no main group remains, as after its root cube is
    /// removed.
    /// </summary>
    private Cube _mainGroupRoot;
    /// <summary>
    /// Each event starts with an empty delegate, which removing another listener cannot take away,
    /// so invoking it never meets a null delegate.
    /// </summary>
    private Action<FasterList<Cube>> _onCubesRemoved = delegate { };
    private Action<FasterList<Cube>> _onCubesAdded = delegate { };
    private Action<FasterList<Cube>> _onGroupsRefreshed = delegate { };

    /// <summary>
    /// Static, so every instance shares it: index triples filled by the resolver, where the first
    /// value of each triple indexes a subtree root in the resolved list.
    /// </summary>
    private static FasterList<uint> _resolvedIndices = new FasterList<uint>();
    /// <summary>
    /// Static buffer of the nodes locked during one TraverseTree walk, kept so that all of them can
    /// be unlocked afterwards.
    /// </summary>
    private static FasterList<BuildingNode> _lockedNodes = new FasterList<BuildingNode>();

    [Inject]
    internal IWorldGrid CubeSource { private get; set; }

    [Inject]
    internal CubeCatalog CubeTypeWeightProvider { private get; set; }

    /// <summary>
    /// Synchronized locks on this instance, so subscription changes from several threads do not
    /// race; the events themselves are raised without that lock.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddRemovedListener(Action<FasterList<Cube>> listener)
    {
        _onCubesRemoved += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveRemovedListener(Action<FasterList<Cube>> listener)
    {
        _onCubesRemoved -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddAddedListener(Action<FasterList<Cube>> listener)
    {
        _onCubesAdded += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveAddedListener(Action<FasterList<Cube>> listener)
    {
        _onCubesAdded -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddRefreshedListener(Action<FasterList<Cube>> listener)
    {
        _onGroupsRefreshed += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveRefreshedListener(Action<FasterList<Cube>> listener)
    {
        _onGroupsRefreshed -= listener;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        // The resolver needs the weight catalog, which exists only once injection has finished.
        _dependencyResolver = new DependencyResolver(CubeTypeWeightProvider);
    }

    /// <summary>
    /// Gathers the cubes of every group except the main one, that is, the cubes cut off from the
    /// heaviest group; the same list instance comes back each time.
    /// </summary>
    public FasterList<Cube> GetConnectedCubes()
    {
        _connectedCubes.Clear();
        foreach (KeyValuePair<Cube, CubeGroup> pair in _groups)
        {
            if (pair.Key != _mainGroupRoot)
            {
                _connectedCubes.AddRange(pair.Value.cubes, pair.Value.cubes.Count);
            }
        }
        return _connectedCubes;
    }

    public bool HasMultipleGroups()
    {
        // True when more than one group root exists, meaning some cubes are separated from the
        // main group.
        return _groups.Keys.Count > 1;
    }

    public int GetRemovedCount()
    {
        return _removedCubes.Count;
    }

    /// <summary>
    /// Rebuilds groups from existing child links instead of connection points. Every cube comes out
    /// of TraverseTree with isConnected false, then only main-group cubes are set true, and no
    /// listener is notified.
    /// </summary>
    public void RecomputeMainGroup()
    {
        _groups.Clear();
        _groupRootOf.Clear();
        HashSet<Cube> cubes = CubeSource.GetDirtyEntities();
        BuildGroups(cubes, false);
        // With no dirty cubes no group exists, so the main-group lookup is skipped.
        if (cubes.Count > 0)
        {
            foreach (Cube cube in _groups[_mainGroupRoot].cubes)
            {
                cube.isConnected = true;
            }
        }
    }

    internal void OnCubeRemoved(Cube cube)
    {
        HandleCubeRemoved(cube);
    }

    internal void OnCubeAdded(Cube cube)
    {
        HandleCubeAdded(cube);
    }

    /// <summary>
    /// Rebuilds groups by probing connection points, then marks each dirty cube connected or not by
    /// main-group membership; refreshed listeners receive the outsiders even when the list is
    /// empty.
    /// </summary>
    public void RecomputeGroups()
    {
        _groups.Clear();
        _groupRootOf.Clear();
        HashSet<Cube> cubes = CubeSource.GetDirtyEntities();
        BuildGroups(cubes, true);
        _removedCubes.Clear();
        if (cubes.Count > 0)
        {
            HashSet<Cube> mainCubes = _groups[_mainGroupRoot].cubes;
            foreach (Cube cube in cubes)
            {
                if (!mainCubes.Contains(cube))
                {
                    _removedCubes.Add(cube);
                    cube.isConnected = false;
                }
                else
                {
                    cube.isConnected = true;
                }
            }
        }
        _onGroupsRefreshed(_removedCubes);
    }

    /// <summary>
    /// Takes any unassigned cube as a root, grows its group and drops that group's cubes from the
    /// unassigned set; the root is always in its own group, so each pass shrinks the set and the
    /// loop ends. The main root moves only to a strictly heavier group, so weights 5, 8, 8 select
    /// the first group of weight 8.
    /// </summary>
    private void BuildGroups(HashSet<Cube> cubes, bool fromConnections)
    {
        _unassignedCubes.UnionWith(cubes);
        uint heaviestWeight = 0u;
        while (_unassignedCubes.Count > 0)
        {
            Cube cube = _unassignedCubes.First();
            CubeGroup group = fromConnections ? BuildGroupFromConnections(cube) : BuildGroupFromTree(cube);
            if (group.weight > heaviestWeight)
            {
                heaviestWeight = group.weight;
                _mainGroupRoot = cube;
            }
            _unassignedCubes.ExceptWith(group.cubes);
        }
    }

    /// <summary>
    /// The root is marked connected before the flood so that its neighbours can attach to it.
    /// </summary>
    private CubeGroup BuildGroupFromConnections(Cube root)
    {
        _nodeQueue.Clear();
        _addedCubes.Clear();
        CubeGroup group = CreateGroup(root);
        _nodeQueue.Enqueue(root.GetNode());
        root.GetNode().SetParent(null);
        root.isConnected = true;
        PropagateConnections(root, _nodeQueue);
        return group;
    }

    /// <summary>
    /// Asks the resolver which cubes hang on the removed one and cuts the cube out of the node
    /// graph. Each dependent subtree becomes its own group and is subtracted from the original
    /// group, then the heaviest group is chosen again as main.
    /// </summary>
    private void HandleCubeRemoved(Cube cube)
    {
        _removedCubes.Clear();
        _resolvedIndices.Clear();
        // The field now refers to the list Resolve returns; the Clear above acted on the previous
        // list.
        _removedCubes = _dependencyResolver.Resolve(cube, _resolvedIndices);
        // The node is detached before the subtrees are rebuilt, so their walks start without its
        // child and connection links.
        cube.GetNode().DetachChildren();
        cube.GetNode().DetachConnections();
        CreateSubGroups(_affectedRoots, _removedCubes, _resolvedIndices);
        Cube oldRoot = SplitGroup(cube, _affectedRoots);
        Cube newMainRoot = FindHeaviestGroup();
        // The main group changes when a split-off subtree ties or beats it, or when another group
        // is now heavier.
        if (newMainRoot != _mainGroupRoot)
        {
            // A split-off subtree became main: all old main cubes join the removed list, then
            // those that belong to the new main group are taken back out.
            if (_affectedRoots.Remove(newMainRoot))
            {
                _removedCubes.AddRange(_groups[_mainGroupRoot].cubes);
                // Walks backwards so the unordered removal never skips an element not yet checked.
                for (int i = _removedCubes.Count - 1; i >= 0; i--)
                {
                    if (_groups[newMainRoot].cubes.Contains(_removedCubes[i]))
                    {
                        _removedCubes[i].GetNode().isSelected = false;
                        _removedCubes.UnorderredRemoveAt(i);
                    }
                }
                foreach (Cube mainCube in _groups[newMainRoot].cubes)
                {
                    mainCube.isConnected = true;
                }
            }
            else
            {
                // A group that already existed now outweighs the reduced main group: every old
                // main cube is reported as removed and the other group's cubes as added.
                _removedCubes.AddRange(_groups[_mainGroupRoot].cubes);
                _addedCubes.Clear();
                _addedCubes.AddRange(_groups[newMainRoot].cubes);
                SetCubesState(_addedCubes, true);
                _onCubesAdded(_addedCubes);
            }
            _mainGroupRoot = newMainRoot;
        }
        // If the removed cube was the root of its group, that group's entry is dropped, and a main
        // root that still points at it becomes null.
        if (oldRoot == cube)
        {
            _groups[cube].cubes.Clear();
            _groups.Remove(cube);
            if (cube == _mainGroupRoot)
            {
                _mainGroupRoot = null;
            }
        }
        _groupRootOf.Remove(cube);
        SetCubesState(_removedCubes, false);
        // Removal listeners are told only if the removed cube's own flag is still true here, for
        // example when it was connected and is not in the removed list that SetCubesState just
        // cleared.
        if (cube.isConnected)
        {
            _onCubesRemoved(_removedCubes);
        }
    }

    /// <summary>
    /// Takes the cube and each split-off subgroup out of the group that held the cube and returns
    /// that group's root. A group of weight 12 that loses a cube of weight 2 and a subgroup of
    /// weight 4 ends at 6.
    /// </summary>
    private Cube SplitGroup(Cube cube, HashSet<Cube> subRoots)
    {
        Cube root = _groupRootOf[cube];
        CubeGroup group = _groups[root];
        group.RemoveCube(cube);
        foreach (Cube subRoot in subRoots)
        {
            group.MergeGroup(_groups[subRoot]);
        }
        return root;
    }

    /// <summary>
    /// Each resolver triple contributes one subtree root, found through its first value; the other
    /// two values are not read here. Each root gets its own group built over its child links.
    /// </summary>
    private void CreateSubGroups(HashSet<Cube> roots, FasterList<Cube> cubes, FasterList<uint> indices)
    {
        roots.Clear();
        for (int i = 0; i < indices.Count; i += 3)
        {
            Cube root = cubes[(int)indices[i]];
            BuildGroupFromTree(root);
            roots.Add(root);
        }
    }

    /// <summary>
    /// Fills the group from child links with isConnected left false.
    /// </summary>
    private CubeGroup BuildGroupFromTree(Cube root)
    {
        _addedCubes.Clear();
        CubeGroup group = CreateGroup(root);
        TraverseTree(root.GetNode(), false);
        return group;
    }

    /// <summary>
    /// Registers root as a one-cube group keyed by itself, replacing any group already under that
    /// root.
    /// </summary>
    private CubeGroup CreateGroup(Cube root)
    {
        CubeGroup group = new CubeGroup(CubeTypeWeightProvider);
        group.AddCube(root);
        _groups[root] = group;
        _groupRootOf[root] = root;
        return group;
    }

    /// <summary>
    /// Breadth-first walk over child links from start, with isLocked marking visited nodes so a
    /// node reached twice joins only once. Each node reached is reparented to the node it was
    /// reached from and added to start's group, which CreateGroup must already have made. With
    /// connected true, each reached cube is also collected in _addedCubes.
    /// </summary>
    private void TraverseTree(BuildingNode start, bool connected)
    {
        _nodeQueue.Clear();
        start.SetParent(null);
        start.isLocked = true;
        Cube rootCube = start.GetElement();
        rootCube.isConnected = connected;
        if (connected)
        {
            _addedCubes.Add(rootCube);
        }
        _nodeQueue.Enqueue(start);
        _lockedNodes.Add(start);
        while (_nodeQueue.Count > 0)
        {
            BuildingNode node = _nodeQueue.Dequeue();
            FasterList<BuildingNode> children = node.GetChildren();
            for (int i = children.Count - 1; i >= 0; i--)
            {
                BuildingNode child = children[i];
                Cube childCube = child.GetElement();
                if (!child.isLocked)
                {
                    child.isLocked = true;
                    child.SetParent(node);
                    _groupRootOf[childCube] = start.GetElement();
                    _groups[rootCube].AddCube(childCube);
                    _nodeQueue.Enqueue(child);
                    _lockedNodes.Add(child);
                    childCube.isConnected = connected;
                    if (connected)
                    {
                        _addedCubes.Add(childCube);
                    }
                }
            }
        }
        // Unlocks every node from this walk and clears its selection, so the next walk starts
        // unmarked.
        for (int i = _lockedNodes.Count - 1; i >= 0; i--)
        {
            BuildingNode lockedNode = _lockedNodes[i];
            lockedNode.isSelected = false;
            lockedNode.isLocked = false;
        }
        _lockedNodes.Clear();
    }

    /// <summary>
    /// _mainGroupRoot must be a key of _groups. A group strictly heavier than the current best
    /// wins, and a split-off subgroup also wins on equal weight: a main group of 6 against a
    /// subgroup of 6 picks the subgroup.
    /// </summary>
    private Cube FindHeaviestGroup()
    {
        uint maxWeight = _groups[_mainGroupRoot].weight;
        Cube heaviest = _mainGroupRoot;
        foreach (KeyValuePair<Cube, CubeGroup> pair in _groups)
        {
            if (pair.Value.weight > maxWeight || (_affectedRoots.Contains(pair.Key) && pair.Value.weight >= maxWeight))
            {
                maxWeight = pair.Value.weight;
                heaviest = pair.Key;
            }
        }
        return heaviest;
    }

    /// <summary>
    /// Sets the flag and clears the node selection on each listed cube.
    /// </summary>
    private void SetCubesState(FasterList<Cube> cubes, bool connected)
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            Cube cube = cubes[i];
            cube.isConnected = connected;
            cube.GetNode().isSelected = false;
        }
    }

    /// <summary>
    /// Both result lists are reset so that the notifications carry only this addition.
    /// </summary>
    private void HandleCubeAdded(Cube cube)
    {
        _removedCubes.Clear();
        _addedCubes.Clear();
        ConnectCube(cube);
    }

    /// <summary>
    /// Links the new cube to its neighbours and records the groups of its unconnected neighbours.
    /// With a connected neighbour, the cube joins that neighbour's group and the flood then pulls
    /// in the unconnected neighbours; with none, the cube becomes a new group.
    /// </summary>
    private void ConnectCube(Cube cube)
    {
        _affectedRoots.Clear();
        BuildingNode node = cube.GetNode();
        BuildingNode connectedNeighbour = FindConnectedNeighbour(node);
        // Snapshot of the unconnected neighbours left in _nodeQueue; each must already have an
        // entry in _groupRootOf.
        BuildingNode[] neighbours = _nodeQueue.ToArray();
        for (int i = 0; i < neighbours.Length; i++)
        {
            Cube neighbourCube = neighbours[i].GetElement();
            Cube neighbourRoot = _groupRootOf[neighbourCube];
            _affectedRoots.Add(neighbourRoot);
        }
        if (connectedNeighbour == null)
        {
            AttachAsNewGroup(cube, node);
        }
        else
        {
            _addedCubes.Add(cube);
            cube.isConnected = true;
            node.SetParent(connectedNeighbour);
            Cube root = _groupRootOf[connectedNeighbour.GetElement()];
            _groupRootOf[node.GetElement()] = root;
            _groups[root].AddCube(cube);
            // The queue still holds the unconnected neighbours, so the flood starts from them.
            PropagateConnections(root, _nodeQueue);
            // The neighbours' former groups are discarded once the flood has run.
            foreach (Cube affectedRoot in _affectedRoots)
            {
                _groups[affectedRoot].cubes.Clear();
                _groups.Remove(affectedRoot);
            }
            _onCubesAdded(_addedCubes);
        }
    }

    /// <summary>
    /// Makes the cube a new root and absorbs the weight of the neighbouring groups. It becomes main
    /// when no main group remains, or when its combined weight beats the main group, as 1 + 4 + 6 =
    /// 11 beats 10. Otherwise its group is built disconnected and the cube is reported as removed.
    /// </summary>
    private void AttachAsNewGroup(Cube cube, BuildingNode node)
    {
        CubeGroup group = CreateGroup(cube);
        node.SetParent(null);
        uint totalWeight = group.weight;
        foreach (Cube affectedRoot in _affectedRoots)
        {
            totalWeight += _groups[affectedRoot].weight;
            _groups[affectedRoot].cubes.Clear();
            _groups.Remove(affectedRoot);
        }
        if (_mainGroupRoot == null || !_groups.ContainsKey(_mainGroupRoot))
        {
            _mainGroupRoot = cube;
            cube.isConnected = true;
            _addedCubes.Add(cube);
            _onCubesAdded(_addedCubes);
        }
        else if (totalWeight > _groups[_mainGroupRoot].weight)
        {
            foreach (Cube mainCube in _groups[_mainGroupRoot].cubes)
            {
                mainCube.isConnected = false;
                _removedCubes.Add(mainCube);
            }
            _onCubesRemoved(_removedCubes);
            _mainGroupRoot = cube;
            // Fills the new main group from child links and collects its cubes in _addedCubes for
            // the notification.
            TraverseTree(node, true);
            _onCubesAdded(_addedCubes);
        }
        else
        {
            TraverseTree(node, false);
            _removedCubes.Add(cube);
            _onCubesRemoved(_removedCubes);
        }
    }

    /// <summary>
    /// Links the node both ways with each neighbour found through its connection points, after
    /// clearing the queue. Returns the last connected neighbour seen, or null, and leaves the
    /// unconnected ones in _nodeQueue.
    /// </summary>
    private BuildingNode FindConnectedNeighbour(BuildingNode node)
    {
        _nodeQueue.Clear();
        BuildingNode connectedNeighbour = null;
        List<ConnectionPoint> points = node.GetConnectionList();
        for (int i = 0; i < points.Count; i++)
        {
            ConnectionPoint point = points[i];
            ConnectionPoint neighbourPoint;
            Cube neighbour = FindNeighbour(node, point, out neighbourPoint);
            if (neighbour != null)
            {
                BuildingNode neighbourNode = neighbour.GetNode();
                MachineWeaponSet.LinkNodes(node, neighbourNode, point);
                MachineWeaponSet.LinkNodes(neighbourNode, node, neighbourPoint);
                if (neighbourNode.GetElement().isConnected)
                {
                    connectedNeighbour = neighbourNode;
                }
                else
                {
                    _nodeQueue.Enqueue(neighbourNode);
                }
            }
        }
        return connectedNeighbour;
    }

    /// <summary>
    /// A dequeued node joins root's group, parented to the first connected neighbour it touches,
    /// and links to each connected neighbour not yet among its children. Unconnected neighbours are
    /// queued once per pass. Cubes that join are marked connected, so later nodes can attach to
    /// them.
    /// </summary>
    private void PropagateConnections(Cube root, Queue<BuildingNode> queue)
    {
        _visitedNodes.Clear();
        while (queue.Count > 0)
        {
            BuildingNode node = queue.Dequeue();
            List<ConnectionPoint> points = node.GetConnectionList();
            bool attached = false;
            for (int i = 0; i < points.Count; i++)
            {
                ConnectionPoint point = points[i];
                ConnectionPoint neighbourPoint;
                Cube neighbour = FindNeighbour(node, point, out neighbourPoint);
                if (neighbour != null)
                {
                    BuildingNode neighbourNode = neighbour.GetNode();
                    if (neighbourNode.GetElement().isConnected)
                    {
                        if (!attached)
                        {
                            node.GetElement().isConnected = true;
                            node.isSelected = false;
                            _addedCubes.Add(node.GetElement());
                            _groupRootOf[node.GetElement()] = root;
                            _groups[root].AddCube(node.GetElement());
                            node.SetParent(neighbourNode);
                            attached = true;
                        }
                        if (!node.GetChildren().Contains(neighbourNode))
                        {
                            MachineWeaponSet.LinkNodes(node, neighbourNode, point);
                            MachineWeaponSet.LinkNodes(neighbourNode, node, neighbourPoint);
                        }
                    }
                    else if (!_visitedNodes.Contains(neighbourNode))
                    {
                        _visitedNodes.Add(neighbourNode);
                        queue.Enqueue(neighbourNode);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the cube touching the given point, with that cube's matching point, or null. The
    /// point is rotated by the cube's orientation and added to its grid position: a cube at (2,0,0)
    /// with identity orientation, direction (1,0,0) and zero offset probes (3,0,0). The owner of
    /// that cell counts only if it has a point facing the opposite way at that spot, measured in
    /// its target's local frame.
    /// </summary>
    private Cube FindNeighbour(BuildingNode node, ConnectionPoint point, out ConnectionPoint neighbourPoint)
    {
        Cube cube = node.GetElement();
        if (cube.HasConnectionPoint(Quaternion.identity, point.direction, point.offset))
        {
            Quaternion rotation = OrientationCodec.GetOrientation(cube.rotationIndex);
            Vector3 direction = rotation * point.direction;
            Vector3 offset = rotation * point.offset;
            Vector3 worldPoint = cube.gridPosition.ToVector3() + direction + offset;
            PlacementInfo placement = CubeSource.GetChunkData(new Byte3(worldPoint));
            if (placement != null)
            {
                Transform target = placement.GetTarget().transform;
                Vector3 cellOrigin = VoxelMath.ToGridCell(target.position, TargetType.Player).ToVector3();
                Vector3 localPoint = Quaternion.Inverse(target.rotation) * (worldPoint - cellOrigin);
                Cube owner = placement.GetOwner();
                if (CubeFaceExtensions.HasConnectionPoint(owner.GetPersistentCubeData(), OrientationCodec.GetOrientation(owner.rotationIndex), -direction, localPoint, out neighbourPoint))
                {
                    return owner;
                }
            }
        }
        neighbourPoint = null;
        return null;
    }

    /// <summary>
    /// Set of cubes plus the sum of their catalog weights; the sum stays right only if every change
    /// goes through the three methods below.
    /// </summary>
    private sealed class CubeGroup
    {
        public uint weight;
        private CubeCatalog _weightProvider;
        public HashSet<Cube> cubes = new HashSet<Cube>();

        public CubeGroup(CubeCatalog weightProvider)
        {
            _weightProvider = weightProvider;
        }

        /// <summary>
        /// Weight grows only for a cube not already present, so a duplicate add changes nothing.
        /// </summary>
        internal void AddCube(Cube cube)
        {
            if (cubes.Add(cube))
            {
                weight += (uint)_weightProvider.GetWeight((CubeTypeID)cube.GetPersistentCubeData().cubeType.ID);
            }
        }

        internal void RemoveCube(Cube cube)
        {
            if (cubes.Remove(cube))
            {
                weight -= (uint)_weightProvider.GetWeight((CubeTypeID)cube.GetPersistentCubeData().cubeType.ID);
            }
        }

        /// <summary>
        /// Subtracts other from this group, removing its cubes and its whole weight. Every cube of
        /// other must be in this group for the weight to stay right, since weight is unsigned.
        /// </summary>
        internal void MergeGroup(CubeGroup other)
        {
            cubes.ExceptWith(other.cubes);
            weight -= other.weight;
        }
    }
}
