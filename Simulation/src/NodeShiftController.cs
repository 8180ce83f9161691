using ExitGames.Client.Photon;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using System;
using System.Collections;
using Svelto.Tasks;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class MachineBootstrap : IWaitForFrameworkInitialization
{
	private Dictionary<int, MachineViewContext> machines;

	private Action onInitialized;

	private MachineBuilder2 machineRegistry;

	private CubePrefabProvider worldService;

	private LocalServiceFactory requestFactory;

	private static Action emptyAction;

	public MachineBootstrap()
	{
		machines = new Dictionary<int, MachineViewContext>();
		// One shared no-op delegate means onInitialized is never null, so it can be invoked
		// without a check.
		if (emptyAction == null)
		{
			emptyAction = delegate
			{
			};
		}
		onInitialized = emptyAction;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddInitializedListener(Action listener)
	{
		onInitialized += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveInitializedListener(Action listener)
	{
		onInitialized -= listener;
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		LoadMachines();
	}

	[Inject]
	public MachineBuilder2 MachineRegistry
	{
		protected get
		{
			return machineRegistry;
		}
		set
		{
			machineRegistry = value;
		}
	}

	[Inject]
	public CubePrefabProvider WorldService
	{
		protected get
		{
			return worldService;
		}
		set
		{
			worldService = value;
		}
	}

	[Inject]
	public LocalServiceFactory RequestFactory
	{
		private get
		{
			return requestFactory;
		}
		set
		{
			requestFactory = value;
		}
	}

	/// <summary>
	/// Only indices 0 and 1 exist, and only after initialization. Any other index throws
	/// KeyNotFoundException.
	/// </summary>
	public MachineViewContext GetMachine(int index)
	{
		return machines[index];
	}

	private void LoadMachines()
	{
		IRequestExecutor obj = ((IServiceRequestFactory)RequestFactory).Create<IRequestExecutor>();
		obj.SetAnswer(new ServiceAnswer<byte[]>(delegate(byte[] data)
		{
			TaskRunner.Instance.Run(SpawnMachines(data), true);
		}));
		obj.Execute();
	}

	/// <summary>
	/// One machine is built per frame, two in total, to spread the build cost. Listeners fire only
	/// after both exist.
	/// </summary>
	private IEnumerator SpawnMachines(byte[] data)
	{
		for (int i = 0; i < 2; i++)
		{
			CreateMachine(i, data);
			yield return null;
		}
		onInitialized();
	}

	private void CreateMachine(int index, byte[] data)
	{
		Utility.Console.Log("create base " + index);
		MachineViewContext obj = new MachineViewContext();
		obj.machineModel = new MachineModel(data);
		obj.activeIndex = index;
		BuildMachine(index, obj);
		MachineViewContext context = obj;
		// Machines are kept hidden until a caller fetches one with GetMachine.
		context.machineObject.SetActive(false);
		machines.Add(index, context);
	}

	private void BuildMachine(int index, MachineViewContext context)
	{
		MachineWeaponSet weaponSet;
		MachineRegistry.SpawnTeamBaseMachine(ref context, Vector3.zero, Quaternion.identity, out weaponSet);
		// The first module's object is taken as the machine's root.
		context.machineObject = context.moduleList[0].machineRoot;
		context.graphRoot = weaponSet.graphRoot;
		context.machineObject.name = "HallOfFameInit_" + index.ToString();
	}
}
internal sealed class EffectPlacer
{
	private IGameObjectFactory gameObjectFactory;

	private TargetRegistry teamService;

	private GuiScreenManager shortCutService;

	private DriveOptions inputService;

	private TargetHierarchyMap locatorService;

	private GameObjectBroadcaster poolService;

	private MaterialTinter baseRootService;

	private BoardService baseService;

	[Inject]
	internal IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return gameObjectFactory;
		}
		set
		{
			gameObjectFactory = value;
		}
	}

	[Inject]
	internal TargetRegistry TeamService
	{
		private get
		{
			return teamService;
		}
		set
		{
			teamService = value;
		}
	}

	[Inject]
	internal GuiScreenManager ShortCutService
	{
		private get
		{
			return shortCutService;
		}
		set
		{
			shortCutService = value;
		}
	}

	[Inject]
	internal DriveOptions InputService
	{
		private get
		{
			return inputService;
		}
		set
		{
			inputService = value;
		}
	}

	[Inject]
	internal TargetHierarchyMap LocatorService
	{
		private get
		{
			return locatorService;
		}
		set
		{
			locatorService = value;
		}
	}

	[Inject]
	internal GameObjectBroadcaster PoolService
	{
		private get
		{
			return poolService;
		}
		set
		{
			poolService = value;
		}
	}

	[Inject]
	internal MaterialTinter BaseRootService
	{
		private get
		{
			return baseRootService;
		}
		set
		{
			baseRootService = value;
		}
	}

	[Inject]
	internal BoardService BaseService
	{
		private get
		{
			return baseService;
		}
		set
		{
			baseService = value;
		}
	}

	public void PlaceEffect(int team, Action onComplete)
	{
		int otherTeam = ((team == 0) ? 1 : 0);
		ShortCutService.SetShortCutMode(ShortCutMode.OnlyEsc);
		InputService.IsEnabled = false;
		// Esc stays active and driving input is turned off while the effect plays.
		GameObject gameObject = GameObjectFactory.Build(Resources.Load("Effects/SupernovaEffect/SupernovaEffectNew") as GameObject);
		SupernovaEffect component = gameObject.GetComponent<SupernovaEffect>();
		ResetLayers(gameObject.transform);
		int baseId = LocatorService.GetStored(TargetType.TeamBase, otherTeam);
		Transform transform = BaseService.GetRegisteredObject(TargetType.TeamBase, baseId).transform;
		// The effect is parented to the base only to take its offset in the base's local space. It
		// is then moved to the base's parent, so it still exists after the base root is hidden.
		gameObject.transform.parent = transform;
		gameObject.transform.localPosition = component.offsetFromBase;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.parent = transform.parent;
		BaseRootService.ApplyTeamColors(!TeamService.IsPlayerGroup(otherTeam), component.baseRoot);
		// The base root is hidden only after the effect has been detached from it. Hiding it
		// earlier would also deactivate the effect.
		HideBaseRoot(transform);
		component.StartEffect(team, onComplete);
		PoolService.NotifyObject(gameObject);
	}

	private static void HideBaseRoot(Transform baseTransform)
	{
		GameObjectUtils.GetRootObject(baseTransform).SetActive(false);
	}

	/// <summary>
	/// Transforms on layer zxi move to zxr, and every collider is forced onto zxr whatever layer it
	/// was on.
	/// </summary>
	private void ResetLayers(Transform root)
	{
		Transform[] componentsInChildren = root.GetComponentsInChildren<Transform>();
		foreach (Transform transform in componentsInChildren)
		{
			if (transform.gameObject.layer == PhysicsLayers.Cubes)
			{
				transform.gameObject.layer = PhysicsLayers.zxr;
			}
		}
		Collider[] componentsInChildren2 = root.GetComponentsInChildren<Collider>();
		foreach (Collider collider in componentsInChildren2)
		{
			collider.gameObject.layer = PhysicsLayers.zxr;
		}
	}
}
internal sealed class NodeShiftController : IDependencyAware
{
	private IWorldGrid walkability;

