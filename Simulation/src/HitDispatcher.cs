/// <summary>
/// Turns weapon and match events into hit notifications, impact forces, native game events and
/// fired lasers. HitDispatcher resolves owners through the injected registries and only passes on
/// shots whose shooter owner fails the player test and whose target owner is held by the validator.
/// Any exception while resolving or applying such a hit is logged, not thrown. BattleEventCollector
/// builds each payload in its base class's shared builder and sends it only while the base reports
/// its database open. LaserShotEngine tracks shooting nodes by id and answers their creation
/// observers by firing and dispatching after-effects.
/// </summary>
internal sealed class HitDispatcher
{
    private TargetRegistry2 _shotValidator;
    private TargetViewRegistry _hitSubjectLookup;
    private TargetRegistry _playerTargetTest;
    private RigidbodyRegistry _bodyLookup;
    private CubePrefabProvider _aimService;
    private TargetHierarchyMap _targetRegistry;
    private AudioLocator _hitEventBus;
    public HitDispatcher ()
    {
    }
    [Svelto.IoC.Inject]
    internal TargetRegistry2 ShotValidator
    {
        private get
        {
            return _shotValidator;
        }
        set
        {
            _shotValidator = value;
        }
    }
    [Svelto.IoC.Inject]
    internal TargetViewRegistry HitSubjectLookup
    {
        private get
        {
            return _hitSubjectLookup;
        }
        set
        {
            _hitSubjectLookup = value;
        }
    }
    [Svelto.IoC.Inject]
    internal TargetRegistry PlayerTargetTest
    {
        private get
        {
            return _playerTargetTest;
        }
        set
        {
            _playerTargetTest = value;
        }
    }
    [Svelto.IoC.Inject]
    internal RigidbodyRegistry BodyLookup
    {
        private get
        {
            return _bodyLookup;
        }
        set
        {
            _bodyLookup = value;
        }
    }
    [Svelto.IoC.Inject]
    internal CubePrefabProvider AimService
    {
        private get
        {
            return _aimService;
        }
        set
        {
            _aimService = value;
        }
    }
    [Svelto.IoC.Inject]
    internal TargetHierarchyMap TargetRegistry
    {
        private get
        {
            return _targetRegistry;
        }
        set
        {
            _targetRegistry = value;
        }
    }
    [Svelto.IoC.Inject]
    internal AudioLocator HitEventBus
    {
        private get
        {
            return _hitEventBus;
        }
        set
        {
            _hitEventBus = value;
        }
    }
    public void ProcessShot (TargetType targetType, ChunkInfo chunk, bool isHit, WeaponSubCategory subCategory, int shooterId, UnityEngine.Vector3 offset, UnityEngine.Vector3 direction)
    {
        // Shots on chunks that the hierarchy map doesn't hold are dropped before any owner lookup.
        if (!TargetRegistry.Contains(targetType, chunk.Id))
        {
            return;
        }
        // shooterId is mapped to its owner under the Player type, and the player and group tests
        // receive that owner, not the raw id.
        int shooterOwner = TargetRegistry.GetValue(TargetType.Player, shooterId);
        bool shooterIsPlayer = PlayerTargetTest.IsPlayer(TargetType.Player, shooterOwner);
        int targetOwner = TargetRegistry.GetValue(targetType, chunk.Id);
        bool targetUnknown = !ShotValidator.ContainsTarget(targetType, targetOwner);
        // Processing goes on only when the shooter's owner fails the IsPlayer test and the shot
        // validator holds the target's owner.
        if (!shooterIsPlayer && !targetUnknown)
        {
            // The try covers the view lookup, the body lookup and the whole hit, so a failure in
            // any of them is logged and the shot is dropped.
            try
            {
                IWorldGrid grid = HitSubjectLookup.GetView(targetType, chunk.Id);
                UnityEngine.Rigidbody body = BodyLookup.Get(targetType, chunk.Id);
                ApplyHit(chunk, isHit, shooterIsPlayer, subCategory, shooterId, shooterOwner, ref offset, ref direction, grid, body, targetType);
            }
            catch (System.Exception exception)
            {
                Utility.Console.LogException(exception);
            }
        }
    }
    private void ApplyHit (ChunkInfo chunk, bool isHit, bool shooterIsPlayer, WeaponSubCategory subCategory, int shooterId, int shooterOwner, ref UnityEngine.Vector3 offset, ref UnityEngine.Vector3 direction, IWorldGrid grid, UnityEngine.Rigidbody body, TargetType targetType)
    {
        // A null placement leaves hasOwner false; otherwise it is true only while the owning
        // part's health is above zero.
        PlacementInfo placement = grid.GetChunkData(chunk.Position);
        bool hasOwner = false;
        if (placement != null)
        {
            hasOwner = placement.GetOwner().health > 0;
        }
        UnityEngine.Rigidbody targetBody = BodyLookup.Get(targetType, chunk.Id);
        // The world hit point is the chunk position converted to body-local space, rotated by the
        // body, moved to the body's position, then shifted by offset. With the body at (10, 0, 0)
        // and no rotation, a local point of (1, 2, 0) and an offset of (0, 0, 0.5) give (11, 2,
        // 0.5).
        UnityEngine.Vector3 hitPosition = targetBody.position + targetBody.rotation * VoxelMath.ToWorldPosition(chunk.Position, targetType) + offset;
        UnityEngine.Quaternion hitRotation = UnityEngine.Quaternion.LookRotation(direction);
        // The hit counts as an enemy hit when the shooter's owner is outside the player's group.
        bool isEnemy = !PlayerTargetTest.IsSameGroupAsPlayer(TargetType.Player, shooterOwner);
        Simulation.HitInfo hitInfo = new Simulation.HitInfo(targetType, subCategory, isEnemy, true, false, hitPosition, hitRotation, direction, hasOwner, isHit, shooterIsPlayer, false, targetBody);
        // hitInfo goes out before any force is applied, so listeners see the body as it stood
        // before the impact.
        HitEventBus.Dispatch(ref hitInfo);
        if (isHit)
        {
            // The force points against the shot direction; misses apply no force at all.
            ApplyImpactForce(targetBody, -direction, hitPosition);
        }
    }
    private void ApplyImpactForce (UnityEngine.Rigidbody body, UnityEngine.Vector3 force, UnityEngine.Vector3 position)
    {
        // The force's own magnitude is passed alongside it, so a unit direction gives a magnitude
        // of 1.
        ApplyImpactForceToRigidBodyCommand command = new ApplyImpactForceToRigidBodyCommand(body, force, force.magnitude, position);
        command.Execute();
    }
}
internal sealed class BattleEventCollector : OWRunTimeDataCollector
{
    private ISaveService _eventSource;
    public BattleEventCollector ()
    {
    }
    [Svelto.IoC.Inject]
    internal ISaveService EventSource
    {
        get
        {
            return _eventSource;
        }
        set
        {
            _eventSource = value;
        }
    }
    /// <summary>
    /// Calls base first, then adds the battle-left and new-leader handlers; UnregisterFromEvents
    /// mirrors this in the same order.
    /// </summary>
    protected override void RegisterToEvents ()
    {
        base.RegisterToEvents();
        battleLeftObserver.AddAction(new System.Action(OnBattleLeft));
        EventSource.NewLeader += new System.Action<int>(OnPlayerEvent);
    }
    protected override void UnregisterFromEvents ()
    {
        base.UnregisterFromEvents();
        battleLeftObserver.RemoveAction(new System.Action(OnBattleLeft));
        EventSource.NewLeader -= new System.Action<int>(OnPlayerEvent);
    }
    private void OnPlayerEvent (int playerId)
    {
        string eventName;
        string[] parts;
        // Ids failing the IsPlayer test get a longer payload that includes the player's name;
        // either branch adds the match time in seconds.
        if (!PlayerRegistry.IsPlayer(TargetType.Player, playerId))
        {
            eventName = ResourceStrings.Lookup(-700076989);
            parts = new string[]{ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700076633), ResourceStrings.Lookup(-700117507), PlayerNames.GetName(playerId), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTimeSec().ToString(), ResourceStrings.Lookup(-700067367)};
        }
        else
        {
            eventName = ResourceStrings.Lookup(-700076656);
            parts = new string[]{ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTimeSec().ToString(), ResourceStrings.Lookup(-700067367)};
        }
        // When the database isn't open, the strings are still built but nothing is sent.
        if (_databaseOpened)
        {
            // Setting Length to 0 empties the builder shared with the base class so no earlier
            // payload leaks in; parts are joined with no separator.
            OWRunTimeDataCollector._builder.Length = 0;
            for (int index = 0; index < parts.Length; index++)
            {
                OWRunTimeDataCollector._builder.Append(parts[index]);
            }
            OWGameEvents.OwGameEventsDllWrapper.OwGameEvent gameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
            // Name and data both pass through RoundTripUtf8 before the event goes to the native
            // trigger with the gateway's handle.
            gameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
            gameEvent.SetData(GameObjectUtils.RoundTripUtf8(OWRunTimeDataCollector._builder.ToString()));
            OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref gameEvent);
        }
    }
    private void OnBattleLeft ()
    {
        string eventName = ResourceStrings.Lookup(-700076971);
        string[] parts = new string[]{ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTimeSec().ToString(), ResourceStrings.Lookup(-700067367)};
        if (_databaseOpened)
        {
            // Same reset-and-join as in OnPlayerEvent, using the shorter payload that holds only
            // the match time.
            OWRunTimeDataCollector._builder.Length = 0;
            for (int index = 0; index < parts.Length; index++)
            {
                OWRunTimeDataCollector._builder.Append(parts[index]);
            }
            OWGameEvents.OwGameEventsDllWrapper.OwGameEvent gameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
            gameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
            gameEvent.SetData(GameObjectUtils.RoundTripUtf8(OWRunTimeDataCollector._builder.ToString()));
            OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref gameEvent);
        }
    }
    protected override void HandleOnPlayerHealthChanged (int shooterId, int targetId, int delta, TargetType targetType)
    {
        bool shooterIsPlayer = PlayerRegistry.IsPlayer(TargetType.Player, shooterId);
        bool targetIsPlayer = PlayerRegistry.IsPlayer(TargetType.Player, targetId);
        // The builder is cleared on every change, but only a negative delta reaches
        // HandleDamagingCase; a delta of 0 or above sends nothing here.
        OWRunTimeDataCollector._builder.Length = 0;
        if (delta < 0)
        {
            HandleDamagingCase(shooterId, targetId, delta, shooterIsPlayer, targetIsPlayer);
        }
    }
}
internal sealed class LaserShotEngine : Svelto.ES.INodeEngine<Svelto.ES.INode>, Svelto.ES.IEngine, Svelto.ES.INodeEngine
{
    private Simulation.WeaponFiredObservable _weaponFiredObservable;
    private ProjectileSpawner _shotDirector;
    private System.Collections.Generic.Dictionary<int, Simulation.LaserWeaponShootingNode> _nodes = new System.Collections.Generic.Dictionary<int, Simulation.LaserWeaponShootingNode>();
    public LaserShotEngine (Simulation.WeaponFiredObservable weaponFiredObservable)
    {
        _weaponFiredObservable = weaponFiredObservable;
    }
    [Svelto.IoC.Inject]
    internal ProjectileSpawner ShotDirector
    {
        get
        {
            return _shotDirector;
        }
        private set
        {
            _shotDirector = value;
        }
    }
    public System.Type[] AcceptedNodes ()
    {
        // Only LaserWeaponShootingNode is accepted, so the casts in Add and Remove rely on that
        // type.
        return new System.Type[]{typeof(Simulation.LaserWeaponShootingNode)};
    }
    public void Add (Svelto.ES.INode node)
    {
        Simulation.LaserWeaponShootingNode shootingNode = node as Simulation.LaserWeaponShootingNode;
        shootingNode.projectileCreationComponent.createProjectile.observers += new System.Action<Simulation.IProjectileCreationComponent, int>(OnCreateProjectile);
        // Dictionary.Add throws on a repeated ID, so a node must be removed before it is added
        // again.
        _nodes.Add(shootingNode.ID, shootingNode);
    }
    public void Remove (Svelto.ES.INode node)
    {
        Simulation.LaserWeaponShootingNode shootingNode = node as Simulation.LaserWeaponShootingNode;
        // Detaching the observer as well as dropping the entry keeps removed nodes from calling
        // into this engine.
        shootingNode.projectileCreationComponent.createProjectile.observers -= new System.Action<Simulation.IProjectileCreationComponent, int>(OnCreateProjectile);
        _nodes.Remove(shootingNode.ID);
    }
    private void OnCreateProjectile (Simulation.IProjectileCreationComponent creation, int weaponId)
    {
        Simulation.LaserWeaponShootingNode node;
        // The weapon id from the observer must match a tracked node ID; requests from untracked
        // weapons do nothing.
        if (_nodes.TryGetValue(weaponId, out node))
        {
            UnityEngine.Vector3 origin = WeaponAimHelper.GetPrimaryMuzzlePosition(node.muzzleFlashComponent);
            UnityEngine.Vector3 direction = creation.launchDirection;
            // The laser starts at the primary muzzle and follows the launch direction taken from
            // the creation component.
            ShotDirector.FireLaser(node, ref origin, ref direction);
            node.afterEffectsComponent.applyRecoil.Dispatch(ref weaponId);
            node.afterEffectsComponent.applyCamShake.Dispatch(ref weaponId);
            node.afterEffectsComponent.playMuzzleFlash.Dispatch(ref weaponId);
            node.afterEffectsComponent.playFiringSound.Dispatch(ref weaponId);
            // Only weapons flagged as owned by me report their fire cost, and only after the four
            // after-effect signals have been dispatched.
            if (node.weaponOwner.weaponOwnedByMe)
            {
                float fireCost = node.weaponFireCostComponent.weaponFireCost;
                _weaponFiredObservable.Dispatch(ref fireCost);
            }
        }
    }
}
