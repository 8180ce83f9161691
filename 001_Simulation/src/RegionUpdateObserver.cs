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
		DisposeMachineData(_message.ydb);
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
		MachineEventBusRef.abzo(playerID, playerName);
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
		EntityIdRecorderRef.acon(TargetType.Player, instanceID);
		ComponentAssignerRef.aebl(TargetType.Player, instanceID);
		CollisionSetterRef.Unregister(TargetType.Player, instanceID);
		MachineIdProviderRef.UnregisterView(TargetType.Player, instanceID);
		WeaponRaycastsRef.UnregisterWeaponRaycast(instanceID);
		PhysicsAdapterRef.RemoveChannel(instanceID);
	}
}

/// <summary>
/// Returns three stat values. It answers from the cache when it can and goes to the server only
/// when both cached sources are empty.
/// </summary>
internal sealed class FetchPlayerStatsRequest : ServerRequest, IPhotonRequest3, IAnswerOnComplete<ItemCounts>, IServiceRequest, IAbstractTask, ITask
{
	private event Action<bool> _onComplete;

	private bool _isDone;

	private float _progress;

	public FetchPlayerStatsRequest()
		: base("BattlePlayer", "AttackTeam?WhereID=Position==1", 3)
	{
	}

	public bool isDone
	{
		get
		{
			return _isDone;
		}
		private set
		{
			_isDone = value;
		}
	}

	public float progress
	{
		get
		{
			return _progress;
		}
		private set
		{
			_progress = value;
		}
	}

	public IServiceRequest SetAnswer(IServiceAnswer<ItemCounts> answer)
	{
		serviceAnswer = answer;
		return this;
	}

	public IAbstractTask OnComplete(Action<bool> completed)
	{
		_onComplete += completed;
		return this;
	}

	protected override byte GetOperationCode()
	{
		return 5;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	public override void Execute()
	{
		// profileData is created before anything reads it, so the levelMin check below cannot hit
		// null.
		if (CachedGameData.profileData == null)
		{
			CachedGameData.profileData = new SearchFilter();
		}
		// The first cached source is the values saved by a previous response. Both branches mark
		// the request done and call the callbacks without any network call.
		if (CachedGameData.profileData.levelMin.HasValue)
		{
			IServiceAnswer<ItemCounts> serviceAnswer = this.serviceAnswer as IServiceAnswer<ItemCounts>;
			ItemCounts itemCounts = new ItemCounts();
			itemCounts.first = CachedGameData.profileData.levelMin.Value;
			itemCounts.second = CachedGameData.profileData.levelMax.Value;
			itemCounts.mod = CachedGameData.profileData.countLimit.Value;
			isDone = true;
			progress = 1f;
			if (serviceAnswer != null && serviceAnswer.succeed != null)
			{
				serviceAnswer.succeed(itemCounts);
			}
			if (_onComplete != null)
			{
				_onComplete(true);
			}
		}
		else if (CachedGameData.propertyTables != null && CachedGameData.propertyTables.ContainsKey(ResourceStrings.Lookup(-700086024)))
		{
			IServiceAnswer<ItemCounts> serviceAnswer = this.serviceAnswer as IServiceAnswer<ItemCounts>;
			ItemCounts itemCounts = new ItemCounts();
			itemCounts.first = Convert.ToInt32(CachedGameData.propertyTables[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086060)]);
			itemCounts.second = Convert.ToInt32(CachedGameData.propertyTables[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086055)]);
			itemCounts.mod = Convert.ToInt32(CachedGameData.propertyTables[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086212)]);
			isDone = true;
			progress = 1f;
			if (serviceAnswer != null && serviceAnswer.succeed != null)
			{
				serviceAnswer.succeed(itemCounts);
			}
			if (_onComplete != null)
			{
				_onComplete(true);
			}
		}
		else
		{
			// Only reached with no cached values at all.
			base.Execute();
		}
	}

	/// <summary>
	/// Clears both cached sources, so the next Execute goes to the server. profileData must already
	/// exist here.
	/// </summary>
	public void ResetCachedStats()
	{
		CachedGameData.propertyTables = null;
		CachedGameData.profileData.levelMin = null;
		CachedGameData.profileData.levelMax = null;
		CachedGameData.profileData.countLimit = null;
	}

	protected override void HandleResponse(OperationResponse operationResponse)
	{
		IServiceAnswer<ItemCounts> serviceAnswer = this.serviceAnswer as IServiceAnswer<ItemCounts>;
		// Parameter key 1 holds the stat tables. A missing key or a different type throws.
		ItemCounts itemCounts = MapParametersToStats((Dictionary<string, Hashtable>)operationResponse.Parameters[1]);
		isDone = true;
		progress = 1f;
		CachedGameData.propertyTables = (Dictionary<string, Hashtable>)operationResponse.Parameters[1];
		CachedGameData.profileData.levelMin = itemCounts.first;
		CachedGameData.profileData.levelMax = itemCounts.second;
		CachedGameData.profileData.countLimit = itemCounts.mod;
		// The success answer is deferred to onCompleted and rebuilt from the cached tables. This
		// throws if the expected keys are absent, even though MapParametersToStats tolerated them
		// missing.
		onCompleted = delegate
		{
			if (serviceAnswer != null && serviceAnswer.succeed != null)
			{
				ItemCounts cachedCounts = new ItemCounts();
				cachedCounts.first = Convert.ToInt32(CachedGameData.propertyTables[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086060)]);
				cachedCounts.second = Convert.ToInt32(CachedGameData.propertyTables[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086055)]);
				cachedCounts.mod = Convert.ToInt32(CachedGameData.propertyTables[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086212)]);
				serviceAnswer.succeed(cachedCounts);
			}
		};
		if (_onComplete != null)
		{
			_onComplete(true);
		}
	}

	private ItemCounts MapParametersToStats(Dictionary<string, Hashtable> recievedStatsData)
	{
		ItemCounts result = new ItemCounts();
		// If the top-level key is missing, the result stays at its default values, and those
		// defaults are then cached as levelMin and the other fields.
		if (recievedStatsData.ContainsKey(ResourceStrings.Lookup(-700086024)))
		{
			result.first = Convert.ToInt32(recievedStatsData[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086060)]);
			result.second = Convert.ToInt32(recievedStatsData[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086055)]);
			result.mod = Convert.ToInt32(recievedStatsData[ResourceStrings.Lookup(-700086024)][ResourceStrings.Lookup(-700086212)]);
		}
		return result;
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