	private ICubeWorldInteractions nodeRemover;

	private CubeBoundsCache nodeData;

	private FasterList<Cube> nodesToMove = new FasterList<Cube>();

	private FasterList<GameObject> movedObjects = new FasterList<GameObject>();

	private Action<Int3> onNodesShifted = delegate
	{
	};

	public NodeShiftController()
	{
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddNodesShiftedListener(Action<Int3> listener)
	{
		onNodesShifted += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveNodesShiftedListener(Action<Int3> listener)
	{
		onNodesShifted -= listener;
	}

	void IDependencyAware.OnDependenciesInjected()
	{
	}

	[Inject]
	public IWorldGrid Walkability
	{
		private get
		{
			return walkability;
		}
		set
		{
			walkability = value;
		}
	}

	[Inject]
	public ICubeWorldInteractions NodeRemover
	{
		private get
		{
			return nodeRemover;
		}
		set
		{
			nodeRemover = value;
		}
	}

	[Inject]
	public CubeBoundsCache NodeData
	{
		private get
		{
			return nodeData;
		}
		set
		{
			nodeData = value;
		}
	}

	/// <summary>
	/// Cubes whose target cell has no chunk are removed from the world rather than moved. Only the
	/// rest are shifted.
	/// </summary>
	public void MoveNodes(HashSet<Cube> nodes, Int3 offset)
	{
		nodesToMove.Clear();
		List<Cube> list = new List<Cube>();
		foreach (Cube item in nodes)
		{
			Int3 n = (Int3)item.gridPosition + offset;
			if (!Walkability.HasChunk(n))
			{
				list.Add(item);
			}
			else
			{
				nodesToMove.Add(item);
			}
		}
		foreach (Cube removed in list)
		{
			NodeRemover.RemoveCube(removed);
		}
		ShiftNodes(offset);
	}

	/// <summary>
	/// Unlike MoveNodes, no target is checked here. Every node is shifted, and the list is replaced
	/// rather than cleared.
	/// </summary>
	public void ReplaceNodes(HashSet<Cube> nodes, Int3 offset)
	{
		nodesToMove = new FasterList<Cube>(new List<Cube>(nodes).ToArray());
		ShiftNodes(offset);
	}

	/// <summary>
	/// Every chunk is detached in a first pass before any is re-placed. Moving one node in place
	/// could otherwise land on a cell another node has not yet vacated, for example when shifting a
	/// row by one.
	/// </summary>
	private void ShiftNodes(Int3 offset)
	{
		movedObjects.Clear();
		int i;
		for (i = 0; i < nodesToMove.Count; i++)
		{
			Cube node = nodesToMove[i];
			GameObject gameObject = Walkability.GetChunkObject(node.gridPosition);
			Walkability.UnloadChunk(node.gridPosition);
			movedObjects.Add(gameObject);
		}
		// The grid offset is converted to world units once, and every moved object is translated
		// by that same amount.
		Vector3 origin = VoxelMath.ToWorldScale(offset, TargetType.Player);
		for (i = 0; i < nodesToMove.Count; i++)
		{
			Cube node2 = nodesToMove[i];
			GameObject gameObject2 = movedObjects[i];
			// The cube's grid position and its GameObject's world position are both advanced here,
			// so the grid and the scene stay in step.
			node2.gridPosition = node2.gridPosition + (Byte3)offset;
			gameObject2.transform.position += origin;
			Walkability.ReplaceOnChunk(node2.gridPosition, node2, gameObject2);
		}
		// Listeners are told of the shift only after every node has been re-placed.
		onNodesShifted(offset);
	}

	/// <summary>
	/// An empty set is never movable. For each cube, both its origin and its bound corners are
	/// checked at the target position.
	/// </summary>
	public bool CanMoveNodes(HashSet<Cube> nodes, Int3 offset)
	{
		if (nodes.Count == 0)
		{
			return false;
		}
		foreach (Cube item in nodes)
		{
			Int3 position = (Int3)item.gridPosition;
			Int3 p = position + offset;
			if (!Walkability.HasChunk(p))
			{
				return false;
			}
			GridBounds bounds = NodeData.GetCubeBounds(item);
			// A corner counts as blocked only when its target has no chunk and its current cell is
			// also occupied.
			if (!Walkability.HasChunk(p + bounds.MinBounds) && !IsFree(position, bounds.MinBounds))
			{
				return false;
			}
			if (!Walkability.HasChunk(p + bounds.MaxBounds) && !IsFree(position, bounds.MaxBounds))
			{
				return false;
			}
		}
		return true;
	}

	private bool IsFree(Int3 position, Int3 delta)
	{
		return !Walkability.HasChunk(position + delta);
	}
}
internal sealed class MachineStateData : BinaryPayload2
{
	public Vector3 position;

	public Quaternion rotation;

	public int stage;

	public Vector3 velocity;

	public Vector3 angularVelocity;

	public MachineStateData(byte[] data)
		: base(data)
	{
	}

	public MachineStateData(Vector3 position, Quaternion rotation, int stage)
	{
		this.position = position;
		this.rotation = rotation;
		this.stage = stage;
		velocity = Vector3.zero;
		angularVelocity = Vector3.zero;
	}

	public MachineStateData(Vector3 position, Quaternion rotation, int stage, Vector3 velocity, Vector3 angularVelocity)
	{
		this.position = position;
		this.rotation = rotation;
		this.stage = stage;
		this.velocity = velocity;
		this.angularVelocity = angularVelocity;
	}

	/// <summary>
	/// Wire layout is six Int16 values (position x,y,z then rotation x,y,z) followed by one byte of
	/// stage, 13 bytes in all. Velocity and angularVelocity are never written, so a round trip
	/// always yields zero for both.
	/// </summary>
	public override byte[] Serialize()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				DataCompressor.V3Compressed v3Compressed = DataCompressor.CompressVector3(position, DataCompressor.CompressionType.MachinePosition);
				DataCompressor.Q3Compressed q3Compressed = DataCompressor.CompressQuaternion(rotation, DataCompressor.CompressionType.MachineRotation);
				binaryWriter.Write(v3Compressed.x);
				binaryWriter.Write(v3Compressed.y);
				binaryWriter.Write(v3Compressed.z);
				binaryWriter.Write(q3Compressed.x);
				binaryWriter.Write(q3Compressed.y);
				binaryWriter.Write(q3Compressed.z);
				// The stage is truncated to a byte, so only values 0 to 255 survive the round
				// trip; 256 comes back as 0.
				binaryWriter.Write((byte)stage);
				return memoryStream.ToArray();
			}
		}
	}

	/// <summary>
	/// The read order must match the write order field for field. Velocity and angularVelocity are
	/// left untouched, and a buffer shorter than 13 bytes throws EndOfStreamException.
	/// </summary>
	public override void Deserialize(byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				DataCompressor.V3Compressed v3Compressed = new DataCompressor.V3Compressed();
				DataCompressor.Q3Compressed q3Compressed = new DataCompressor.Q3Compressed();
				v3Compressed.x = binaryReader.ReadInt16();
				v3Compressed.y = binaryReader.ReadInt16();
				v3Compressed.z = binaryReader.ReadInt16();
				q3Compressed.x = binaryReader.ReadInt16();
				q3Compressed.y = binaryReader.ReadInt16();
				q3Compressed.z = binaryReader.ReadInt16();
				position = DataCompressor.DecompressVector3(v3Compressed, DataCompressor.CompressionType.MachinePosition);
				rotation = DataCompressor.DecompressQuaternion(q3Compressed, DataCompressor.CompressionType.MachineRotation);
				stage = binaryReader.ReadByte();
			}
		}
	}
}
internal sealed class SpeedometerSetup : SpeedometerTicker
{
	protected override int SampleCount()
	{
		return 15;
	}

