/*
 * Shows a timed repair of damaged grid parts. On injection it asks the server for per-part burned
 * health. When the garage save event fires, it darkens each listed part, sets its health, queues
 * the part in a linked list, and initializes the health bar totals. A network entities change then
 * starts a coroutine that repairs queued parts one after another at a computed interval. A part
 * whose darkener is destroyed leaves the queue early, and a world switch repairs everything at
 * once; both paths share the _lastListNode cursor with the coroutine.
 */
using Fabric;
using Mothership;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using Svelto.Tasks;

internal sealed class SerialPieceBurnPurchaseState : IDependencyAware, IWaitForFrameworkDestruction
{
  /// <summary>
  /// Total time the staged repair should take; _repairDelayMin is the per-part animation time.
  /// </summary>
  private float _repairDelayMax = 2f;
  private float _repairDelayMin;
  private float _repairInterval;
  /// <summary>
  /// Created only in InitializeMothershipHealthBar, so methods reading it need OnGridInitialized to
  /// have run first.
  /// </summary>
  private LinkedList<SerialPieceBurnPurchaseState.MachinePartIntegrityData> _machinePartIntegrityDatasList;
  /// <summary>
  /// A cursor shared by the coroutine, early removal and instant repair; the coroutine ends when it
  /// reaches null.
  /// </summary>
  private LinkedListNode<SerialPieceBurnPurchaseState.MachinePartIntegrityData> _lastListNode;
  /// <summary>
  /// Keys are packed grid positions and values are the parts' current health.
  /// </summary>
  private Dictionary<uint, uint> _serialIntegrityModifiers;
  private IWorldGrid _grid;
  private IServiceRequestFactory _serviceRequestFactory;
  private IEventDispatcher2 _networkEntitiesModificationComponent;
  private WorldSwitcher _worldSwitcher;
  private GarageController _garageController;
  private CubeMeshBatcher _cubeMeshBatcher;
  private MothershipHealthBarView _mothershipHealthBarView;
  private RepairTimerDisplay _repairTimerDisplay;
  private bool _alreadyActive;
  private Action OnRepairFinished = () =>
  {

  };
  private Action OnRepairStarted = () =>
  {

  };