internal sealed class TaggedRequest : ChatMessage2
{
	public readonly bool isTagged;

	public TaggedRequest(string machineId, bool isTagged)
		: base(machineId)
	{
		this.isTagged = isTagged;
	}

	/// <summary>
	/// Marked neither cacheable nor persistent.
	/// </summary>
	public override bool GetIsCacheable()
	{
		return false;
	}

	public override bool GetIsPersistent()
	{
		return false;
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

internal sealed class LoadSlotStatesRequest : IAnswerOnComplete<uint>, IServiceRequest<LoadSlotRequestInput>, ILoadSlotRequest, IServiceRequest
{
	private LoadSlotRequestInput _requestInput;

	private IServiceAnswer<uint> _answerOnCompleteListner;

	private ServiceBehaviour _serviceBehaviour;

	public LoadSlotStatesRequest()
	{
		_serviceBehaviour = new ServiceBehaviour("Player spawn position couldn't be recieved", ResourceStrings.Lookup(-700075640));
	}

	public void Inject(LoadSlotRequestInput requestInput)
	{
		_requestInput = requestInput;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<uint> answer)
	{
		_answerOnCompleteListner = answer;
		return this;
	}

	/// <summary>
	/// The file is read only while the cache is empty. Each line is "a_b:value"; a value that fails
	/// to parse is skipped, while a malformed key throws.
	/// </summary>
	public void Execute()
	{
		if (FileCache.uniqueSlotIdentifiersAndRevisionsInformations.Count == 0)
		{
			string text = StoragePaths.GetLocationLabel();
			if (File.Exists(text))
			{
				try
				{
					string[] array = File.ReadAllLines(text);
					for (int i = 0; i < array.Length; i++)
					{
						string[] array2 = array[i].Split(':');
						string[] array3 = array2[0].Split('_');
						// Convert.ToUInt32 throws on a bad id or a missing '_', which sends the
						// whole read to the catch block.
						UniqueSlotIdentifier key = new UniqueSlotIdentifier(Convert.ToUInt32(array3[0]), Convert.ToUInt32(array3[1]));
						uint value;
						if (uint.TryParse(array2[1], out value))
						{
							FileCache.uniqueSlotIdentifiersAndRevisionsInformations[key] = value;
						}
					}
				}
				catch (Exception ex)
				{
					RemoteLogger.LogError(ResourceStrings.Lookup(-700075313), "File is on incorrect format:" + ex.ToString(), null, null);
					// An unreadable file is logged and deleted, so the next load starts empty
					// rather than failing again. Lines read before the error remain cached.
					File.Delete(text);
				}
			}
		}
		if (_answerOnCompleteListner != null && _answerOnCompleteListner.succeed != null)
		{
			uint value2;
			if (FileCache.uniqueSlotIdentifiersAndRevisionsInformations.TryGetValue(_requestInput.vhl, out value2))
			{
				_answerOnCompleteListner.succeed(value2);
			}
			else
			{
				// A slot with no stored value answers 0 instead of failing.
				_answerOnCompleteListner.succeed(0u);
			}
		}
		else if (_answerOnCompleteListner != null && _answerOnCompleteListner.failed != null)
		{
			_answerOnCompleteListner.failed(_serviceBehaviour);
		}
	}
}

/// <summary>
/// Reading or writing the value always throws InvalidOperationException.
/// </summary>
internal abstract class UnsupportedDispatchBase : TypedValueBase
{
	public override object GetValue15()
	{
		throw new InvalidOperationException();
	}

	public override void SetValue14(object value)
	{
		throw new InvalidOperationException();
	}

	public override bool __n9fbce3c8dbb98f5a7522a910()
	{
		return true;
	}
}