	/// <summary>
	/// Bodies without any CubeSpeedometer get no setup and no display.
	/// </summary>
	internal void Attach(Rigidbody body, ITicker ticker, IGameObjectFactory factory, AltimeterManager altimeter)
	{
		CubeSpeedometer[] componentsInChildren = body.GetComponentsInChildren<CubeSpeedometer>();
		if (componentsInChildren.Length == 0)
		{
			return;
		}
		Setup(body, ticker);
		CreateDisplay(factory, altimeter);
	}

	private void CreateDisplay(IGameObjectFactory factory, AltimeterManager altimeter)
	{
		GameObject gameObject = factory.Build("SpeedometerDisplay");
		SpeedometerHud component = gameObject.GetComponent<SpeedometerHud>();
		component.SetSpeedometerManager(this, altimeter);
	}
}
internal sealed class StringEventListener : ActionSourceBase<string>, IEventHandler<string>, qx, IEventHandler2
{
	public override int GetEventCode()
	{
		return 6;
	}

	/// <summary>
	/// The event payload is ignored and listeners always receive an empty string.
	/// </summary>
	protected override void HandleEventData(EventData eventData)
	{
		string value = string.Empty;
		InvokeCallback(value);
	}
}
internal sealed class ForwardingCommand : ICommand
{
	private BattleTimerStarter innerService;

