/*
 * Several unrelated pieces of game code share this file. PlayerNameLabel fills a UI label with a
 * player's name once the player and the text filter are ready, censoring the name for items that
 * IsPlayer does not report. CharacterInputSender turns per-call character input into throttled
 * OnPlayerInputChanged network events. LaserTrailEngine watches laser projectile nodes, resets
 * their trail renderers and switches projectiles off one countdown after a reset notification. The
 * rest are small helpers: TargetRegistry2 keeps id sets per target type, ItemListRequest loads an
 * item table into a static cache, StringLookup builds a fixed string map, and EventBroadcaster is
 * a multicast (string, int) notifier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every dependency comes in through an injected property with a private getter, so only the
/// injector writes them and only this class reads them.
/// </summary>
internal sealed class PlayerNameLabel : IUiLabelAnimator
{
    private BoardService boardService;
    private TargetRegistry targetRegistry;
    private TargetHierarchyMap hierarchyMap;
    private NameIdRegistry nameRegistry;
    private ProfanityFilter profanityFilter;

    [Svelto.IoC.Inject]
    internal BoardService PlayerQuery
    {
        private get
        {
            return this.boardService;
        }
        set
        {
            this.boardService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal TargetRegistry AccessService
    {
        private get
        {
            return this.targetRegistry;
        }
        set
        {
            this.targetRegistry = value;
        }
    }

    [Svelto.IoC.Inject]
    internal TargetHierarchyMap ItemCatalog
    {
        private get
        {
            return this.hierarchyMap;
        }
        set
        {
            this.hierarchyMap = value;
        }
    }

    [Svelto.IoC.Inject]
    internal NameIdRegistry TextService
    {
        private get
        {
            return this.nameRegistry;
        }
        set
        {
            this.nameRegistry = value;
        }
    }

    [Svelto.IoC.Inject]
    internal ProfanityFilter Localization
    {
        private get
        {
            return this.profanityFilter;
        }
        set
        {
            this.profanityFilter = value;
        }
    }

    /// <summary>
    /// Coroutine that yields one frame at a time until the player object is registered with
    /// PlayerQuery and the filter reports ready. Only then can GetObjectId be asked for the
    /// object's id, which leads to an item index, a name and a display name. It sets the label once
    /// and ends; later name changes are not picked up.
    /// </summary>
    public IEnumerator AnimateLabel(GameObject playerObject, UILabel label)
    {
        while (!this.PlayerQuery.IsRegistered(TargetType.Player, playerObject))
        {
            yield return null;
        }
        while (!this.Localization.IsReady())
        {
            yield return null;
        }
        int playerIndex = this.PlayerQuery.GetObjectId(TargetType.Player, playerObject);
        int itemIndex = this.ItemCatalog.GetValue(TargetType.Player, playerIndex);
        string rawText = this.TextService.GetName(itemIndex);
        string displayText = MachineRegistry.GetDisplayName(rawText);
        // The name is passed through Censor only when IsPlayer returns false for this item index;
        // otherwise it is shown as resolved.
        if (!this.AccessService.IsPlayer(TargetType.Player, itemIndex))
        {
            displayText = this.Localization.Censor(displayText);
        }

        label.text = displayText;
    }
}

/// <summary>
/// Reads character input on each HandleCharacterInput call and sends an OnPlayerInputChanged event
/// only when tracked state has changed, and at most once every 0.125 seconds.
/// </summary>
internal sealed class CharacterInputSender : InputComponentBase, IInputComponent, Svelto.ES.Legacy.IComponent
{
    /// <summary>
    /// These last* fields hold the values from the most recent send, not the most recent call, so a
    /// change is measured against what the network last received.
    /// </summary>
    private bool lastPrimaryButton;

    private bool lastSecondaryButton;

    private int lastHorizontalSign;

    private int lastVerticalSign;

    private bool lastLightState;

    private bool lastForcesApplied;

    /// <summary>
    /// Collects any true forcesApplied seen since the last send, so a single true that falls
    /// between sends still reaches the payload.
    /// </summary>
    private bool forcesPending;

    /// <summary>
    /// Sticky flag: once set it stays set across calls until a send happens, so a change inside the
    /// throttle window is sent on a later call.
    /// </summary>
    private bool inputChanged;

    /// <summary>
    /// Set by the look axes or extra buttons, which are not part of the payload; they can only
    /// trigger a resend after 15 seconds.
    /// </summary>
    private bool otherInputActive;

    /// <summary>
    /// Time.time of the last send; it starts at 0, so the first change can be sent as soon as 0.125
    /// seconds of game time have passed.
    /// </summary>
    private float lastSendTime;

    private NetworkSender eventSender;

    private TargetRegistry playerContext;

    private ActiveCubeTracker inputSource;

    private HeadLightEngine stateService;

    private LobbyStartCountdown gameService;

    public CharacterInputSender()
    {
    }

    [Svelto.IoC.Inject]
    public NetworkSender EventSender
    {
        private get
        {
            return this.eventSender;
        }
        set
        {
            this.eventSender = value;
        }
    }

    [Svelto.IoC.Inject]
    public TargetRegistry PlayerContext
    {
        private get
        {
            return this.playerContext;
        }
        set
        {
            this.playerContext = value;
        }
    }

    [Svelto.IoC.Inject]
    public ActiveCubeTracker InputSource
    {
        private get
        {
            return this.inputSource;
        }
        set
        {
            this.inputSource = value;
        }
    }

    [Svelto.IoC.Inject]
    public HeadLightEngine StateService
    {
        private get
        {
            return this.stateService;
        }
        set
        {
            this.stateService = value;
        }
    }

    [Svelto.IoC.Inject]
    public LobbyStartCountdown GameService
    {
        private get
        {
            return this.gameService;
        }
        set
        {
            this.gameService = value;
        }
    }

    /// <summary>
    /// Returns without touching any state unless GameService.IsStopped() is true and PlayerContext
    /// is ready.
    /// </summary>
    public void HandleCharacterInput(InputCharacterData input)
    {
        if (!this.GameService.IsStopped() || !this.PlayerContext.IsReady())
        {
            return;
        }
        // input.data must have at least eight entries: 0 and 1 are axes, 2 and 3 are buttons
        // counted as pressed when non-zero, 4 and 5 are look axes, 6 and 7 are extra buttons.
        float horizontal = input.data[0];
        float vertical = input.data[1];
        bool primaryButton = input.data[2] != 0f;
        bool secondaryButton = input.data[3] != 0f;
        float lookX = input.data[4];
        float lookY = input.data[5];
        bool extraButton1 = input.data[6] != 0f;
        bool extraButton2 = input.data[7] != 0f;
        bool lightState = this.StateService.GetLightState(this.PlayerContext.GetPlayerId());
        // Reading and then clearing the flag consumes it, so each true value is counted by one
        // call only.
        bool forcesApplied = this.InputSource.GetForcesApplied();
        this.InputSource.ClearForcesApplied();
        // Axes are reduced to -1, 0 or 1 before comparing, so analog drift within one direction is
        // not a change. For example, 0.3 to 0.8 keeps sign 1 and sends nothing, while 0.3 to -0.1
        // flips to -1 and marks a change.
        int horizontalSign = 0;
        int verticalSign = 0;
        if (horizontal > 0f)
        {
            horizontalSign = 1;
        }
        else if (horizontal < 0f)
        {
            horizontalSign = -1;
        }
        if (vertical > 0f)
        {
            verticalSign = 1;
        }
        else if (vertical < 0f)
        {
            verticalSign = -1;
        }
        // The else-if chain stops at the first difference, since one difference is enough to set
        // the flag.
        if (horizontalSign != this.lastHorizontalSign)
        {
            this.inputChanged = true;
        }
        else if (verticalSign != this.lastVerticalSign)
        {
            this.inputChanged = true;
        }
        else if (primaryButton != this.lastPrimaryButton)
        {
            this.inputChanged = true;
        }
        else if (secondaryButton != this.lastSecondaryButton)
        {
            this.inputChanged = true;
        }
        else if (lightState != this.lastLightState)
        {
            this.inputChanged = true;
        }
        else if (forcesApplied != this.lastForcesApplied)
        {
            this.inputChanged = true;
        }
        this.forcesPending |= forcesApplied;
        if (lookX != 0f || lookY != 0f || extraButton1 || extraButton2)
        {
            this.otherInputActive = true;
        }
        // Heartbeat: if untracked input was seen and more than 15 seconds have passed since the
        // last send, a resend is forced even with no tracked change.
        if (this.otherInputActive && (Time.time-0) - this.lastSendTime > 15f)
        {
            this.inputChanged = true;
        }
        // Throttle step. With the last send at 10.0 and a change at 10.05, nothing is sent; the
        // flag stays set and the first call after 10.125 sends. The payload carries the raw axis
        // values, not their signs.
        if (this.inputChanged && (Time.time-0) - this.lastSendTime > 0.125f)
        {
            this.inputChanged = false;
            this.otherInputActive = false;
            this.lastSendTime = (Time.time);
            FriendSaveData inputData = new FriendSaveData(this.PlayerContext.GetPlayerId(), new ShipConfigValues(horizontal, vertical, primaryButton, secondaryButton, lightState), new ToggleState(this.forcesPending));
            this.EventSender.SendEvent(NetworkEvents.NetworkEvent.OnPlayerInputChanged, inputData);
            // The baseline is updated only here, after a send. lastForcesApplied takes this call's
            // value, while the payload carried the accumulated forcesPending, which is then
            // cleared.
            this.lastPrimaryButton = primaryButton;
            this.lastSecondaryButton = secondaryButton;
            this.lastHorizontalSign = horizontalSign;
            this.lastVerticalSign = verticalSign;
            this.lastForcesApplied = forcesApplied;
            this.lastLightState = lightState;
            this.forcesPending = false;
        }
    }
}

/// <summary>
/// Keeps laser trail nodes by ID and, on every tick, advances each node's trail reset and disable
/// countdown.
/// </summary>
internal sealed class LaserTrailEngine : Svelto.ES.INodeEngine<Svelto.ES.INode>, Svelto.Ticker.ITickable
{
    /// <summary>
    /// Keyed by node ID; Dictionary.Add throws if a node with the same ID is added twice.
    /// </summary>
    private Dictionary<int, Simulation.LaserProjectileTrailNode> trailNodes = new Dictionary<int, Simulation.LaserProjectileTrailNode>();

    /// <summary>
    /// Add and Remove must not run from inside this loop, because changing a Dictionary while
    /// enumerating it throws. Null entries are skipped.
    /// </summary>
    void Svelto.Ticker.ITickable.Tick(float fpsCaculation)
    {
        Dictionary<int, Simulation.LaserProjectileTrailNode>.Enumerator enumerator = this.trailNodes.GetEnumerator();
        while (enumerator.MoveNext())
        {
            Simulation.LaserProjectileTrailNode value = enumerator.Current.Value;
            if (value != null)
            {
                this.UpdateTrailReset(value);
                this.UpdateDisableCountdown(value);
            }
        }
    }

    public Type[] AcceptedNodes()
    {
        return new Type[1]
        {
            typeof (Simulation.LaserProjectileTrailNode)
        };
    }

    /// <summary>
    /// Registers the node, subscribes to its reset notification, and flags a trail reset that
    /// UpdateTrailReset carries out over the next ticks.
    /// </summary>
    public void Add(Svelto.ES.INode node)
    {
        if (node is Simulation.LaserProjectileTrailNode)
        {
            Simulation.LaserProjectileTrailNode laserProjectileTrailNode = node as Simulation.LaserProjectileTrailNode;
            this.trailNodes.Add(laserProjectileTrailNode.ID, laserProjectileTrailNode);
            Simulation.IProjectileAliveComponent projectileAliveComponent = laserProjectileTrailNode.projectileAliveComponent;
            projectileAliveComponent.resetProjectile.observers += new Action<Simulation.IProjectileAliveComponent, int>(this.OnResetProjectile);
            laserProjectileTrailNode.trailEffects.trailResetNeeded = true;
        }
    }

    public void Remove(Svelto.ES.INode node)
    {
        if (node is Simulation.LaserProjectileTrailNode)
        {
            Simulation.LaserProjectileTrailNode laserProjectileTrailNode = node as Simulation.LaserProjectileTrailNode;
            this.trailNodes.Remove(laserProjectileTrailNode.ID);
            Simulation.IProjectileAliveComponent projectileAliveComponent = laserProjectileTrailNode.projectileAliveComponent;
            // A new delegate for the same method and instance compares equal, so this removes the
            // handler added in Add.
            projectileAliveComponent.resetProjectile.observers -= new Action<Simulation.IProjectileAliveComponent, int>(this.OnResetProjectile);
        }
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException if nodeId is not registered; otherwise this starts a
    /// one-second disable countdown.
    /// </summary>
    private void OnResetProjectile(Simulation.IProjectileAliveComponent component, int nodeId)
    {
        this.StartDisableCountdown(this.trailNodes[nodeId]);
    }

    /// <summary>
    /// Only deactivates the GameObject; the node stays in trailNodes and keeps being ticked.
    /// </summary>
    private void DisableProjectile(Simulation.LaserProjectileTrailNode node)
    {
        Transform transform = node.transformComponent.Transform;
        transform.gameObject.SetActive(false);
    }

    private void StartDisableCountdown(Simulation.LaserProjectileTrailNode node)
    {
        Simulation.ILaserProjectileTrailEffects trailEffects = node.trailEffects;
        trailEffects.disableCountdown = 1f;
    }

    /// <summary>
    /// Two-tick step: the first tick with the flag set puts time at -1, and the next tick sees -1,
    /// restores defaultTrailTime and clears the flag. If time is already -1, the restore happens on
    /// the first tick.
    /// </summary>
    private void UpdateTrailReset(Simulation.LaserProjectileTrailNode node)
    {
        TrailRenderer trailRenderer = node.trailEffects.trailRenderer;
        if (!node.trailEffects.trailResetNeeded)
        {
            return;
        }
        if (node.trailEffects.trailRenderer.time == -1f)
        {
            trailRenderer.time = node.trailEffects.defaultTrailTime;
            node.trailEffects.trailResetNeeded = false;
        }
        else
        {
            trailRenderer.time = -1f;
        }
    }

    /// <summary>
    /// Subtracts Time.fixedDeltaTime on each tick, whatever the tick argument is. With a
    /// fixedDeltaTime of 0.02, a countdown of 1 reaches zero after about 50 ticks and the
    /// projectile is disabled. After that the guard above stops further decrements.
    /// </summary>
    private void UpdateDisableCountdown(Simulation.LaserProjectileTrailNode node)
    {
        Simulation.ILaserProjectileTrailEffects trailEffects = node.trailEffects;
        if (!(trailEffects.disableCountdown > 0f))
        {
            return;
        }
        trailEffects.disableCountdown -= Time.fixedDeltaTime;
        if (trailEffects.disableCountdown <= 0f)
        {
            this.DisableProjectile(node);
        }
    }
}

/// <summary>
/// Holds a set of ids for each TargetType, created the first time that type is added; lookups use
/// TargetTypeComparer.
/// </summary>
internal sealed class TargetRegistry2
{
    private List<int> targetBuffer = new List<int>();

    private Dictionary<TargetType, HashSet<int>> targetsByType = new Dictionary<TargetType, HashSet<int>>(default(TargetTypeComparer));

    /// <summary>
    /// Adding an id that is already present changes nothing, because of HashSet semantics.
    /// </summary>
    public void AddTarget(TargetType targetType, int targetId)
    {
        if (!this.targetsByType.ContainsKey(targetType))
        {
            this.targetsByType[targetType] = new HashSet<int>();
        }
        this.targetsByType[targetType].Add(targetId);
    }

    /// <summary>
    /// Removing an unknown type or id does nothing; a set that becomes empty stays in the
    /// dictionary.
    /// </summary>
    public void RemoveTarget(TargetType targetType, int targetId)
    {
        if (this.targetsByType.ContainsKey(targetType))
        {
            this.targetsByType[targetType].Remove(targetId);
        }
    }

    /// <summary>
    /// Returns false for a type that was never added, otherwise whether the set holds the id.
    /// </summary>
    public bool ContainsTarget(TargetType targetType, int targetId)
    {
        bool expected = true;
        if (!this.targetsByType.ContainsKey(targetType))
        {
            return false;
        }
        return (this.targetsByType[targetType].Contains(targetId)) == expected;
    }

    public int CountTargets(TargetType targetType)
    {
        if (!this.targetsByType.ContainsKey(targetType))
        {
            return 0;
        }
        return this.targetsByType[targetType].Count;
    }

    /// <summary>
    /// Returns one shared buffer that each call clears and refills, so a list kept from an earlier
    /// call is overwritten. The order follows HashSet enumeration.
    /// </summary>
    public List<int> GetTargets(TargetType targetType)
    {
        this.targetBuffer.Clear();
        if (!this.targetsByType.ContainsKey(targetType))
        {
            return this.targetBuffer;
        }
        this.targetBuffer.AddRange(this.targetsByType[targetType]);
        return this.targetBuffer;
    }
}

/// <summary>
/// Loads the item table: Execute answers from the static CachedGameData when it is filled,
/// otherwise the base request runs and ProcessResponse parses the reply and fills the cache.
/// </summary>
internal sealed class ItemListRequest : MessageServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<PackedDataTable>, IRequestTask, Svelto.Tasks.IAbstractTask
{
    private Action<bool> completionCallback;

    private bool done;

    private float progressValue;

    public ItemListRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700086181))
    {
    }

    public bool isDone
    {
        get
        {
            return this.done;
        }
    }

    private void SetDone(bool value)
    {
        this.done = value;
    }

    public float progress
    {
        get
        {
            return this.progressValue;
        }
    }

    private void SetProgress(float value)
    {
        this.progressValue = value;
    }

    /// <summary>
    /// Callbacks build up as a multicast delegate, and this returns itself for chaining. Register
    /// before Execute, since the cached branch completes inside Execute itself.
    /// </summary>
    public Svelto.Tasks.IAbstractTask OnComplete(Action<bool> onComplete)
    {
        this.completionCallback = (Action<bool>)Delegate.Combine(this.completionCallback, onComplete);
        return this;
    }

    /// <summary>
    /// The answer is kept in the base field failureAnswer, which Execute and NotifySuccess read
    /// back as the success target.
    /// </summary>
    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<PackedDataTable> answer)
    {
        this.failureAnswer = answer;
        return this;
    }

    /// <summary>
    /// Only multipliers is checked to decide whether the cache is filled; the other three lists are
    /// assumed to be set alongside it by ProcessResponse.
    /// </summary>
    public override void Execute()
    {
        if (CachedGameData.multipliers == null)
        {
            base.Execute();
        }
        else
        {
            Svelto.ServiceLayer.IServiceAnswer<PackedDataTable> serviceAnswer = this.failureAnswer as Svelto.ServiceLayer.IServiceAnswer<PackedDataTable>;
            serviceAnswer.succeed(new PackedDataTable(CachedGameData.multipliers, CachedGameData.costs, CachedGameData.names, CachedGameData.unlockedIds));
            this.Complete();
        }
    }

    protected override PlayerEvriVex.Message BuildRequest()
    {
        return PlayerEvriVex.Message.Create(ResourceStrings.Lookup(-700083134));
    }

    /// <summary>
    /// Reply layout: an int count at index 0, then four fields per entry (float, uint, string,
    /// uint). For example, a count of 2 reads indexes 1 to 8. The lists go into the static cache,
    /// so later requests take the cached branch of Execute.
    /// </summary>
    protected override void ProcessResponse(PlayerEvriVex.Message message)
    {
        uint index = 0u;
        int count = message.GetInt(index++);
        List<float> multipliers = new List<float>();
        List<uint> costs = new List<uint>();
        List<string> names = new List<string>();
        List<uint> unlockedIds = new List<uint>();
        for (int i = 0; i < count; i++)
        {
            multipliers.Add(message.GetFloat(index++));
            costs.Add(message.GetUInt(index++));
            names.Add(message.GetString(index++));
            unlockedIds.Add(message.GetUInt(index++));
        }
        CachedGameData.multipliers = multipliers;
        CachedGameData.costs = costs;
        CachedGameData.names = names;
        CachedGameData.unlockedIds = unlockedIds;
        this.successAction = new Action(this.NotifySuccess);
        this.Complete();
    }

    /// <summary>
    /// Marks the task done with progress 1 and calls every registered callback with true; no path
    /// here reports false.
    /// </summary>
    private void Complete()
    {
        this.SetDone(true);
        this.SetProgress(1f);
        if (this.completionCallback != null)
        {
            this.completionCallback(true);
        }
    }

    /// <summary>
    /// Builds a fresh PackedDataTable from the cache; it is skipped when no answer is set or its
    /// succeed is null.
    /// </summary>
    private void NotifySuccess()
    {
        Svelto.ServiceLayer.IServiceAnswer<PackedDataTable> serviceAnswer = this.failureAnswer as Svelto.ServiceLayer.IServiceAnswer<PackedDataTable>;
        if (serviceAnswer != null && serviceAnswer.succeed != null)
        {
            serviceAnswer.succeed(new PackedDataTable(CachedGameData.multipliers, CachedGameData.costs, CachedGameData.names, CachedGameData.unlockedIds));
        }
    }
}

/// <summary>
/// Node that carries a TeleportCamera reference alongside the id from NodeWithID.
/// </summary>
internal sealed class DataNode : Svelto.ES.NodeWithID
{
    public TeleportCamera data;
}

/// <summary>
/// Builds a fixed map of eight string pairs once, in the static constructor; Dictionary.Add throws
/// there if two keys resolve to equal strings. GetStringMap hands out that same instance, so any
/// change a caller makes is seen by all callers.
/// </summary>
internal static class StringLookup
{
    private static Dictionary<string, string> stringMap;

    static StringLookup()
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add(ResourceStrings.Lookup(-700167700), ResourceStrings.Lookup(-700167717));
        dictionary.Add(ResourceStrings.Lookup(-700167887), ResourceStrings.Lookup(-700167913));
        dictionary.Add(ResourceStrings.Lookup(-700167923), ResourceStrings.Lookup(-700167815));
        dictionary.Add(ResourceStrings.Lookup(-700167829), ResourceStrings.Lookup(-700167872));
        dictionary.Add(ResourceStrings.Lookup(-700167513), ResourceStrings.Lookup(-700167533));
        dictionary.Add(ResourceStrings.Lookup(-700167551), ResourceStrings.Lookup(-700167450));
        dictionary.Add(ResourceStrings.Lookup(-700167481), ResourceStrings.Lookup(-700113766));
        dictionary.Add(ResourceStrings.Lookup(-700167629), ResourceStrings.Lookup(-700167640));
        stringMap = dictionary;
    }

    public static Dictionary<string, string> GetStringMap()
    {
        return stringMap;
    }
}

/// <summary>
/// The handler list starts as a shared static no-op delegate, so Notify can invoke it without a
/// null check; listeners are combined after NoOp.
/// </summary>
internal sealed class EventBroadcaster
{
    private Action<string, int> handlers;

    private static Action<string, int> emptyHandler;

    public EventBroadcaster()
    {
        if (emptyHandler == null)
        {
            emptyHandler = new Action<string, int>(NoOp);
        }
        this.handlers = emptyHandler;
    }

    /// <summary>
    /// Synchronized locks the instance while adding or removing. Delegates are immutable, so Notify
    /// invokes whichever list it read at that moment.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddListener(Action<string, int> friendListChanged)
    {
        this.handlers = (Action<string, int>)Delegate.Combine(this.handlers, friendListChanged);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveListener(Action<string, int> friendListChanged)
    {
        this.handlers = (Action<string, int>)Delegate.Remove(this.handlers, friendListChanged);
    }

    /// <summary>
    /// Listeners run in the order they were added; if one throws, the ones after it are not called.
    /// </summary>
    public void Notify(string name, int index)
    {
        this.handlers(name, index);
    }

    private static void NoOp(string name, int index)
    {
    }
}
