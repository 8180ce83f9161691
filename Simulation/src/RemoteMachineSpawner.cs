using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

internal class RemoteMachineSpawner
{
	[Inject]
	public TargetHierarchyMap PlayerService { private get; set; }

	[Inject]
	public IntCounterMap MachineFactory { private get; set; }

	[Inject]
	public NameIdRegistry ItemRegistry { private get; set; }

	[Inject]
	public TargetRegistry2 MachineRegistry { private get; set; }

	[Inject]
	public TargetViewRegistry MachineIdProvider { protected get; set; }

	[Inject]
	public RigidbodyRegistry CollisionSetter { private get; set; }

	[Inject]
	public ComponentAssignService ComponentAssigner { protected get; set; }

	[Inject]
	public TargetRegistry TeamAssigner { private get; set; }

	[Inject]
	public WeaponRaycastContainer WeaponRaycasts { private get; set; }

	[Inject]
	public BoardService EntityIdRecorder { protected get; set; }

	[Inject]
	public MachineUpdaterRegistry TickerRegistry { protected get; set; }

	[Inject]
	public Svelto.Factories.IMonoBehaviourFactory MonoBehaviourFactory { protected get; set; }

	[Inject]
	public PendingQueues PhysicsAdapter { protected get; set; }

	[Inject]
	public MachineBuilder2 ServerEventDispatcher { protected get; set; }

	[Inject]
	public CommandFactory2 InputProvider { protected get; set; }

	[Inject]
	public CubeEffectsController CommandQueue { protected get; set; }

	[Inject]
	public CubePrefabProvider RemoteSyncGroup { protected get; set; }

	[Inject]
	public EventBus MachineEventBus { protected get; set; }

	[Inject]
	public LobbyStartCountdown WeaponRegistry { private get; set; }

	[Inject]
	public ApplicationEvents MachineViewProvider { private get; set; }

	[Inject]
	public RemoteInputService RemoteInputRouter { private get; set; }

	[Inject]
	public KeyedRegistry PlayerNameRegistry { private get; set; }

	[Inject]
	public EventBroadcaster MachineCounter { get; set; }

	[Inject]
	public MaterialTinter ActivationController { private get; set; }

	[Inject]
	public IServerTimeClient ServerTime { protected get; set; }

	[Inject]
	public Svelto.ES.UnityEnginesRoot EngineRoot { get; private set; }

	/// <summary>
	/// Places another player's machine in the world. Entities are registered before the object is
	/// activated and positioned. The ticker is attached last, inside MachineSetSpawnPosition, so
	/// the interpolator starts from the settled spawn pose.
	/// </summary>
	protected virtual void SpawnRemoteMachine(int playerID, int ownerID, Dictionary<uint, int> attachmentSlotMapping, Vector3 spawnPosition, Quaternion spawnRotation, string name, int level)
	{
		Utility.Console.Log("layout changed : PlayerId = " + playerID);
		MachineViewContext machine = MachineViewProvider.GetMachineView(name);
		MachineViewContext defenderMachine = MachineViewProvider.GetDefenderMachineView(name);
		PrepareMachine(playerID, machine);
		RegisterMachineEntities(playerID, ownerID, machine, defenderMachine, name, level);
		// True when this machine belongs to the machine id returned by GetCurrentMachineId. The
		// result picks the team colours and is passed into PlayerInfo.
		bool flag = ownerID == global::MachineRegistry.GetCurrentMachineId();
		machine.machineObject.SetActive(true);
		// The rigidbody's centre of mass is read here, after SetActive, and the spawn pose is
		// adjusted in place through ref.
		CalculateMachineSpawnTransform(machine.machineInfo, machine.moduleList[0].rigidBody, ref spawnPosition, ref spawnRotation);
		ActivationController.ApplyTeamColors(!flag, machine.machineObject);
		MachineSetSpawnPosition(playerID, machine, spawnPosition, spawnRotation);
		PlayerInfo playerInfo = new PlayerInfo(playerID, name, ownerID, flag, machine, false);
		MachineEventBus.RaisePlayerRegistered(playerInfo);
		MachineCounter.Notify(name, playerID);
		Utility.Console.Log("building movement component done");
	}

	/// <summary>
	/// Lifts the machine so its lowest point sits just above the ground under the spawn point,
	/// tilted to match the ground's slope.
	/// </summary>
	private void CalculateMachineSpawnTransform(MachineInfo machineInfo, Rigidbody rigidbody, ref Vector3 spawnPosition, ref Quaternion spawnRotation)
	{
		Quaternion quaternion = spawnRotation;
		Vector3 vector = spawnPosition;
		// The ray starts one full machine height above the spawn point, so a spawn point slightly
		// below the surface still hits the ground.
		Vector3 vector2 = vector + Vector3.up * machineInfo.MachineSize.y;
		Vector3 position = rigidbody.centerOfMass;
		float y = machineInfo.MachineCenter.y;
		float num = machineInfo.MachineSize.y * 0.5f;
		// num2 is the bottom of the machine's bounds. For example, a centre y of 1 and a size y of
		// 3 give a bottom of -0.5.
		float num2 = y - num;
		// num3 is the distance from the bottom of the bounds up to the centre of mass.
		float num3 = position.y - num2;
		// This moves the offset down to the bottom of the machine plus a further 0.2, so the
		// machine ends up 0.2 above the hit point. With a centre-of-mass y of 0.7 and a bottom of
		// -0.5, num3 is 1.2 and position.y becomes -0.7.
		position.y -= 0.2f + num3;
		RaycastHit hitInfo;
		// The ray is 16 units long. On a miss, the original position and rotation are kept
		// unchanged.
		bool flag = Physics.Raycast(vector2, Vector3.down, out hitInfo, 16f, PhysicsLayers.GroundMask);
		if (flag)
		{
			Quaternion quaternion2 = Quaternion.FromToRotation(Vector3.up, hitInfo.normal);
			quaternion = quaternion2 * quaternion;
			vector = hitInfo.point;
		}
		// Subtracts the rotated offset, so the adjusted centre-of-mass point lands on the ground
		// point.
		spawnPosition = vector - quaternion * position;
		spawnRotation = quaternion;
	}

