/*
 * A node in a cube graph. Each node wraps one Cube and its connection points, and it has one
 * parent with a depth one greater than that parent's. It also keeps a child list, a
 * connected-child list and a "parents" list. Setting a parent adds this node to the new parent's
 * _parents list and removes it from the old parent's list, so that list holds the nodes that point
 * at this one. Connections add the node to both child lists and record the ConnectionPoint used.
 */
using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed class BuildingNode
{
	public bool isSelected;
	public bool isLocked;
	public bool isVisible;
	/// <summary>
	/// Marks the node as already reached by the paint fill under way.
	/// </summary>
	public bool isVisited;

	public BuildingNode()
	{
		_parents = new FasterList<BuildingNode>(CubeFaceExtensions2.GetSix());
		_children = new FasterList<BuildingNode>(CubeFaceExtensions2.GetSix());
		_connectedChildren = new FasterList<BuildingNode>(CubeFaceExtensions2.GetSix());
		_connections = new Dictionary<BuildingNode, ConnectionPoint>();
	}

	public Cube GetElement()
	{
		return _cube;
	}

	public void SetElement(Cube cube)
	{
		_cube = cube;
		// The cube must not be null. The connection point list is read from its persistent data
		// and GetConnectionList returns it as is.
		_connectionPoints = _cube.GetPersistentCubeData().connectionPoints;
	}

	public BuildingNode GetParent()
	{
		return _parent;
	}

	public void SetParent(BuildingNode parent)
	{
		if (_parent != null)
		{
			_parent.RemoveParent(this);
		}

		_parent = parent;

		if (_parent != null)
		{
			// Depth is the parent's depth plus one, and a root has depth 0, so a parent at depth 2
			// gives 3. Descendants are not updated here, so RefreshDepth must be called on them
			// parent-first.
			SetDepth(_parent.GetDepth() + 1);
		}
		else
		{
			SetDepth(0);
		}

		if (_parent != null)
		{
			_parent.AddParent(this);
		}
	}

	public int GetDepth()
	{
		return _depth;
	}

	void SetDepth(int depth)
	{
		_depth = depth;
	}

	public void AddConnection(BuildingNode node, ConnectionPoint connectionPoint)
	{
		_children.Add(node);
		_connectedChildren.Add(node);
		// Connecting the same node twice overwrites its point, but both lists gain a second entry.
		_connections[node] = connectionPoint;
	}

	public void AddChild(BuildingNode node)
	{
		_children.Add(node);
	}

	public void RemoveChild(BuildingNode node)
	{
		_children.UnorderredRemove(node);
		_parents.UnorderredRemove(node);
	}

	public void DetachChildren()
	{
		// Walking backwards keeps index i valid: by the time i is reached, every later entry has
		// been removed, so removing entry i only shortens the list.
		for (int i = _children.Count - 1; i >= 0; i--)
		{
			_children[i].RemoveChild(this);
			RemoveChild(_children[i]);
		}
	}

	public void DetachConnections()
	{
		for (int i = _connectedChildren.Count - 1; i >= 0; i--)
		{
			// RemoveChild touches only _children and _parents, so _connectedChildren and
			// _connections keep their entries after this loop.
			_connectedChildren[i].RemoveChild(this);
			RemoveChild(_connectedChildren[i]);
		}
	}

	public FasterList<BuildingNode> GetChildren()
	{
		return _children;
	}

	public FasterList<BuildingNode> GetConnectedChildren()
	{
		return _connectedChildren;
	}

	public FasterList<BuildingNode> GetParents()
	{
		return _parents;
	}

	public void RefreshDepth()
	{
		if (_parent != null)
		{
			SetDepth(_parent.GetDepth() + 1);
		}
	}

	public void AddParent(BuildingNode node)
	{
		_parents.Add(node);
	}

	public void RemoveParent(BuildingNode node)
	{
		_parents.UnorderredRemove(node);
	}

	public List<ConnectionPoint> GetConnectionList()
	{
		return _connectionPoints;
	}

	public ConnectionPoint GetConnectionPoint(BuildingNode node)
	{
		// Throws KeyNotFoundException for a node that was not added through AddConnection.
		return _connections[node];
	}

	FasterList<BuildingNode>                  _children;
	FasterList<BuildingNode>                  _connectedChildren;
	FasterList<BuildingNode>                  _parents;
	List<ConnectionPoint>                     _connectionPoints;
	Dictionary<BuildingNode, ConnectionPoint> _connections;
	BuildingNode                              _parent;
	Cube                                      _cube;
	int                                       _depth;
}
