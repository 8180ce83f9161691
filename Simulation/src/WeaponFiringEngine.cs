using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using Svelto.ES;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

/// <summary>
/// Label, data, signature and tag carried as one value.
/// </summary>
internal struct ServerPayload
{
	public string Label;

	public byte[] Data;

	public byte[] Signature;

	public string Tag;

	public ServerPayload(string label, byte[] data, byte[] signature, string tag)
	{
		Label = label;
		Data = data;
		Tag = tag;
		Signature = signature;
	}
}

internal sealed class DestroyMachineCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
	private IntMessage _message;

	[Inject]
	public TargetHierarchyMap PlayerServiceRef { private get; set; }

	[Inject]
	public IntCounterMap MachineFactoryRef { private get; set; }

	[Inject]
	public NameIdRegistry ItemRegistryRef { private get; set; }

	[Inject]
	public TargetRegistry2 MachineRegistryRef { private get; set; }

	[Inject]
	public ComponentAssignService ComponentAssignerRef { private get; set; }

	[Inject]
	public BoardService EntityIdRecorderRef { private get; set; }

	[Inject]
	public RigidbodyRegistry CollisionSetterRef { private get; set; }

	[Inject]
	public WeaponRaycastContainer WeaponRaycastsRef { private get; set; }

	[Inject]
	public TargetRegistry TeamAssignerRef { private get; set; }

	[Inject]
	public TargetViewRegistry MachineIdProviderRef { private get; set; }

	[Inject]
	public MachineUpdaterRegistry TickerRegistryRef { private get; set; }

	[Inject]
	public PendingQueues PhysicsAdapterRef { private get; set; }

	[Inject]
	public EventBus MachineEventBusRef { private get; set; }

	[Inject]
	public KeyedRegistry PlayerNameRegistryRef { private get; set; }

	public Svelto.Command.ICommand Inject(object message)
	{
		_message = message as IntMessage;
		return this;
	}

	public void Execute()
	{
		DisposeMachineData(_message.Value);
	}

	/// <summary>
	/// Reverses the registrations made at spawn. Per-instance components are released first, while
	/// GetChildren still lists the instance ids; the children are then removed.
	/// </summary>
	private void DisposeMachineData(int playerID)
	{
		// The name is read before Unregister so that it can still go into the removal event and
		// the name registry.
		string playerName = ItemRegistryRef.GetName(playerID);
		MachineEventBusRef.RaisePlayerRemoved(playerID, playerName);
		IList<int> attachedMachines = PlayerServiceRef.GetChildren(TargetType.Player, playerID);
		for (int i = 0; i < attachedMachines.Count; i++)
		{
			int instanceID = attachedMachines[i];
			DisposeAllInstanceRelatedComponents(instanceID);
		}
		PlayerServiceRef.RemoveChildren(TargetType.Player, playerID);
		PhysicsAdapterRef.RemoveRequests(playerID);
		PlayerNameRegistryRef.Remove(playerID, playerName);
		TeamAssignerRef.RemoveTarget(TargetType.Player, playerID);
		MachineRegistryRef.RemoveTarget(TargetType.Player, playerID);
		ItemRegistryRef.Unregister(playerID);
		MachineFactoryRef.Remove(playerID);
		TickerRegistryRef.RemoveUpdater(playerID);
		// The battle UI object is found by a path that ends in the player id. If it is not found,
		// nothing is destroyed.
		GameObject gameObject = GameObject.Find("Canvases/MachineCanvas2/Battle" + playerID);
		if (gameObject != null)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		Utility.Console.Log("player disposed" + playerID);
	}

	private void DisposeAllInstanceRelatedComponents(int instanceID)
	{
		EntityIdRecorderRef.Unregister(TargetType.Player, instanceID);
		ComponentAssignerRef.Unassign(TargetType.Player, instanceID);
		CollisionSetterRef.Unregister(TargetType.Player, instanceID);
		MachineIdProviderRef.UnregisterView(TargetType.Player, instanceID);
		WeaponRaycastsRef.UnregisterWeaponRaycast(instanceID);
		PhysicsAdapterRef.RemoveChannel(instanceID);
	}
}

