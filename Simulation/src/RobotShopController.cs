/*
 * Runs the robot shop screen. At injection it loads premium-membership, palette, tier and
 * caller-role state. It shows a selected robot by switching the main view to the model view and
 * building the machine through a stepped iterator. The views and prop activator are handed in by
 * setters and must be set before the screen is shown or a robot is selected. Failures from the
 * palette request and from machine loading are parked in _lastError and reported, with a log entry
 * and an error window, when framework initialisation runs. Hiding the screen recycles the built
 * machines and switches off the shop props.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Mothership;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;
using Svelto.Tasks;

internal sealed partial class RobotShopController : ControllerBase, IDependencyAware, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
	private bool _roboshopFeatureActive;

	/// <summary>
	/// Bytes of the machine currently built. ClearMachines sets this to null, which forces the next
	/// selection to build again.
	/// </summary>
	private byte[] _activeMachineHash;

	private RobotShopMainView _mainHolder;

	private MothershipPropActivator _propActivator;

	private ColorPaletteData _cachedPalette;

	private ServiceBehaviour _lastError;

	private ICubeFactory _cubeFactory;

	private ICubeWorldInteractions _robotDataProvider;

	private GarageController _hudController;

	private FrameTicker _shopEventBus;

	private RobotShopLoadingPresenter _loadingPresenter;

	private CommandFactory2 _objectBuilder;

	private IServiceRequestFactory _serviceRequestFactory;

	private BonusModifierService _gameLoopEvents;

	private ITierData _tierData;

	private GameObjectPool _cubePool;

	private CubeMeshBatcher _propRecycler;

	private ICubeCatalog _cubeCatalog;

	private IWorldGrid _rewardPlayer;

	private CameraOrbitController _cameraPositioner;

	private FasterList<GameObject> _machines = new FasterList<GameObject>();

	private FasterList<Cube> _machineAnchors = new FasterList<Cube>();

	private CallerRoles _robotShopLimit = default(CallerRoles);

	/// <summary>
	/// Cap used by ApplyRobotCostLimit; replaced from tier data once that loads.
	/// </summary>
	private float _physicalPartCount = 300000f;

	/// <summary>
	/// Starts with an empty handler so the event can be raised with no listeners. Add and remove
	/// lock on the controller instance.
	/// </summary>
	private Action<Vector3, Vector3> _OnRoboshopSpawnRequest = new Action<Vector3, Vector3>((Vector3 pos, Vector3 scale) =>
	{
	});

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddPlacementListener(Action<Vector3, Vector3> listener)
	{
		_OnRoboshopSpawnRequest += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemovePlacementListener(Action<Vector3, Vector3> listener)
	{
		_OnRoboshopSpawnRequest -= listener;
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		// Robot removal and cancelled loading both send the main view back to the showroom.
		ShopEventBus.AddRobotSelectedListener(new Action<ColorPaletteBundle>(OnRobotSelected));
		ShopEventBus.AddRobotRemovedListener(new Action(OnShowShowroom));
		ShopEventBus.AddLoadCancelledListener(new Action(OnShowShowroom));
		// The membership callbacks only toggle the flag that IsTransitioning reports.
		GameLoopEvents.RegisterOnPremiumMembershipStart(delegate(TimeSpan elapsed)
		{
			_roboshopFeatureActive = true;
		});
		GameLoopEvents.RegisterOnPremiumMembershipTimesup(delegate
		{
			_roboshopFeatureActive = false;
		});
		ColorPaletteRequest2 obj = ServiceRequestFactory.Create<ColorPaletteRequest2>();
		obj.SetAnswer(new ServiceAnswer<ColorPaletteData>(delegate(ColorPaletteData r)
		{
			_cachedPalette = r;
		}, OnBehaviourRequestError));
		obj.Execute();
		TierData.RegisterOnTierDataLoaded(delegate(List<float> levels, List<uint> ignored, List<string> sprites)
		{
			// Uses the entry at index 9, or the last entry when the list has fewer than ten, so
			// five levels give index 4.
			int index = Mathf.Clamp(9, 0, levels.Count - 1);
			_physicalPartCount = levels[index];
		});
		RequestCallerRoles();
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		// Reports a stored failure once, then clears it. When the behaviour carries no exception,
		// a generic exception with a localized message is logged instead.
		if (_lastError != null)
		{
			if (_lastError.exceptionThrown != null)
			{
				Debug.LogException(_lastError.exceptionThrown);
			}
			else
			{
				Debug.LogException(new Exception(ResourceStrings.Lookup(-700057771)));
			}
			ErrorWindow.ShowStandardErrorWindow(_lastError);
			_lastError = null;
		}
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		ShopEventBus.RemoveRobotSelectedListener(new Action<ColorPaletteBundle>(OnRobotSelected));
		ShopEventBus.RemoveRobotRemovedListener(new Action(OnShowShowroom));
		ShopEventBus.RemoveLoadCancelledListener(new Action(OnShowShowroom));
	}

	[Inject]
	internal ICubeFactory CubeFactory
	{
		private get
		{
			return _cubeFactory;
		}
		set
		{
			_cubeFactory = value;
		}
	}

	[Inject]
	internal ICubeWorldInteractions RobotDataProvider
	{
		private get
		{
			return _robotDataProvider;
		}
		set
		{
			_robotDataProvider = value;
		}
	}

	[Inject]
	internal GarageController HudController
	{
		private get
		{
			return _hudController;
		}
		set
		{
			_hudController = value;
		}
	}

	[Inject]
	internal FrameTicker ShopEventBus
	{
		private get
		{
			return _shopEventBus;
		}
		set
		{
			_shopEventBus = value;
		}
	}

	[Inject]
	internal RobotShopLoadingPresenter LoadingPresenter
	{
		private get
		{
			return _loadingPresenter;
		}
		set
		{
			_loadingPresenter = value;
		}
	}

	[Inject]
	internal CommandFactory2 ObjectBuilder
	{
		private get
		{
			return _objectBuilder;
		}
		set
		{
			_objectBuilder = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory ServiceRequestFactory
	{
		private get
		{
			return _serviceRequestFactory;
		}
		set
		{
			_serviceRequestFactory = value;
		}
	}

	[Inject]
	internal BonusModifierService GameLoopEvents
	{
		private get
		{
			return _gameLoopEvents;
		}
		set
		{
			_gameLoopEvents = value;
		}
	}

	[Inject]
	internal ITierData TierData
	{
		private get
		{
			return _tierData;
		}
		set
		{
			_tierData = value;
		}
	}

	[Inject]
	internal GameObjectPool CubePool
	{
		get
		{
			return _cubePool;
		}
		private set
		{
			_cubePool = value;
		}
	}

	[Inject]
	internal CubeMeshBatcher PropRecycler
	{
		get
		{
			return _propRecycler;
		}
		private set
		{
			_propRecycler = value;
		}
	}

	[Inject]
	internal ICubeCatalog CubeCatalog
	{
		private get
		{
			return _cubeCatalog;
		}
		set
		{
			_cubeCatalog = value;
		}
	}

	[Inject]
	internal IWorldGrid RewardPlayer
	{
		get
		{
			return _rewardPlayer;
		}
		private set
		{
			_rewardPlayer = value;
		}
	}

	[Inject]
	internal CameraOrbitController CameraPositioner
	{
		private get
		{
			return _cameraPositioner;
		}
		set
		{
			_cameraPositioner = value;
		}
	}

	public bool IsRobotUnlocked()
	{
		// Stays false when the roles request fails, because the failure handler stores all-false
		// roles.
		return _robotShopLimit.IsUser;
	}

	public bool IsTransitioning()
	{
		return _roboshopFeatureActive;
	}

	public void ApplyRobotCostLimit(RobotCostInfo costInfo)
	{
		// Progress is the item price capped at _physicalPartCount. A price of 450000 with the
		// default cap of 300000 sets 300000.
		costInfo.SetProgress(Mathf.Min((float)costInfo.GetItemData().GetPrice(), _physicalPartCount));
	}

	public bool IsMainViewActive()
	{
		return _mainHolder.IsActive;
	}

	public void SetMainView(RobotShopMainView mainView)
	{
		_mainHolder = mainView;
	}

	public void BindModelView(RobotShopModelView modelView)
	{
		modelView.OnCloseRequestedEvent += OnShowShowroom;
	}

	public void SetPropActivator(MothershipPropActivator propHandler)
	{
		_propActivator = propHandler;
	}

	public ScreenResult ShowScreen()
	{
		_mainHolder.Show();
		ShopEventBus.NotifyShopShown();
		return default(ScreenResult);
	}

	/// <summary>
	/// Hiding always tears down the built machines, so after showing again the next selection
	/// rebuilds.
	/// </summary>
	public bool HideScreen()
	{
		ShopEventBus.NotifyShopHidden();
		ClearMachines();
		_mainHolder.Hide();
		HudController.ApplyCurrentName();
		SetRoboshopActive(false);
		return true;
	}

	private void OnRobotSelected(ColorPaletteBundle bundle)
	{
		LoadingPresenter.NotifyLoading();
		RobotDataProvider.ClearCubes();
		_mainHolder.SwitchToModelView();
		_propActivator.SetRobotName(bundle.GetPaletteName());
		_propActivator.SwitchRobotShopProp();
		_propActivator.ActivateRoboshop();
		// The props and camera are set up before the build check, so they update even when the
		// same machine is selected again.
		CameraPositioner.setTarget(new Vector3(4f, 0f, 4f));
		// Array comparison is by reference, so the build is skipped only when the bundle hands
		// back the same array instance that was stored. In that case loading ends at once.
		if (_activeMachineHash != bundle.GetPaletteBytes())
		{
			ClearMachines();
			_activeMachineHash = bundle.GetPaletteBytes();
			MachineModel machineModel = new MachineModel(_activeMachineHash);
			machineModel.SetColorData(bundle.GetPreviewBytes());
			// The task runner steps the returned iterator over time, rather than this method
			// building the machine in one go.
			TaskRunner.Instance.Run(BuildMachine(machineModel, bundle.GetPaletteName(), bundle.GetRevision()), true);
		}
		else
		{
			LoadingPresenter.NotifyLoadingDone();
		}
	}

	private void OnShowShowroom()
	{
		_mainHolder.SwitchToShowroomView();
	}

	private void RequestCallerRoles()
	{
		ServiceRequestFactory.Create<ConsoleCommandRequest>().SetAnswer(new ServiceAnswer<CallerRoles>(OnCallerRolesLoaded, OnCallerRolesFailed)).Execute();
	}

	private void OnCallerRolesLoaded(CallerRoles roles)
	{
		_robotShopLimit = roles;
	}

	private IEnumerator BuildMachine(MachineModel machine, string machineName, long machineCost)
	{
		// Fills a hand-written iterator instead of using yield. machineData, machineTitle and
		// costLimit get the same values as machine, machineName and machineCost.
		MachineBuildIterator iterator = new MachineBuildIterator();
		iterator.machine = machine;
		iterator.machineName = machineName;
		iterator.machineCost = machineCost;
		iterator.machineData = machine;
		iterator.machineTitle = machineName;
		iterator.costLimit = machineCost;
		iterator.owner = this;
		return iterator;
	}

	private void ClearMachines()
	{
		// Batches are reset only when something was recycled, so clearing an empty shop does no
		// batch work.
		bool hadMachines = _machines.Count > 0;
		for (int i = 0; i < _machines.Count; i++)
		{
			CubePool.Recycle(_machines[i]);
		}
		_machineAnchors.Clear();
		_machines.Clear();
		_activeMachineHash = null;
		if (hadMachines)
		{
			PropRecycler.ResetBatches();
		}
	}

	public void EnableCameraControl()
	{
		HudController.SetPreviewing(true);
	}

	public void SetRoboshopActive(bool active)
	{
		if (active)
		{
			_propActivator.ActivateRoboshop();
		}
		else
		{
			_propActivator.DeactivateRoboshop();
		}
	}

	/// <summary>
	/// Palette request failures are not shown now; they are kept for OnFrameworkInitialized.
	/// </summary>
	private void OnBehaviourRequestError(ServiceBehaviour behaviour)
	{
		_lastError = behaviour;
	}

	private void OnCallerRolesFailed(ServiceBehaviour behaviour)
	{
		// Treats a failed role lookup as having no roles.
		OnCallerRolesLoaded(new CallerRoles(false, false, false));
	}

	private sealed partial class MachineBuildIterator : IEnumerator<object>, IEnumerator, IDisposable
	{
		internal Byte3 startPosition;

		internal Byte3 endPosition;

		internal MachineModel machine;

		internal FasterListEnumerator<OrientationCodec> cubeEnumerator;

		internal OrientationCodec currentCube;

		internal Byte3 cellCoord;

		internal float radius;

		internal float height;

		internal float spacing;

		internal float offsetX;

		internal float offsetZ;

		internal int indexX;

		internal int indexY;

		internal bool isOccupied;

		internal Bounds bounds;

		internal BuildingNode gridCell;

		internal int counter;

		internal FasterListEnumerator<OrientationCodec> secondCubeEnumerator;

		internal OrientationCodec nextCube;

		internal Cube cubeProxy;

		internal GameObject cubeObject;

		internal Collider[] hitsBuffer;

		internal Collider[] overlapBuffer;

		internal int hitCount;

		internal Collider hitCollider;

		internal string machineName;

		internal FrameCounters lookupDetails;

		internal FasterReadOnlyList<OrientationCodec> cubeList;

		internal OrientationCodec cubeItem;

		internal long machineCost;

		internal PlacementSlot placementSlot;

		/// <summary>
		/// Step position of the iterator; Dispose releases secondCubeEnumerator only when this is
		/// 1.
		/// </summary>
		internal int state;

		internal object current;

		internal MachineModel machineData;

		internal string machineTitle;

		internal long costLimit;

		internal RobotShopController owner;

		object IEnumerator<object>.Current
		{
			get
			{
				return current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return current;
			}
		}

		public void Dispose()
		{
			int previousState = state;
			// Writing -1 first means a repeated Dispose no longer sees state 1 and does not
			// dispose the enumerator twice.
			state = -1;
			if (previousState == 1)
			{
				((IDisposable)secondCubeEnumerator).Dispose();
			}
		}

		public void Reset()
		{
			// The iterator cannot be rewound; a new one must come from BuildMachine.
			throw new NotSupportedException();
		}

		internal void OnLoadCancelled(bool cancelled)
		{
			// The flag argument is ignored. The bus is told the load was cancelled, and the
			// loading indicator is closed.
			owner.ShopEventBus.NotifyLoadCancelled();
			owner.LoadingPresenter.NotifyLoadingDone();
		}

		internal void OnLoadFailed(ServiceBehaviour behaviour)
		{
			// The failure goes into the owner's _lastError, the slot OnFrameworkInitialized
			// reports from, and is logged remotely with a timestamp from lookupDetails.
			owner._lastError = behaviour;
			RemoteLogger.LogError(ResourceStrings.Lookup(-700064325), ResourceStrings.Lookup(-700064317) + lookupDetails.GetTimestamp(), null, null);
			owner.LoadingPresenter.NotifyLoadingDone();
		}
	}
}