	[Inject]
	internal BattleTimerStarter InnerService
	{
		private get
		{
			return innerService;
		}
		set
		{
			innerService = value;
		}
	}

	public void Execute()
	{
		InnerService.StartBattle();
	}
}
internal sealed class CullDistanceOverride
{
	private bool hasStoredDistances;

	private Dictionary<int, float> storedDistances = new Dictionary<int, float>();

	public void ApplyCullDistance()
	{
		Camera main = Camera.main;
		float[] layerCullDistances = main.layerCullDistances;
		// Originals are captured only on the first call. Calling it again does not overwrite them
		// with the widened values.
		if (!hasStoredDistances)
		{
			storedDistances[PhysicsLayers.Cubes] = layerCullDistances[PhysicsLayers.Cubes];
			storedDistances[PhysicsLayers.zxk] = layerCullDistances[PhysicsLayers.zxk];
			hasStoredDistances = true;
		}
		float farClipPlane = main.farClipPlane;
		layerCullDistances[PhysicsLayers.Cubes] = farClipPlane;
		layerCullDistances[PhysicsLayers.zxk] = farClipPlane;
		// The property returns a copy of the array, so the edited array has to be assigned back
		// for the change to take effect.
		main.layerCullDistances = layerCullDistances;
	}

	public void RestoreCullDistance()
	{
		// If nothing was ever stored, restoring does nothing.
		if (hasStoredDistances)
		{
			Camera main = Camera.main;
			float[] layerCullDistances = main.layerCullDistances;
			layerCullDistances[PhysicsLayers.Cubes] = storedDistances[PhysicsLayers.Cubes];
			layerCullDistances[PhysicsLayers.zxk] = storedDistances[PhysicsLayers.zxk];
			main.layerCullDistances = layerCullDistances;
		}
	}
}