/// <summary>
/// Starts open and closes for good once a world switch runs. Nothing here opens it again.
/// </summary>
internal sealed class WorldSwitchGate : IRunOnWorldSwitching, Svelto.ES.Legacy.IComponent
{
	private bool _isOpen = true;

	public bool FadeIn
	{
		get
		{
			return false;
		}
	}

	public int Priority
	{
		get
		{
			return 0;
		}
	}

	public float Duration
	{
		get
		{
			return 0f;
		}
	}

	public void Execute(bool fadeIn)
	{
		_isOpen = false;
	}

	public bool IsOpen()
	{
		return _isOpen;
	}
}

/// <summary>
/// Publishes when a weapon subcategory becomes usable or unusable for the weapons this client owns.
/// </summary>
internal sealed class WeaponFiringEngine : INodeEngine<INode>, IEngine, INodeEngine
{
	private WeaponSubCategoryObservable _weaponCategoryWeaponActivebilityPublisher;

	private WeaponSubCategoryObservable2 _weaponActiveWeaponCategorysPublisher;

	private TargetRegistry _teamLookup;

	private NextWeaponCache _weaponCategoryGroup = new NextWeaponCache();

	private Dictionary<int, Simulation.NextWeaponToFireNode> _weaponsToFireNodes = new Dictionary<int, Simulation.NextWeaponToFireNode>();

	private Dictionary<ModuleType, int> _selectedModulesCount = new Dictionary<ModuleType, int>();

	[Inject]
	internal TargetRegistry TeamLookup
	{
		private get
		{
			return _teamLookup;
		}
		set
		{
			_teamLookup = value;
		}
	}

	public WeaponFiringEngine(WeaponSubCategoryObservable weaponCategoryWeaponActivebilityPublisher, WeaponSubCategoryObservable2 weaponActiveWeaponCategorysPublisher)
	{
		_weaponCategoryWeaponActivebilityPublisher = weaponCategoryWeaponActivebilityPublisher;
		_weaponActiveWeaponCategorysPublisher = weaponActiveWeaponCategorysPublisher;
	}

	public Type[] AcceptedNodes()
	{
		return new Type[2]
		{
			typeof(Simulation.NextWeaponToFireNode),
			typeof(ModuleNode2)
		};
	}

	public void Add(INode node)
	{
		if (node is Simulation.NextWeaponToFireNode)
		{
			Simulation.NextWeaponToFireNode nextWeaponToFireNode = node as Simulation.NextWeaponToFireNode;
			// Only weapons owned by this client are subscribed and tracked. The same check in
			// Remove keeps the two symmetric.
			if (nextWeaponToFireNode.ownerComponent.weaponOwnedByMe)
			{
				nextWeaponToFireNode.healthStatusComponent.weaponDestroyed.observers += WeaponDestroyedCallback;
				nextWeaponToFireNode.healthStatusComponent.weaponEnabled.observers += WeaponEnabledCallback;
				_weaponCategoryGroup.AddNode(nextWeaponToFireNode.weaponSubCategory.weaponSubCategory, nextWeaponToFireNode.ID, nextWeaponToFireNode);
				_weaponsToFireNodes.Add(nextWeaponToFireNode.ID, nextWeaponToFireNode);
			}
		}
		else if (node is ModuleNode2)
		{
			IModuleController moduleTypeComponent = ((ModuleNode2)node).moduleController;
			if (TeamLookup.IsPlayer(TargetType.Player, moduleTypeComponent.GetLevel()))
			{
				moduleTypeComponent.AddModuleListener(ModuleSelectedEventHandler);
				moduleTypeComponent.AddModuleChangedListener(ModuleDeselectEventHanlder);
				ModuleType moduleType = moduleTypeComponent.GetModuleType();
				// The counter starts at 0 the first time a module type is seen, then counts
				// registered modules of that type.
				if (!_selectedModulesCount.ContainsKey(moduleType))
				{
					_selectedModulesCount[moduleType] = 0;
				}
				Dictionary<ModuleType, int> selectedModulesCount;
				(selectedModulesCount = _selectedModulesCount)[moduleType] = selectedModulesCount[moduleType] + 1;
			}
		}
	}