  [Inject]
  internal IWorldGrid Grid
  {
    private get
    {
      return _grid;
    }
    set
    {
      _grid = value;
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
  internal IEventDispatcher2 NetworkEntitiesModificationComponent
  {
    private get
    {
      return _networkEntitiesModificationComponent;
    }
    set
    {
      _networkEntitiesModificationComponent = value;
    }
  }

  [Inject]
  internal WorldSwitcher WorldSwitcher
  {
    private get
    {
      return _worldSwitcher;
    }
    set
    {
      _worldSwitcher = value;
    }
  }

  [Inject]
  internal GarageController GarageController
  {
    private get
    {
      return _garageController;
    }
    set
    {
      _garageController = value;
    }
  }

  [Inject]
  internal CubeMeshBatcher CubeMeshBatcher
  {
    private get
    {
      return _cubeMeshBatcher;
    }
    set
    {
      _cubeMeshBatcher = value;
    }
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RegisterOnRepairStarted(Action a)
  {
    OnRepairStarted += a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void UnregisterOnRepairStarted(Action a)
  {
    OnRepairStarted -= a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RegisterOnRepairFinished(Action a)
  {
    OnRepairFinished += a;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void UnregisterOnRepairFinished(Action a)
  {
    OnRepairFinished -= a;
  }

  public void SetMothershipHealthBarView(MothershipHealthBarView view)
  {
    _mothershipHealthBarView = view;
  }

  private MothershipHealthBarView GetMothershipHealthBarView()
  {
    return _mothershipHealthBarView;
  }

  public void SetRepairTimerDisplay(RepairTimerDisplay repairTimerDisplay)
  {
    _repairTimerDisplay = repairTimerDisplay;
  }

  private RepairTimerDisplay GetRepairTimerDisplay()
  {
    return _repairTimerDisplay;
  }

  public bool GetAlreadyActive()
  {
    return _alreadyActive;
  }

  private void SetAlreadyActive(bool v)
  {
    _alreadyActive = v;
  }

  /// <summary>
  /// max becomes the total repair window and animationLength becomes the per-part delay.
  /// </summary>
  public void SetRepairOptions(float max, Material burnParticlesMaterial, float min, float animationLength)
  {
    _repairDelayMax = max;
    _repairDelayMin = animationLength;
  }

  /// <summary>
  /// Runs before a world switch: every listed part is repaired at once, so nothing is left
  /// darkened or mid-animation in the next world.
  /// </summary>
  private void OnDestructiblesChanged()
  {
    // Unsubscribing inside the handler makes the instant repair run once per activation.
    WorldSwitcher.beforeSwitchCallback -= new Action(OnDestructiblesChanged);
    GetMothershipHealthBarView().InstantRepair();
    SetPurchaseFinished();
    // Walks every entry, detaching its destroyed callback and repairing the part; the cursor ends
    // at null so the coroutine stops.
    _lastListNode = _machinePartIntegrityDatasList.First;
    while (_lastListNode != null)
    {
      // Replacing the callback first means a darkener destroyed during this walk no longer calls
      // RemoveDarkenerFromQueue, which would move the cursor and remove nodes mid-walk.
      _lastListNode.Value.Piece.OnMachinePartDarkenerDestroyed = () =>
      {

      };
      _lastListNode.Value.Piece.InstantRepair();
      _lastListNode = _lastListNode.Next;
    }
    _machinePartIntegrityDatasList.Clear();
  }

  /// <summary>
  /// The burn data is requested before the save and network listeners are attached, so the data is
  /// usually present when the save event arrives.
  /// </summary>
  void IDependencyAware.OnDependenciesInjected()
  {
    OnSerialBurn();
    GarageController.AddSavedListener(new Action(OnGridInitialized));
    NetworkEntitiesModificationComponent.AddListener(new Action(OnNetworkEntitiesModified));
  }

  /// <summary>
  /// Removal with new delegate instances works because delegates with the same target and method
  /// compare equal.
  /// </summary>
  void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
  {
    GarageController.RemoveSavedListener(new Action(OnGridInitialized));
    NetworkEntitiesModificationComponent.RemoveListener(new Action(OnNetworkEntitiesModified));
    WorldSwitcher.beforeSwitchCallback -= new Action(OnDestructiblesChanged);
  }

  private void OnSerialBurn()
  {
    ReadSerialBurnAnswerRequest burnAnswerRequest = ServiceRequestFactory.Create<ReadSerialBurnAnswerRequest>();
    burnAnswerRequest.SetAnswer(new ServiceAnswer<ItemCountTable>(new Action<ItemCountTable>(OnCurrentSerialBurnReceived), new Action<ServiceBehaviour>(OnServiceBehaviourError)));
    burnAnswerRequest.Execute();
  }

  private void OnCurrentSerialBurnReceived(ItemCountTable result)
  {
    // An empty table skips the price request, and the later grid step then builds an empty queue.
    _serialIntegrityModifiers = new Dictionary<uint, uint>(result.ItemCounts);
    if (_serialIntegrityModifiers.Count <= 0)
      return;
    ReadRepairingPriceAnswerRequest pricingAnswerRequest = ServiceRequestFactory.Create<ReadRepairingPriceAnswerRequest>();
    // This answer only handles errors; nothing is read from a successful pricing reply.
    pricingAnswerRequest.SetAnswer(new ServiceAnswer(new Action<ServiceBehaviour>(OnServiceBehaviourError)));
    pricingAnswerRequest.Execute();
  }

  private void OnServiceBehaviourError(ServiceBehaviour serviceBehaviour)
  {
    ServiceBehaviour behaviour = serviceBehaviour;
    ErrorWindow.ShowStandardErrorWindow(behaviour);
  }

  private void OnGridInitialized()
  {
    // A one-shot listener; later saves do not rebuild the queue.
    GarageController.RemoveSavedListener(new Action(OnGridInitialized));
    InitializeMothershipHealthBar(_serialIntegrityModifiers);
    // The repair state is active, and the world-switch repair is armed, only when at least one
    // part was queued.
    if (_machinePartIntegrityDatasList.Count > 0)
    {
      SetAlreadyActive(true);
      WorldSwitcher.beforeSwitchCallback += new Action(OnDestructiblesChanged);
    }
    // The modifiers are cleared once they have been used; the queue keeps everything needed
    // afterward.
    _serialIntegrityModifiers.Clear();
  }

  private void InitializeMothershipHealthBar(Dictionary<uint, uint> serialIntegrityModifiers)
  {
    _machinePartIntegrityDatasList = new LinkedList<SerialPieceBurnPurchaseState.MachinePartIntegrityData>();
    using (Dictionary<uint, uint>.Enumerator enumerator = serialIntegrityModifiers.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        KeyValuePair<uint, uint> current = enumerator.Current;
        // The key is unpacked into a grid position; InitializeRepairDisplay packs positions the
        // same way with GridKey to find the entries again.
        Byte3 byte3 = Byte3.KeyGrid(current.Key);
        PlacementInfo machinePartComponent = Grid.GetChunkData(byte3);
        Cube gfMachinePart = machinePartComponent.GetOwner();
        MachinePartDarkener darkener = machinePartComponent.GetTarget().AddComponent<MachinePartDarkener>();
        gfMachinePart.health = (int) current.Value;
        // A fresh list per part, so each batchable part queues its own palette update.
        FasterList<Cube> machinedPartsToUpdateForGearBox = new FasterList<Cube>();
        if (!gfMachinePart.GetPersistentCubeData().isBatchable)
        {
          darkener.Initialize(_repairDelayMin, gfMachinePart);
        }
        else
        {
          darkener.Initialize(_repairDelayMin, gfMachinePart, CubeMeshBatcher);
          machinedPartsToUpdateForGearBox.Add(gfMachinePart);
        }
        if (machinedPartsToUpdateForGearBox.Count > 0)
          CubeMeshBatcher.QueuePaletteUpdates(machinedPartsToUpdateForGearBox);
        SerialPieceBurnPurchaseState.MachinePartIntegrityData healthData = new SerialPieceBurnPurchaseState.MachinePartIntegrityData();
        // This is the health missing from the part. For a max of 100 and a stored 40, it is 60,
        // and the bar gains 60 when the part is repaired.
        healthData.MaxIntegrityDiff = gfMachinePart.maxHealth - (int) current.Value;
        healthData.Piece = darkener;
        _machinePartIntegrityDatasList.AddLast(healthData);
        // Each record keeps its own node so it can unlink itself in constant time, and the closure
        // captures this part's record.
        healthData.LinkedListNode = _machinePartIntegrityDatasList.Last;
        darkener.OnMachinePartDarkenerDestroyed = () => RemoveDarkenerFromQueue(healthData);
      }
    }
    if (_machinePartIntegrityDatasList.Count > 0)
    {
      // If every part fits in the window at the animation length, that length is used. For
      // example, a 0.5 s delay with 3 parts takes 1.5 s, under 2, so the interval is 0.5. With 10
      // parts it is (2-0.5)/9, about 0.167. With a single part, the interval is not recomputed.
      if ((double) _repairDelayMin * (double) _machinePartIntegrityDatasList.Count < (double) _repairDelayMax)
        _repairInterval = _repairDelayMin;
      else if (_machinePartIntegrityDatasList.Count > 1)
        _repairInterval = (_repairDelayMax - _repairDelayMin) / (_machinePartIntegrityDatasList.Count - 1);
      InitializeRepairDisplay(serialIntegrityModifiers);
    }
  }

  private void InitializeRepairDisplay(Dictionary<uint, uint> serialIntegrityModifiers)
  {
    // num1 sums current health and num2 sums max health over the grid's parts; parts absent from
    // the modifiers count at full health.
    int num1 = 0;
    int num2 = 0;
    HashSet<Cube> machinePartsSet = Grid.GetDirtyEntities();
    using (HashSet<Cube>.Enumerator enumerator = machinePartsSet.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        Cube current = enumerator.Current;
        uint key = Byte3.GridKey(current.gridPosition.x, current.gridPosition.y, current.gridPosition.z);
        uint num3 = (uint) current.maxHealth;
        uint num4;
        if (serialIntegrityModifiers.TryGetValue(key, out num4))
          num3 = num4;
        num1 += (int) num3;
        num2 += current.maxHealth;
      }
    }
    GetMothershipHealthBarView().InitializeValues(num1, num2);
  }

  private void RemoveDarkenerFromQueue(SerialPieceBurnPurchaseState.MachinePartIntegrityData machineHealthData)
  {
    // The callback is replaced before repairing so this method cannot be re-entered for the same
    // part.
    machineHealthData.Piece.OnMachinePartDarkenerDestroyed = () =>
    {

    };
    machineHealthData.Piece.InstantRepair();
    // Health is added here only if the part holds no repair task. Initialize always allocates one,
    // and OnDestroy clears it only after calling back here, so only an earlier InstantDamage lets
    // the health be added.
    if (!machineHealthData.Piece.HasRepairTask())
      GetMothershipHealthBarView().AddHealth(machineHealthData.MaxIntegrityDiff);
    // The cursor moves on first, because a removed node's Next is null, which would end the
    // coroutine early.
    if (_lastListNode == machineHealthData.LinkedListNode)
      _lastListNode = _lastListNode.Next;
    _machinePartIntegrityDatasList.Remove(machineHealthData.LinkedListNode);
    // Emptying the queue by early removals ends the repair just as the coroutine finishing would.
    if (_machinePartIntegrityDatasList.Count != 0)
      return;
    SetPurchaseFinished();
  }

  private void OnNetworkEntitiesModified()
  {
    // One-shot: only the first network change starts the staged repair, and only if parts are
    // queued.
    NetworkEntitiesModificationComponent.RemoveListener(new Action(OnNetworkEntitiesModified));
    if (_machinePartIntegrityDatasList.Count <= 0)
      return;
    StartPurchaseItemEffect();
  }

  private void StartPurchaseItemEffect()
  {
    // The lambda runs at the coroutine's start, showing the timer display and raising the
    // repair-started callback.
    TaskRunner.Instance.Run(AuxTimerCoroutine(_repairDelayMax, () =>
    {
      GetRepairTimerDisplay().gameObject.SetActive(true);
      OnRepairStarted();
    }), true);
  }

  /// <summary>
  /// Clears the active flag, posts one play event and one stop event, hides the timer display and
  /// notifies listeners.
  /// </summary>
  private void SetPurchaseFinished()
  {
    SetAlreadyActive(false);
    EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700068004), EventAction.PlaySound, null, null);
    EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700067978), EventAction.StopSound, null, null);
    GetRepairTimerDisplay().gameObject.SetActive(false);
    OnRepairFinished();
  }

