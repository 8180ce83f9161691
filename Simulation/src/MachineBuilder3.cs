/*
 * Turns a spawned character view into a locally controlled machine. It adds player components to
 * the rigidbody's object and initialises the shared managers fetched from the entity factory with
 * the rigidbody, the input wrapper and the ticker. It then attaches speed and altitude displays
 * and raises the ready, weapon-raycast and created events, in that order. The add and remove
 * methods for listeners are synchronized on the instance. The index-selected event is raised only
 * through RaiseIndexSelected.
 */
using System;
using System.Runtime.CompilerServices;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class MachineBuilder3
{
	/// <summary>
	/// Every event starts as an empty delegate, so raising one needs no null check when nothing has
	/// subscribed.
	/// </summary>
	private Action<CharacterView> onMachineReady = delegate { };
	private Action<PlayerWeaponRaycast> onWeaponRaycast = delegate { };
	private Action<GameObject, MachineInfo, bool> onMachineCreated = delegate { };
	private Action<int> onIndexSelected = delegate { };

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddMachineReadyListener(Action<CharacterView> value)
	{
		onMachineReady += value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveMachineReadyListener(Action<CharacterView> value)
	{
		onMachineReady -= value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddWeaponRaycastListener(Action<PlayerWeaponRaycast> value)
	{
		onWeaponRaycast += value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveWeaponRaycastListener(Action<PlayerWeaponRaycast> value)
	{
		onWeaponRaycast -= value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddMachineCreatedListener(Action<GameObject, MachineInfo, bool> value)
	{
		onMachineCreated += value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveMachineCreatedListener(Action<GameObject, MachineInfo, bool> value)
	{
		onMachineCreated -= value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddIndexSelectedListener(Action<int> value)
	{
		onIndexSelected += value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveIndexSelectedListener(Action<int> value)
	{
		onIndexSelected -= value;
	}

	[Inject]
	public WeaponAimReporter ControllerFactory
	{
		private get; set;
	}

	[Inject]
	public IMonoBehaviourFactory MonoBehaviourFactory
	{
		private get; set;
	}

	[Inject]
	public ITicker Ticker
	{
		private get; set;
	}

	[Inject]
	public GroundHeight GroundHeightProvider
	{
		private get; set;
	}

	[Inject]
	public IGameObjectFactory GameObjectFactory
	{
		private get; set;
	}

	[Inject]
	public AltimeterManager PoolService
	{
		private get; set;
	}

	[Inject]
	public IEntityFactory ComponentLocator
	{
		private get; set;
	}

	[Inject]
	public CrosshairController2 TeleportHandler
	{
		get; private set;
	}

	[Inject]
	public UnityEnginesRoot EngineRoot
	{
		get; private set;
	}

	public void BuildMachine(CharacterView machine, MachineInfo machineInfo, bool copyPaste)
	{
		Rigidbody rb = machine.rigidBody;
		GameObject machineObject = rb.gameObject;
		// Components go on the rigidbody's own object, while the created listeners receive the
		// root of its hierarchy.
		GameObject rootObject = GameObjectUtils.GetRootObject(machineObject.transform);

		MonoBehaviourFactory.Build<Simulation.LocalPlayerRigidbody>(() =>
		{
			// The rigidbody is assigned inside the builder lambda, before the factory returns the
			// component.
			Simulation.LocalPlayerRigidbody instance = machineObject.AddComponent<Simulation.LocalPlayerRigidbody>();
			instance.rb = rb;
			return instance;
		});
		machineObject.AddComponent<CollisionAudio>();

		// This one input wrapper is shared by the wheel, ski and leg managers below.
		MachineInputWrapper machineWrapper = MonoBehaviourFactory.Build<MachineInputWrapper>(() => machineObject.AddComponent<MachineInputWrapper>());

		// The as cast gives null if the shared object has a different type, and the call on the
		// next line would then throw a NullReferenceException.
		WheelDriveController wheelDrive = ComponentLocator.GetShared(typeof(WheelDriveController)) as WheelDriveController;
		wheelDrive.Initialize(rb, machineWrapper, Ticker);

		MoveTracker moveTracker = ComponentLocator.GetShared(typeof(MoveTracker)) as MoveTracker;
		moveTracker.Initialize(rb, machineWrapper, Ticker);

		BladeManager bladeManager = ComponentLocator.GetShared(typeof(BladeManager)) as BladeManager;
		bladeManager.Initialize(machineObject, Ticker);

		AntiGravCubeManager antiGravCubeManager = ComponentLocator.GetShared(typeof(AntiGravCubeManager)) as AntiGravCubeManager;
		antiGravCubeManager.InitialiseMachineAntiGravCubes(machineObject, Ticker);

		CubeJetGroup jetGroup = ComponentLocator.GetShared(typeof(CubeJetGroup)) as CubeJetGroup;
		jetGroup.Setup(machineObject, Ticker);

		Simulation.SkiManager skiManager = ComponentLocator.GetShared(typeof(Simulation.SkiManager)) as Simulation.SkiManager;
		skiManager.InitialiseMachineSkis(rb, machineWrapper, Ticker);

		LegManager legManager = ComponentLocator.GetShared(typeof(LegManager)) as LegManager;
		legManager.Initialize(rb, machineWrapper, Ticker);

		SpeedometerSetup speedometer = new SpeedometerSetup();
		speedometer.Attach(rb, Ticker, GameObjectFactory, PoolService);

		AltimeterInitializer altimeter = new AltimeterInitializer();
		// The ground height is read once, when the machine is built.
		altimeter.InitializeAltimeter(rb, Ticker, GroundHeightProvider.GetGroundHeight(), GameObjectFactory, PoolService);

		// Add weapons control
		PlayerWeaponRaycast playerWeaponRaycast = MonoBehaviourFactory.Build<PlayerWeaponRaycast>(() => machineObject.AddComponent<PlayerWeaponRaycast>());

		machineObject.name = ResourceStrings.Lookup(-700078286);

		// Hands the machine to the injected TeleportHandler and adds the teleport-away component.
		InitPlayerMesh(machineObject);

		MonoBehaviourFactory.Build<CurableLocalPlayer>(() => machineObject.AddComponent<CurableLocalPlayer>());

		AnalyticsTracker.TrackGameStart();

		// These events fire only after every component and manager is in place, so listeners see a
		// complete machine.
		onMachineReady(machine);
		onWeaponRaycast(playerWeaponRaycast);
		onMachineCreated(rootObject, machineInfo, copyPaste);
	}

	public void RaiseIndexSelected(int index)
	{
		onIndexSelected(index);
	}

	private void InitPlayerMesh(GameObject machineObject)
	{
		TeleportHandler.SetWeapon(machineObject);
		machineObject.AddComponent<LocallyControlTeleportAway>();
	}
}