	public void Remove(INode node)
	{
		if (node is Simulation.NextWeaponToFireNode)
		{
			Simulation.NextWeaponToFireNode nextWeaponToFireNode = node as Simulation.NextWeaponToFireNode;
			if (nextWeaponToFireNode.ownerComponent.weaponOwnedByMe)
			{
				nextWeaponToFireNode.healthStatusComponent.weaponDestroyed.observers -= WeaponDestroyedCallback;
				nextWeaponToFireNode.healthStatusComponent.weaponEnabled.observers -= WeaponEnabledCallback;
				_weaponCategoryGroup.RemoveNode(nextWeaponToFireNode.weaponSubCategory.weaponSubCategory, nextWeaponToFireNode.ID);
				_weaponsToFireNodes.Remove(nextWeaponToFireNode.ID);
			}
		}
		else if (node is ModuleNode2)
		{
			IModuleController moduleTypeComponent = ((ModuleNode2)node).moduleController;
			if (TeamLookup.IsPlayer(TargetType.Player, moduleTypeComponent.GetLevel()))
			{
				moduleTypeComponent.RemoveModuleListener(ModuleSelectedEventHandler);
				moduleTypeComponent.RemoveModuleChangedListener(ModuleDeselectEventHanlder);
				ModuleType moduleType = moduleTypeComponent.GetModuleType();
				Dictionary<ModuleType, int> selectedModulesCount;
				(selectedModulesCount = _selectedModulesCount)[moduleType] = selectedModulesCount[moduleType] - 1;
			}
		}
	}

	/// <summary>
	/// Checks for zero before counting back up, so a dispatch happens only on the move from 0 to 1
	/// for player modules.
	/// </summary>
	private void ModuleDeselectEventHanlder(ModuleType moduleType, IModuleController component)
	{
		if (_selectedModulesCount[moduleType] == 0 && TeamLookup.IsPlayer(TargetType.Player, component.GetLevel()))
		{
			WeaponSubCategory deactivablityWeaponCategory = component.GetWeaponCategory();
			_weaponActiveWeaponCategorysPublisher.Dispatch(ref deactivablityWeaponCategory);
		}
		Dictionary<ModuleType, int> selectedModulesCount;
		(selectedModulesCount = _selectedModulesCount)[moduleType] = selectedModulesCount[moduleType] + 1;
	}

	private void ModuleSelectedEventHandler(ModuleType moduleType, IModuleController component)
	{
		Dictionary<ModuleType, int> selectedModulesCount;
		(selectedModulesCount = _selectedModulesCount)[moduleType] = selectedModulesCount[moduleType] - 1;
		if (_selectedModulesCount[moduleType] == 0 && TeamLookup.IsPlayer(TargetType.Player, component.GetLevel()))
		{
			WeaponSubCategory subCategory = component.GetWeaponCategory();
			_weaponCategoryWeaponActivebilityPublisher.Dispatch(ref subCategory);
		}
	}

	private void WeaponDestroyedCallback(Simulation.IWeaponHealthStatusComponent component, int id)
	{
		Simulation.NextWeaponToFireNode weaponToFireNode = _weaponsToFireNodes[id];
		if (weaponToFireNode.ownerComponent.weaponOwnedByMe)
		{
			WeaponSubCategory weaponSubCategory = weaponToFireNode.weaponSubCategory.weaponSubCategory;
			// The publish happens only when the last weapon of the subcategory goes, which is when
			// RemoveNode returns 0.
			if (_weaponCategoryGroup.RemoveNode(weaponSubCategory, id) == 0)
			{
				_weaponCategoryWeaponActivebilityPublisher.Dispatch(ref weaponSubCategory);
			}
		}
	}

	private void WeaponEnabledCallback(Simulation.IWeaponHealthStatusComponent component, int id)
	{
		Simulation.NextWeaponToFireNode weaponToFireNode = _weaponsToFireNodes[id];
		if (weaponToFireNode.ownerComponent.weaponOwnedByMe)
		{
			WeaponSubCategory weaponSubCategory = weaponToFireNode.weaponSubCategory.weaponSubCategory;
			// The publish happens only when the first weapon of the subcategory comes back, which
			// is when AddNode returns 1.
			if (_weaponCategoryGroup.AddNode(weaponSubCategory, id, weaponToFireNode) == 1)
			{
				_weaponActiveWeaponCategorysPublisher.Dispatch(ref weaponSubCategory);
			}
		}
	}
}