  private IEnumerator AuxTimerCoroutine(float timerLimit, Action question)
  {
    question();
    EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700067978), EventAction.PlaySound, null, null);
    // The first part is repaired at once, which needs a non-empty queue; the rest follow at
    // _repairInterval.
    _lastListNode = _machinePartIntegrityDatasList.First;
    float timer = 0f;
    GetMothershipHealthBarView().AddHealth(_lastListNode.Value.MaxIntegrityDiff);
    _lastListNode.Value.Piece.PlayRepairAnimation();
    _lastListNode = _lastListNode.Next;
    while (_lastListNode != null)
    {
      timer += Time.deltaTime;
      // Several repairs can fall in one frame. With an interval of 0.5 and an accumulated 1.2, two
      // parts are repaired and 0.2 carries over.
      int repairsDue = Mathf.FloorToInt(timer / _repairInterval);
      for (int index = 0; index < repairsDue && _lastListNode != null; ++index)
      {
        GetMothershipHealthBarView().AddHealth(_lastListNode.Value.MaxIntegrityDiff);
        _lastListNode.Value.Piece.PlayRepairAnimation();
        _lastListNode = _lastListNode.Next;
      }
      if (repairsDue > 0)
        timer -= repairsDue * _repairInterval;
      // The coroutine yields once per frame and stops when the cursor is null, including when the
      // world-switch repair has walked it to the end.
      yield return null;
    }
  }

  /// <summary>
  /// Per-part record linking the darkener, its own queue node and the health it will restore.
  /// </summary>
  private sealed class MachinePartIntegrityData
  {
    private MachinePartDarkener _piece;
    private LinkedListNode<SerialPieceBurnPurchaseState.MachinePartIntegrityData> _linkedListNode;
    private int _maxIntegrityDiff;

    public MachinePartDarkener Piece
    {
      get
      {
        return _piece;
      }
      set
      {
        _piece = value;
      }
    }

    public LinkedListNode<SerialPieceBurnPurchaseState.MachinePartIntegrityData> LinkedListNode
    {
      get
      {
        return _linkedListNode;
      }
      set
      {
        _linkedListNode = value;
      }
    }

    public int MaxIntegrityDiff
    {
      get
      {
        return _maxIntegrityDiff;
      }
      set
      {
        _maxIntegrityDiff = value;
      }
    }
  }
}
