/*
 * Turns a blueprint of cubes into a machine in the world grid. BuildMachine runs five steps in a
 * fixed order. First it creates Cube objects and records the cells each blueprint cube and its
 * connection points occupy. Next it builds or reuses a GameObject per cube and picks as root the
 * cube nearest the blueprint centre. It then walks connections breadth-first from the root, turns
 * the links found into a graph, and finally drops unconnected cubes while growing the machine
 * bounds over the rest. Each step reads dictionaries and the root filled by earlier steps, and all
 * this state is rebuilt on every call.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class MachineBuilder
{
	/// <summary>
	/// The mapping dictionary is kept by reference. It gains an entry the first time a cube type
	/// with isGoReused is built, after which every cube of that type shares that one GameObject.
	/// </summary>
	public MachineBuilder(ICubeFactory cubeFactory, ICubeCatalog cubeCatalog, CubeCatalog cubeCatalogData, Dictionary<CubeTypeID, GameObject> blueprintCubeVisualAssetMappings, GameConfigService gameConfigService)
	{
		this.mCubeFactory = cubeFactory;
		this.mCubeCatalog = cubeCatalog;
		this.cubeCatalogData = cubeCatalogData;
		this.visualGameObjects = blueprintCubeVisualAssetMappings;
		this.gameConfigService = gameConfigService;
	}

	public MachineWeaponSet BuildMachine(CubeCollection blueprint, IWorldGrid worldGrid, MachineInfo machineInfo, FasterList<Cube> connectedCubes, TargetType pivotType)
	{
		this.CreateCubesFromBlueprint(blueprint);
		this.CreateMachineFromBlueprint(blueprint, worldGrid, pivotType);
		// The root and every cube reached from it are appended to the caller's connectedCubes
		// list.
		MachineWeaponSet machineLayout = this.BuildModuleGraph(worldGrid, connectedCubes);
		this.RegisterModules(machineLayout);
		Bounds localMachineBounds = this.SetupCubesAndCalulateMachineBounds(worldGrid, machineLayout, pivotType);
		machineInfo.MachineSize = localMachineBounds.size;
		machineInfo.MachineCenter = localMachineBounds.center;
		return machineLayout;
	}

	/// <summary>
	/// Keys are grid position hash codes, and the dictionary holds the cubes of the latest
	/// BuildMachine call, including cubes later dropped as unconnected. An unknown hash returns
	/// null.
	/// </summary>
	public Cube FindCubeByHash(int hash)
	{
		Cube result;
		if (this.cubeDictionary.TryGetValue(hash, out result))
		{
			return result;
		}
		return null;
	}

	private Bounds SetupCubesAndCalulateMachineBounds(IWorldGrid worldGrid, MachineWeaponSet machineLayout, TargetType pivotType)
	{
		// The root must have at least one collider, because the bounds of its first collider seed
		// the union.
		Bounds bounds = this.rootCube.colliderInfos[0].bounds;
		foreach (KeyValuePair<int, Cube> keyValuePair in this.cubeDictionary)
		{
			Cube cube = keyValuePair.Value;
			PlacementInfo placement = worldGrid.GetChunkData(cube.gridPosition);
			// A cube the breadth-first walk never reached is taken out of the grid. Its GameObject
			// is destroyed unless it is a shared reused object, its chunk is cleared and the cube
			// is removed.
			if (!cube.isConnected)
			{
				if (!cube.GetPersistentCubeData().isGoReused)
				{
					UnityEngine.Object.DestroyImmediate(placement.GetTarget());
				}
				worldGrid.AttachToChunk(cube.gridPosition, null, null);
				worldGrid.RemoveCube(cube);
			}
			else
			{
				this.RegisterOccupiedCells(placement, worldGrid, ref bounds, pivotType);
			}
		}
		return bounds;
	}

	private void RegisterModules(MachineWeaponSet machineLayout)
	{
		this.graphBuilder = new GraphBuilder(this.gameConfigService);
		// With no links at all, a self-edge on the root keeps the graph from being empty.
		if (this.results.Count == 0)
		{
			int hashCode = this.rootCube.GetHashCode();
			ModelBoundsInfo[] colliderInfos = this.rootCube.colliderInfos;
			this.graphBuilder.AddEdge(hashCode, colliderInfos, hashCode, colliderInfos);
		}
		for (int i = this.results.Count - 1; i >= 0; i--)
		{
			ulong num = this.results[i];
			// Each entry packs two grid position hashes. The low 32 bits hold the node the link
			// was found from and the high 32 bits hold its neighbour; for example,
			// 0x0000000700000005 decodes to 5 and 7.
			int num2 = (int)(num & 0xFFFFFFFFUL);
			int num3 = (int)(num >> 32);
			ModelBoundsInfo[] colliderInfos1 = this.cubeDictionary[num2].colliderInfos;
			ModelBoundsInfo[] colliderInfos2 = this.cubeDictionary[num3].colliderInfos;
			this.graphBuilder.AddEdge(num2, colliderInfos1, num3, colliderInfos2);
		}
		machineLayout.graphRoot = this.graphBuilder.Build();
	}

	private void CreateCubesFromBlueprint(CubeCollection blueprint)
	{
		// All lookup state is cleared first, so data from a previous machine does not carry into
		// this one.
		this.cubeDictionary.Clear();
		this.occupiedPositions.Clear();
		this.gridBoundsCenter = Vector3.zero;
		for (int i = 0; i < blueprint.GetCubes().Count; i++)
		{
			OrientationCodec blueprintCube = blueprint.GetCubes()[i];
			// Every blueprint cube contributes to the centre, including cubes of types the catalog
			// does not know. For example, cubes at x 0, 2 and 4 give a centre x of 2 after the
			// division at the end.
			this.gridBoundsCenter += blueprintCube.Position.ToVector3();
			// The cube's own cell, and below it the cell of each connection point rotated by the
			// cube's orientation, map to this blueprint cube. A later cube claiming the same cell
			// overwrites the earlier entry.
			this.occupiedPositions[blueprintCube.Position] = blueprintCube;
			uint iD = blueprintCube.SessionId;
			if (this.mCubeCatalog.CubeTypeDataOf((CubeTypeID)iD) != null)
			{
				BuildingNode node = new BuildingNode();
				Cube cube = new Cube(node, this.mCubeCatalog.CubeTypeDataOf((CubeTypeID)iD).cubeData, blueprintCube.Position, blueprintCube.Kind);
				cube.baseValue = this.cubeCatalogData.GetCubeValue((CubeTypeID)iD);
				cube.currentValue = this.cubeCatalogData.GetCubeValue((CubeTypeID)iD);
				cube.PaletteIndex = blueprintCube.Subkind;
				node.SetElement(cube);
				node.isSelected = blueprintCube.IsActive;
				int hashCode = cube.gridPosition.GetHashCode();
				// Add throws if two known cubes share a grid position hash.
				this.cubeDictionary.Add(hashCode, cube);
				List<ConnectionPoint> connectionPoints = node.GetConnectionList();
				for (int j = 0; j < connectionPoints.Count; j++)
				{
					ConnectionPoint connectionPoint = connectionPoints[j];
					if (connectionPoint != null)
					{
						Vector3 p = OrientationCodec.GetOrientation(blueprintCube.Kind) * connectionPoint.offset;
						Byte3 key = blueprintCube.Position + new Byte3(p);
						this.occupiedPositions[key] = blueprintCube;
					}
				}
			}
		}
		this.gridBoundsCenter /= blueprint.GetCubeCount();
	}

	private void CreateMachineFromBlueprint(CubeCollection blueprint, IWorldGrid worldGrid, TargetType pivotType)
	{
		// Outside previews, the centre is moved to y zero, so the root search favours cubes near y
		// zero as well as near the horizontal centre.
		if (pivotType != TargetType.Preview)
		{
			this.gridBoundsCenter.y = 0f;
		}
		float num = float.MaxValue;
		FasterReadOnlyList<OrientationCodec> blueprintCubes = blueprint.GetCubes();
		for (int i = 0; i < blueprintCubes.Count; i++)
		{
			OrientationCodec blueprintCube = blueprintCubes[i];
			GameObject visualGameObject = null;
			int hashCode = blueprintCube.Position.GetHashCode();
			uint iD = blueprintCube.SessionId;
			if (this.mCubeCatalog.CubeTypeDataOf((CubeTypeID)iD) != null)
			{
				Cube cube = this.cubeDictionary[hashCode];
				GameObject gameObject = null;
				bool isGoReused = this.mCubeCatalog.CubeTypeDataOf((CubeTypeID)iD).cubeData.isGoReused;
				// A new GameObject is built when the type is not shared or when its shared object
				// does not exist yet. The first shared object of a type is cached with its
				// rotation reset; an unshared object gets a CubeGridLocation recording its cell.
				if (!isGoReused || !this.visualGameObjects.TryGetValue((CubeTypeID)iD, out gameObject))
				{
					visualGameObject = this.mCubeFactory.BuildCube((CubeTypeID)iD, VoxelMath.ToWorldPosition(blueprintCube.Position, pivotType), OrientationCodec.GetOrientation(blueprintCube.Kind), pivotType);
					if (isGoReused)
					{
						this.visualGameObjects.Add((CubeTypeID)iD, visualGameObject);
						visualGameObject.transform.localRotation = Quaternion.identity;
					}
					else
					{
						this.AddComponent(cube, visualGameObject);
					}
				}
				else
				{
					visualGameObject = gameObject;
				}
				cube.SetCubeInstance(visualGameObject.GetComponent<CubeInstance>());
				this.Setup(cube, visualGameObject, pivotType);
				if (!isGoReused && cube.GetPersistentCubeData().category != CubeCategory.Chassis)
				{
					this.AddWeaponMonoBehaviour(visualGameObject, cube);
				}
				worldGrid.AttachToChunk(blueprintCube.Position, cube, visualGameObject);
				worldGrid.MarkDirty(cube);
				float sqrMagnitude = (cube.gridPosition.ToVector3() - this.gridBoundsCenter).sqrMagnitude;
				// The strict comparison keeps the earlier cube when two cubes lie at the same
				// distance from the centre.
				if (sqrMagnitude < num)
				{
					this.rootCube = cube;
					num = sqrMagnitude;
				}
			}
		}
	}

	private void AddWeaponMonoBehaviour(GameObject go, Cube cube)
	{
		PersistentCubeData cubeData = cube.GetPersistentCubeData();
		WeaponSubCategory weaponSubCategory = cubeData.weaponSubCategory;
		// Modules and other weapons take their subcategory on different MonoBehaviours, and that
		// MonoBehaviour must already be on the GameObject.
		if (weaponSubCategory.weaponCategory != WeaponCategory.NotAWeapon)
		{
			if (weaponSubCategory.IsModule())
			{
				Simulation.ModuleMonoBehaviour moduleMonoBehaviour = go.GetComponent<Simulation.ModuleMonoBehaviour>();
				moduleMonoBehaviour.SetWeaponSubCategory(cubeData.weaponSubCategory);
			}
			else
			{
				Simulation.BaseWeaponMonoBehaviour baseWeaponMonoBehaviour2 = go.GetComponent<Simulation.BaseWeaponMonoBehaviour>();
				baseWeaponMonoBehaviour2.SetWeaponSubCategory(cubeData.weaponSubCategory);
			}
		}
	}

	private void Setup(Cube component, GameObject cubeObject, TargetType pivotType)
	{
		Collider[] componentsInChildren = cubeObject.GetComponentsInChildren<Collider>(true);
		component.colliderInfos = new ModelBoundsInfo[componentsInChildren.Length];
		bool isGoReused = component.GetPersistentCubeData().isGoReused;
		// A shared object is first placed at this cube's cell and orientation, because
		// Collider.bounds is in world space. Its rotation is reset to identity at the end.
		if (isGoReused)
		{
			cubeObject.transform.position = VoxelMath.ToWorldPosition(component.gridPosition, pivotType);
			cubeObject.transform.localRotation = OrientationCodec.GetOrientation(component.rotationIndex);
		}
		Vector3 b = Vector3.zero;
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			ModelBoundsInfo info = new ModelBoundsInfo();
			Collider collider = componentsInChildren[i];
			info.isActive = collider.CompareTag(ResourceStrings.Lookup(-700159469));
			info.isLocked = (collider is WheelCollider || collider.CompareTag(ResourceStrings.Lookup(-700159385)));
			info.isSelected = collider.CompareTag(ResourceStrings.Lookup(-700159414));
			info.isVisible = collider.isTrigger;
			info.bounds = collider.bounds;
			info.target = this.CreateColliderBounds(collider);
			component.colliderInfos[i] = info;
			// On unshared objects, solid colliders that are neither locked nor selected are
			// removed after their bounds are recorded. If the collider's object and its children
			// hold only two components, the Transform and this collider, the whole object is
			// destroyed; otherwise only the collider is.
			if (!info.isVisible && !info.isLocked && !info.isSelected && !isGoReused)
			{
				if (collider.gameObject.GetComponentsInChildren<Component>(true).Length == 2)
				{
					UnityEngine.Object.Destroy(collider.gameObject);
				}
				else
				{
					UnityEngine.Object.Destroy(collider);
				}
			}
			else if (isGoReused)
			{
				collider.gameObject.layer = PhysicsLayers.Gadgets;
			}
			if (!component.isWheel)
			{
				// Wheel cubes skip this average of target positions, each weighted by its anchor
				// distance. The count check avoids dividing by zero for a cube that has no
				// colliders.
				b += info.target.GetTargetPosition() * info.target.GetAnchorPosition().magnitude;
			}
		}
		if (!component.isWheel)
		{
			if (componentsInChildren.Length > 0)
			{
				b /= componentsInChildren.Length;
			}
			component.massDistAngle = b;
		}
		if (isGoReused)
		{
			cubeObject.transform.localRotation = Quaternion.identity;
		}
	}

	private void AddComponent(Cube cube, GameObject go)
	{
		CubeGridLocation cubeGridLocation = go.AddComponent<CubeGridLocation>();
		cubeGridLocation.gridLocation = cube.gridPosition;
	}

	private MachineWeaponSet BuildModuleGraph(IWorldGrid worldGrid, FasterList<Cube> connectedCubes)
	{
		this.results.Clear();
		this.mapCubes.Clear();
		this.mapSearchQueue.Clear();
		MachineWeaponSet machineLayout = new MachineWeaponSet();
		int num = 0;
		// The root is always marked connected and gets its catalog health. Every other cube gets
		// its health only when a link to it is found.
		int key = this.rootCube.gridPosition.GetHashCode();
		this.rootCube.isConnected = true;
		this.rootCube.health = (this.rootCube.maxHealth = this.cubeCatalogData.GetHealth((CubeTypeID)this.rootCube.GetPersistentCubeData().cubeType.ID));
		machineLayout.rootNode = this.GetNode(key);
		this.mapCubes.Add(key, machineLayout.rootNode);
		this.mapSearchQueue.Enqueue(machineLayout.rootNode);
		connectedCubes.Add(machineLayout.rootNode.GetElement());
		while (this.mapSearchQueue.Count > 0)
		{
			BuildingNode node = this.mapSearchQueue.Dequeue();
			if (node == null || node.GetElement() == null)
			{
				RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700159086), string.Empty, string.Empty, null);
			}
			int hashCode = node.GetElement().gridPosition.GetHashCode();
			List<ConnectionPoint> connectionPoints = node.GetConnectionList();
			for (int i = 0; i < connectionPoints.Count; i++)
			{
				ConnectionPoint connectionPoint = connectionPoints[i];
				OrientationCodec blueprintCube;
				bool flag = this.TryGetConnectedCube(node, connectionPoint, out blueprintCube);
				// Only a matching neighbour of a valid type with positive catalog health is
				// linked. A health of zero or less leaves that connection unlinked.
				if (flag && this.cubeCatalogData.IsValidCubeType((CubeTypeID)blueprintCube.SessionId))
				{
					int hashCode2 = blueprintCube.Position.GetHashCode();
					num = this.GetBonusFromCubeTypeId(blueprintCube);
					if (num > 0)
					{
						BuildingNode node2 = null;
						// mapCubes records visited cells, so each cube is queued only once even
						// when several connections reach it. A link and a results entry are still
						// added for every connection found.
						if (!this.mapCubes.ContainsKey(hashCode2))
						{
							node2 = this.GetNode(hashCode2);
							this.mapSearchQueue.Enqueue(node2);
							node2.SetParent(node);
							this.mapCubes.Add(hashCode2, node2);
							node2.GetElement().isConnected = true;
							connectedCubes.Add(node2.GetElement());
						}
						else
						{
							node2 = this.mapCubes[hashCode2];
						}
						node2.GetElement().health = num;
						node2.GetElement().maxHealth = num;
						MachineWeaponSet.LinkNodes(node, node2, connectionPoint);
						this.results.Add((ulong)hashCode | (ulong)hashCode2 << 32);
					}
				}
			}
		}
		return machineLayout;
	}

	private int GetBonusFromCubeTypeId(OrientationCodec blueprintCube)
	{
		return this.cubeCatalogData.GetHealth((CubeTypeID)blueprintCube.SessionId);
	}

	private void RegisterOccupiedCells(PlacementInfo placement, IWorldGrid worldGrid, ref Bounds bounds, TargetType pivotType)
	{
		Cube owner = placement.GetOwner();
		ModelBoundsInfo[] colliderInfos = owner.colliderInfos;
		foreach (ModelBoundsInfo info in colliderInfos)
		{
			// Every collider widens the bounds, but selected colliders claim no extra cells.
			bounds.Encapsulate(info.bounds);
			if (info.isSelected)
			{
				continue;
			}
			Int3 min;
			Int3 max;
			VoxelMath.GetBoundsCells(info.bounds, pivotType, out min, out max);
			for (int i = min.x; i <= max.x; i++)
			{
				for (int j = min.y; j <= max.y; j++)
				{
					for (int k = min.z; k <= max.z; k++)
					{
						Byte3 location = new Byte3((byte)i, (byte)j, (byte)k);
						// Within the collider's cell range, a cell is claimed only if it is not
						// the owner's own cell, the grid has a chunk there, and that chunk has no
						// placement yet. Each claimed cell is added to the owner's occupied
						// positions.
						if (worldGrid.HasChunk(new Int3(i, j, k)) && location != placement.GetOwner().gridPosition)
						{
							PlacementInfo existing = worldGrid.GetChunkData(location);
							if (existing == null)
							{
								worldGrid.DetachFromChunk(location, placement.GetOwner(), placement.GetTarget());
								placement.GetOwner().occupiedPositions.Add(location);
							}
						}
					}
				}
			}
		}
	}

	private BuildingNode GetNode(int hash)
	{
		return this.cubeDictionary[hash].GetNode();
	}

	private bool TryGetConnectedCube(BuildingNode node, ConnectionPoint point, out OrientationCodec blueprintCube)
	{
		blueprintCube = null;
		Cube cube = node.GetElement();
		// The point is first checked in the cube's own frame, then rotated into grid space. The
		// neighbour cell is the cube position plus the rotated direction plus the rotated offset.
		if (cube.HasConnectionPoint(Quaternion.identity, point.direction, point.offset))
		{
			OrientationCodec found;
			Quaternion q = OrientationCodec.GetOrientation(cube.rotationIndex);
			Vector3 vector = point.direction;
			Vector3 p = q * vector;
			Vector3 p2 = q * point.offset;
			Vector3 vector3 = cube.gridPosition.ToVector3() + p + p2;
			Byte3 key = new Byte3(vector3);
			if (this.occupiedPositions.TryGetValue(key, out found))
			{
				Quaternion quaternion = OrientationCodec.GetOrientation(found.Kind);
				// The shared cell is expressed in the neighbour's local frame, and the neighbour
				// must have a matching point facing the opposite direction. A link therefore needs
				// both cubes to agree.
				Vector3 p3 = Quaternion.Inverse(quaternion) * (vector3 - found.Position.ToVector3());
				PersistentCubeData cubeData = this.mCubeCatalog.CubeTypeDataOf((CubeTypeID)found.SessionId).cubeData;
				if (CubeFaceExtensions.HasConnectionPoint(cubeData, quaternion, -p, p3))
				{
					blueprintCube = found;
					return true;
				}
			}
		}
		return false;
	}

	private IViewPositions CreateColliderBounds(Collider collider)
	{
		if (collider is SphereCollider)
		{
			return new SphereColliderBounds(collider);
		}
		if (collider is CapsuleCollider)
		{
			return new ColliderBounds2(collider);
		}
		if (collider is BoxCollider)
		{
			return new BoxColliderBounds(collider);
		}
		if (collider is WheelCollider)
		{
			return new WheelColliderBounds(collider);
		}
		return new ColliderBounds(collider);
	}

	private ICubeFactory mCubeFactory;

	private ICubeCatalog mCubeCatalog;

	private CubeCatalog cubeCatalogData;

	/// <summary>
	/// Maps each cell, including cells covered by connection points, to its blueprint cube. It is
	/// filled while creating cubes and read when following connections.
	/// </summary>
	private Dictionary<Byte3, OrientationCodec> occupiedPositions = new Dictionary<Byte3, OrientationCodec>();

	private Dictionary<int, Cube> cubeDictionary = new Dictionary<int, Cube>();

	private Queue<BuildingNode> mapSearchQueue = new Queue<BuildingNode>();

	private Dictionary<int, BuildingNode> mapCubes = new Dictionary<int, BuildingNode>();

	private FasterList<ulong> results = new FasterList<ulong>();

	private Vector3 gridBoundsCenter = Vector3.zero;

	private Cube rootCube;

	private GraphBuilder graphBuilder;

	private Dictionary<CubeTypeID, GameObject> visualGameObjects;

	private GameConfigService gameConfigService;
}