	private void MachineSetSpawnPosition(int playerID, MachineViewContext machine, Vector3 spawnPosition, Quaternion spawnRotation)
	{
		machine.moduleList[0].rigidBody.position = spawnPosition;
		machine.moduleList[0].rigidBody.rotation = spawnRotation;
		RegisterMachineTicker(playerID, machine);
	}

	private void PrepareMachine(int playerID, MachineViewContext machine)
	{
		machine.inputWrappers = BuildInputWrappers(playerID, machine.moduleList);
		RemoveWheels(playerID, machine);
	}

	/// <summary>
	/// Deletes the CubeWheel components from the root view and all its children.
	/// </summary>
	private void RemoveWheels(int playerID, MachineViewContext machine)
	{
		CubeWheel[] wheels = machine.moduleList[0].rigidBody.GetComponentsInChildren<CubeWheel>();
		foreach (CubeWheel wheel in wheels)
		{
			UnityEngine.Object.Destroy(wheel);
		}
	}

	protected void EnablePhysicsOnAll(List<CharacterView> machineViews)
	{
		foreach (CharacterView item in machineViews)
		{
			item.rigidBody.gameObject.AddComponent<EnablePhysicsOnCollision>();
		}
	}

	/// <summary>
	/// Builds one remote input wrapper per view, in the same order as moduleList, and registers
	/// each one under the player id.
	/// </summary>
	protected List<MachineInputWrapperRemoteClient> BuildInputWrappers(int playerId, List<CharacterView> machineViews)
	{
		List<MachineInputWrapperRemoteClient> list = new List<MachineInputWrapperRemoteClient>();
		foreach (CharacterView machineView in machineViews)
		{
			MachineInputWrapperRemoteClient machineInputWrapperRemoteClient = MonoBehaviourFactory.Build(() => machineView.rigidBody.gameObject.AddComponent<MachineInputWrapperRemoteClient>());
			list.Add(machineInputWrapperRemoteClient);
			RemoteInputRouter.AddInputWrapper(playerId, machineInputWrapperRemoteClient);
		}
		return list;
	}

	protected void RegisterMachineTicker(int playerID, MachineViewContext machine)
	{
		PhysicsAdapter.Enqueue(playerID, machine.activeIndex, machine.moduleList);
		RemoteMachineTicker remoteMachineTicker = machine.moduleList[0].rigidBody.gameObject.AddComponent<RemoteMachineTicker>();
		IMachineUpdater updater = new ServerStateInterpolator(playerID, PhysicsAdapter.GetChannelQueue(machine.activeIndex), machine.moduleList, machine.weaponRaycast, ServerTime);
		remoteMachineTicker.updater = updater;
		TickerRegistry.SetUpdater(playerID, updater);
	}

	protected void RegisterMachineEntities(int playerID, int ownerID, MachineViewContext machine, MachineViewContext defenderMachine, string name, int level)
	{
		machine.machineObject.name = machine.machineObject.name + "_" + playerID.ToString();
		// The main machine takes the left child id. The optional defender machine takes the right
		// child id of the same player.
		int entityId = TargetHierarchyMap.GetLeftChild(playerID);
		AddToEntityPools(playerID, entityId, machine);
		PlayerService.SetStored(TargetType.Player, playerID, entityId);
		if (defenderMachine != null)
		{
			entityId = TargetHierarchyMap.GetRightChild(playerID);
			AddToEntityPools(playerID, entityId, defenderMachine);
		}
		PlayerNameRegistry.Add(playerID, name);
		ItemRegistry.Register(playerID, name);
		MachineFactory.Add(playerID, level);
		TeamAssigner.AddTarget(TargetType.Player, playerID, ownerID);
		MachineRegistry.AddTarget(TargetType.Player, playerID);
	}

	private void AddToEntityPools(int playerId, int entityId, MachineViewContext machine)
	{
		GameObject machineGameObject = machine.machineObject;
		// activeIndex ends up as the id of the last machine added. RegisterMachineTicker uses this
		// id to pick the channel queue.
		machine.activeIndex = entityId;
		PlayerService.Register(TargetType.Player, playerId, entityId);
		ComponentAssigner.AssignColliderCache(TargetType.Player, entityId, machine.graphRoot);
		EntityIdRecorder.Register(TargetType.Player, entityId, machineGameObject);
		CollisionSetter.Register(TargetType.Player, entityId, machine.moduleList[0].rigidBody);
		MachineIdProvider.RegisterView(TargetType.Player, entityId, machine.modelSource);
		WeaponRaycasts.RegisterWeaponRaycast(entityId, machine.weaponRaycast);
		// The entity is built last, after every registry already holds this id.
		EngineRoot.BuildEntity(entityId, machineGameObject);
	}
}
