/*
 * Chooses and maintains pooled Unity box colliders for a tree of bounds nodes. UpdateBoundsWeights
 * and RecomputeBoundsWeights take the cubes that changed and find each cube's group by its grid
 * position hash. They flip ready flags along the chain reached through GetStateMachine, then
 * recompute distance and cost for the affected nodes with UpdateNode. BuildColliders walks the
 * tree from the root and binds a collider to each qualifying node, reusing colliders already bound
 * and returning unused ones to the pool. colliderByNode and bindings hold the same node-collider
 * pairs and are changed together.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class PhysicsColliderCache
{
	private Dictionary<IHierarchyNode, BoxCollider> colliderByNode;

	private FasterList<ColliderBinding> bindings;

	/// <summary>
	/// Used as a set of the nodes where the ready flag stopped changing in the last
	/// UpdateBoundsWeights call; only true is ever stored.
	/// </summary>
	private Dictionary<BoundsNode, bool> dirtyNodes;

	/// <summary>
	/// Keyed by the hash of a cube's grid position, so two positions with the same hash share one
	/// entry.
	/// </summary>
	private Dictionary<int, ColliderBoundsGroup> groupsByCube;

	private IHierarchyNode root;

	private ObjectPool<BoxCollider> colliderPool;

	private int activeLayer;

	private Func<BoxCollider> createCollider;

	private Transform colliderParent;

	/// <summary>
	/// Copied into BoundsNode.depth as a visit mark. Each pass uses a new value, so a node shared
	/// by several chains is recomputed once per pass.
	/// </summary>
	private int updateStamp;

	/// <summary>
	/// Loaded once, when the class is first used, and given to every collider that
	/// CreateBoxCollider makes.
	/// </summary>
	private static PhysicMaterial colliderMaterial = Resources.Load(ResourceStrings.Lookup(-700159673)) as PhysicMaterial;

	public PhysicsColliderCache(IHierarchyNode root, Dictionary<int, ColliderBoundsGroup> groups, GameConfigService pool)
	{
		this.groupsByCube = groups;
		this.root = root;
		this.colliderPool = pool;
		// Cached delegate, so each pool request reuses one object instead of converting the method
		// group again.
		this.createCollider = CreateBoxCollider;
		this.colliderByNode = new Dictionary<IHierarchyNode, BoxCollider>(groups.Count);
		this.bindings = new FasterList<ColliderBinding>(groups.Count);
		this.dirtyNodes = new Dictionary<BoundsNode, bool>(groups.Count);
	}

	public IHierarchyNode GetRoot()
	{
		return this.root;
	}

	public void UpdateBoundsWeights(FasterList<Cube> cubes)
	{
		this.dirtyNodes.Clear();
		for (int i = cubes.Count - 1; i >= 0; i--)
		{
			int key = cubes[i].gridPosition.GetHashCode();
			ColliderBoundsGroup group = null;
			if (this.groupsByCube.TryGetValue(key, out group))
			{
				BoundsNode node = group.GetStateMachine();
				// The group is marked not ready. Then the ready flag is cleared upward through
				// GetStateMachine for as long as a node is ready and neither its GetParent nor its
				// GetRoot node is ready. The node where that stops is queued so its chain can be
				// recomputed.
				group.SetReady(false);
				while (node != null && node.IsReady() && !node.GetParent().IsReady() && !node.GetRoot().IsReady())
				{
					node.SetReady(false);
					node = node.GetStateMachine();
				}
				if (node != null)
				{
					this.dirtyNodes[node] = true;
				}
			}
			else
			{
				Utility.Console.LogError(ResourceStrings.Lookup(-700159298));
			}
		}

		// Recomputes each queued chain upward. A node already stamped this pass ends the walk,
		// because an earlier chain already walked up through it.
		Dictionary<BoundsNode, bool>.KeyCollection.Enumerator enumerator = this.dirtyNodes.Keys.GetEnumerator();
		while (enumerator.MoveNext())
		{
			int stamp = this.updateStamp;
			for (BoundsNode node = enumerator.Current; node != null && node.IsReady() && node.depth != stamp; node = node.GetStateMachine())
			{
				UpdateNode(node);
				node.depth = stamp;
			}
		}
		// Advancing the stamp makes the next pass treat every node as unvisited.
		this.updateStamp++;
	}

	public void RecomputeBoundsWeights(FasterList<Cube> cubes)
	{
		for (int i = cubes.Count - 1; i >= 0; i--)
		{
			int key = cubes[i].gridPosition.GetHashCode();
			ColliderBoundsGroup group = null;
			if (this.groupsByCube.TryGetValue(key, out group))
			{
				BoundsNode node = group.GetStateMachine();
				// Marks the group and each node up its GetStateMachine chain as ready.
				group.SetReady(true);
				do
				{
					node.SetReady(true);
					node = node.GetStateMachine();
				}
				while (node != null);
			}
			else
			{
				Utility.Console.LogError(ResourceStrings.Lookup(-700159298));
			}
		}

		// Runs only after all ready flags are set, so UpdateNode sees the final state of each
		// node's GetParent and GetRoot nodes when it sums distances.
		for (int i = cubes.Count - 1; i >= 0; i--)
		{
			int key = cubes[i].gridPosition.GetHashCode();
			int stamp = this.updateStamp;
			ColliderBoundsGroup group;
			if (!this.groupsByCube.TryGetValue(key, out group))
			{
				continue;
			}
			// A missing key is skipped here. The first loop already logs that case.
			for (BoundsNode node = group.GetStateMachine(); node != null && node.IsReady() && node.depth != stamp; node = node.GetStateMachine())
			{
				UpdateNode(node);
				node.depth = stamp;
			}
		}
		this.updateStamp++;
	}

	public void BuildColliders(int layer, float threshold, Transform parent)
	{
		this.colliderParent = parent;
		// Mark and sweep: every bound collider is first moved to InactiveLayer, and AddColliders
		// moves the ones still needed back to activeLayer. Whatever is left inactive is recycled
		// and unbound, so a layer argument equal to InactiveLayer would recycle every collider.
		for (int i = this.bindings.Count - 1; i >= 0; i--)
		{
			this.bindings[i].GameObject.layer = PhysicsLayers.InactiveLayer;
		}
		this.activeLayer = layer;
		this.AddColliders(this.root, threshold);
		// Walking from the end means that removing index i never skips an entry that has not been
		// checked yet.
		for (int i = this.bindings.Count - 1; i >= 0; i--)
		{
			ColliderBinding binding = this.bindings[i];
			if (binding.GameObject.layer == PhysicsLayers.InactiveLayer)
			{
				this.colliderPool.Recycle(binding.Collider, 0);
				this.bindings.UnorderredRemoveAt(i);
				this.colliderByNode.Remove(binding.Owner);
				binding.Owner = null;
			}
		}
	}

	internal FasterList<ColliderBinding> GetColliders()
	{
		return this.bindings;
	}

	/// <summary>
	/// Returns all bound colliders to the pool, detached from their parent and on InactiveLayer,
	/// and empties both lookups.
	/// </summary>
	public void ReleaseColliders()
	{
		for (int i = this.bindings.Count - 1; i >= 0; i--)
		{
			ColliderBinding binding = this.bindings[i];
			binding.GameObject.layer = PhysicsLayers.InactiveLayer;
			binding.GameObject.transform.parent = null;
			this.colliderPool.Recycle(binding.Collider, 0);
		}
		this.colliderByNode.Clear();
		this.bindings.Clear();
	}

	public static BoxCollider CreateBoxCollider()
	{
		BoxCollider collider = new GameObject(ResourceStrings.Lookup(-700159320)).AddComponent<BoxCollider>();
		collider.gameObject.layer = PhysicsLayers.InactiveLayer;
		collider.material = colliderMaterial;
		return collider;
	}

	/// <summary>
	/// Walks the tree with no stack. It goes down through GetParent nodes first, then through
	/// GetRoot nodes, and climbs back through GetStateMachine. previous records the node just left,
	/// so that on returning from the GetRoot node that branch is not entered again. A node is
	/// descended through only while its weight exceeds threshold and it is not dirty. A node at or
	/// below threshold, or a dirty one, gets a collider. The walk ends at a null or not-ready node.
	/// The count includes qualifying nodes of zero volume.
	/// </summary>
	private int AddColliders(IHierarchyNode node, float threshold)
	{
		IHierarchyNode previous = null;
		bool descending = true;
		int count = 0;
		while (node != null && node.IsReady())
		{
			if (descending)
			{
				IHierarchyNode parentNode = node.GetParent();
				if (parentNode != null && parentNode.IsReady() && node.GetWeight() > threshold && !node.IsDirty())
				{
					node = node.GetParent();
					continue;
				}
			}
			IHierarchyNode rootNode = node.GetRoot();
			// Example with threshold 1: root has weight 3, a ready GetParent node A of weight 0.5,
			// and a ready GetRoot node B of weight 2 with nothing ready below it. Root descends to
			// A, A gets a collider, and the walk climbs back to root. Root then descends to B; B
			// is over threshold with nowhere to go, so it gets no collider and climbs back. B now
			// equals previous, so root climbs on.
			if (rootNode != null && rootNode.IsReady() && rootNode != previous && node.GetWeight() > threshold && !node.IsDirty())
			{
				node = node.GetRoot();
				descending = true;
			}
			else
			{
				if (node.GetWeight() <= threshold || node.IsDirty())
				{
					count++;
					Bounds bounds = node.GetBounds();
					Vector3 size = bounds.size;
					float volume = size.x * size.y * size.z;
					// A box with zero size on any axis gets no collider.
					if (volume > 0f)
					{
						BoxCollider existing;
						if (!this.colliderByNode.TryGetValue(node, out existing))
						{
							BoxCollider collider = this.colliderPool.Use(0, this.createCollider);
							GameObject colliderObject = collider.gameObject;
							Transform colliderTransform = colliderObject.transform;
							// Reparents and resets rotation only when the parent differs; position
							// and size are set either way.
							if (this.colliderParent != colliderTransform.parent)
							{
								colliderTransform.parent = this.colliderParent;
								colliderTransform.localRotation = Quaternion.identity;
							}
							colliderObject.layer = this.activeLayer;
							colliderTransform.localPosition = bounds.center;
							if (collider.size != bounds.size)
							{
								collider.size = bounds.size;
							}
							this.bindings.Add(new ColliderBinding(node, collider));
							this.colliderByNode[node] = collider;
						}
						else
						{
							// For an already bound node, only the layer is restored, so the sweep
							// in BuildColliders keeps it; its position and size are not refreshed.
							existing.gameObject.layer = this.activeLayer;
						}
					}
				}
				previous = node;
				node = node.GetStateMachine();
				descending = false;
			}
		}
		return count;
	}

	/// <summary>
	/// Recomputes a node's distance and cost from its GetParent and GetRoot nodes, and leaves both
	/// unchanged when neither of those is ready. Distance is the sum of the ready ones' distances.
	/// If either is enabled, cost is float.MaxValue. Otherwise spread = sqrt(weight / squared
	/// diagonal), density = ((sizeFactor − distance) / volume) raised to the 1/3 power, and cost =
	/// spread·10 + density·5. Example: a 1×1×1 box (squared diagonal 3, volume 1) with weight 12,
	/// sizeFactor 9 and distance 1 gives spread 2 and density 8^(1/3) = 2, so cost 30.
	/// </summary>
	private static void UpdateNode(BoundsNode node)
	{
		if (!node.GetParent().IsReady() && !node.GetRoot().IsReady())
		{
			return;
		}
		node.SetDistance(0f);
		if (node.GetParent().IsReady())
		{
			node.SetDistance(node.GetDistance() + node.GetParent().GetDistance());
		}
		if (node.GetRoot().IsReady())
		{
			node.SetDistance(node.GetDistance() + node.GetRoot().GetDistance());
		}
		if (node.GetParent().IsEnabled() || node.GetRoot().IsEnabled())
		{
			node.SetCost(float.MaxValue);
		}
		else
		{
			float distance = node.GetDistance();
			float sizeFactor = node.sizeFactor;
			double weight = node.weight;
			Bounds bounds = node.nodeData.cubeBounds;
			float diagonal = (bounds.max - bounds.min).sqrMagnitude;
			float volume = bounds.size.x * bounds.size.y * bounds.size.z;
			double density = (sizeFactor - distance) / volume;
			// Values at or below double.Epsilon, including negative ones when distance exceeds
			// sizeFactor, skip the power step and enter the cost as they are.
			if (density > double.Epsilon)
			{
				density = PriorityEntry.FastPow(density, 0.3333333333333333);
			}
			double spread = Math.Sqrt(weight / diagonal);
			node.SetCost(spread * 10d + density * 5d);
		}
	}
}
