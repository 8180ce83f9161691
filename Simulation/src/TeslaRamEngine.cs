/*
 * Drives tesla ram weapons. Collision and trigger callbacks on each ram choose one target machine
 * and keep, per ram ID in _collidedUnitCount, the target colliders the ram touches. Every physics
 * tick resets each ram's pose and, for an active ram whose target still validates, dispatches
 * fire-pressed for its owner. When a shot is then signalled for a ram with a contact entry, the
 * engine raycasts to the stored hit point, damages the cubes it finds, routes the damage to a
 * command chosen by target type and plays hit effects. When the local player owns the weapon, it
 * also shakes the camera and dispatches the fire cost.
 */
using Svelto.ES;
using Simulation;
using UnityEngine;
using System.Collections.Generic;
using System;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Ticker;

sealed class TeslaRamEngine : INodeEngine<INode>, IDependencyAware, IWaitForFrameworkDestruction, IPhysicallyTickable
{
    public TeslaRamEngine(WeaponFiredObservable onWeaponFired, FirePressedObservable onFirePressed,
        FiringInfoObserver coroutineStartOnFire)
    {
        _onFirePressed = onFirePressed;
        _onWeaponFired = onWeaponFired;
        _coroutineStartOnFire = coroutineStartOnFire;
        // Subscribed for the engine's whole life and removed only in OnFrameworkDestroyed.
        _coroutineStartOnFire.AddAction(OnFired);
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        // The three damage commands are built once here and reused for every hit, so no shot may
        // reach ApplyIndividualProjectileDamages before injection.
        _callSinkExecutableBuilder = Container.Build<FireWeaponCommand>();
        _bulletStationCallSinkExecutableBuilder = Container.Build<FireWeaponAtBaseCommand>();
        _fusionTowerCallSinkExecutableBuilder = Container.Build<FusionTowerDamageCommand>();

        // Add subscribes OnPlayerDisconnected again for every ram and Remove unsubscribes once per
        // ram, on top of this subscription.
        TeslaCallbacks.SubscribeOwnerChanged(OnPlayerDisconnected);
        PlayerEvents.AddWeaponSubCategoryEnabledListener(OnWeaponSubCategoryEnables);
        PlayerEvents.AddWeaponSubCategoryDisabledListener(OnWeaponSubCategoryDisables);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        TeslaCallbacks.UnsubscribeOwnerChanged(OnPlayerDisconnected);
        PlayerEvents.RemoveWeaponSubCategoryEnabledListener(OnWeaponSubCategoryEnables);
        PlayerEvents.RemoveWeaponSubCategoryDisabledListener(OnWeaponSubCategoryDisables);
        _coroutineStartOnFire.RemoveAction(OnFired);
    }

    void IPhysicallyTickable.PhysicsTick(float time)
    {
        foreach (KeyValuePair<int, TeslaRamNode> kvp in _nodes)
        {
            TeslaRamNode node = kvp.Value;
            ITransformComponent transform = node.transformComponent;
            IInitialTeslaPositionComponent initialPositionComp = node.teslaPosComponent;
            Transform teslaTransform = transform.Transform;
            // Every ram, active or not, is snapped back to its initial local position and rotation
            // each tick before any other check.
            teslaTransform.localPosition = initialPositionComp.initialPosition;
            teslaTransform.localRotation = initialPositionComp.initialRotation;

            if (node.weaponActiveComponent.active == false)
            {
                continue;
            }

            ITeslaTargetComponent targetComp = node.teslaTargetComponent;

            if (targetComp.hasTarget)
            {
                // A target that the validator no longer holds is dropped together with its contact
                // list, so the ram stops firing at it.
                if (TargetValidator.ContainsTarget(targetComp.targetType, targetComp.playerId) == false)
                {
                    targetComp.hasTarget = false;
                    _collidedUnitCount.Remove(node.ID);
                    continue;
                }

                // Copied to a local because Dispatch takes the value by ref.
                int machineId = node.weaponOwnerComponent.machineId;
                // Only rams touching a valid target request fire; the damage itself happens later,
                // when the shot is signalled back through OnFired or OnWeaponFired.
                _onFirePressed.Dispatch(ref machineId);
            }
        }
    }

    public Type[] AcceptedNodes()
    {
        return new[] {typeof(TeslaRamNode)};
    }

    public void Add(INode node)
    {
        if (node is TeslaRamNode)
        {
            TeslaRamNode teslaRamNode = node as TeslaRamNode;
            // Keyed by node ID; adding a ram whose ID is already present throws from
            // Dictionary.Add.
            _nodes.Add(teslaRamNode.ID, teslaRamNode);

            ICollisionComponent collisionComponent = teslaRamNode.collisionComponent;
            collisionComponent.onCollisionEnter.observers += OnCollisionEnter;
            collisionComponent.onCollisionExit.observers += OnCollisionExit;
            collisionComponent.onTriggerEnter.observers += OnTriggerEnter;
            collisionComponent.onTriggerExit.observers += OnTriggerExit;
            // Lets the collision callbacks, which receive only the collision component, find their
            // ram.
            _idCollisionToNodeMapping.Add(collisionComponent, teslaRamNode);

            teslaRamNode.shootingComponent.shotIsGoingTobeFired.observers += OnWeaponFired;
            TeslaCallbacks.SubscribeOwnerChanged(OnPlayerDisconnected);
        }
    }

    public void Remove(INode node)
    {
        if (node is TeslaRamNode)
        {
            TeslaRamNode teslaRamNode = node as TeslaRamNode;
            _nodes.Remove(teslaRamNode.ID);
            // Clears any contact entry so a removed ram can no longer be fired through OnFired.
            _collidedUnitCount.Remove(teslaRamNode.ID);

            ICollisionComponent collisionComponent = teslaRamNode.collisionComponent;
            collisionComponent.onCollisionEnter.observers -= OnCollisionEnter;
            collisionComponent.onCollisionExit.observers -= OnCollisionExit;
            collisionComponent.onTriggerEnter.observers -= OnTriggerEnter;
            collisionComponent.onTriggerExit.observers -= OnTriggerExit;
            _idCollisionToNodeMapping.Remove(collisionComponent);

            teslaRamNode.shootingComponent.shotIsGoingTobeFired.observers -= OnWeaponFired;
            TeslaCallbacks.UnsubscribeOwnerChanged(OnPlayerDisconnected);
        }
    }

    private void OnFired(FiringInfo weaponFiredInfo)
    {
        // The weapon id doubles as the key into _nodes; fire signals for rams without a contact
        // entry are ignored.
        if (_collidedUnitCount.ContainsKey(weaponFiredInfo.weaponId))
        {
            OnWeaponFired(_nodes[weaponFiredInfo.weaponId]);
        }
    }

    private void OnWeaponFired(IShootingComponent playerComp, int weaponId)
    {
        if (_collidedUnitCount.ContainsKey(weaponId))
        {
            OnWeaponFired(_nodes[weaponId]);
        }
    }

    /// <summary>
    /// Re-checks the target at the moment of the shot; if it has vanished since the last tick, the
    /// target and contacts are cleared instead of hitting.
    /// </summary>
    private void OnWeaponFired(TeslaRamNode node)
    {
        ITeslaTargetComponent targetComp = node.teslaTargetComponent;

        if (TargetValidator.ContainsTarget(targetComp.targetType, targetComp.playerId))
        {
            OnTargetFound(node, targetComp);
        }
        else
        {
            targetComp.hasTarget = false;
            _collidedUnitCount.Remove(node.ID);
        }
    }

    private void OnTargetFound(TeslaRamNode node, ITeslaTargetComponent teslaTarget)
    {
        Transform nodeTransform = node.transformComponent.Transform;
        IWeaponOwnerComponent playerComp = node.weaponOwnerComponent;
        IWorldGrid team = TargetCatalogue.GetView(teslaTarget.targetType, teslaTarget.machineId);
        Rigidbody targetRigidbody = RigidbodyLookup.Get(teslaTarget.targetType, teslaTarget.machineId);

        // Not normalised; its length is the distance from the ram to the stored hit point.
        Vector3 directionOfHit = teslaTarget.hitPoint - nodeTransform.position;

        Cube colliderDamageable = GetColliderDamageableFromRaycast(nodeTransform.position,
            teslaTarget.hitPoint, targetRigidbody, team,
            directionOfHit, teslaTarget.targetType);

        // No cube on the ray means no damage, no effects and no fire cost for this shot.
        if (colliderDamageable == null)
        {
            return;
        }

        ApplyDamage(node, teslaTarget.machineId, colliderDamageable, teslaTarget.hitPoint, team,
            targetRigidbody, teslaTarget.targetType);

        // The friendly-fire flag is set when the target's player ID equals the weapon owner's ID.
        PlayKineticImpactEffects(node, nodeTransform.position, Quaternion.identity, teslaTarget.targetType,
            teslaTarget.playerId == playerComp.ownerId,
            playerComp.weaponOwnedByMe, targetRigidbody);


        // Camera shake, the fire-cost dispatch and the aim notification happen only on the machine
        // that owns the weapon.
        if (playerComp.weaponOwnedByMe)
        {
            ShakeCamera(node.cameraShakeComponent);
            float weaponFireCost = node.weaponFireCostComponent.weaponFireCost;
            _onWeaponFired.Dispatch(ref weaponFireCost);
            WeaponCostService.NotifyAim(false, true);
        }
    }

    private void ApplyDamage(TeslaRamNode node, int targetMachineId, Cube damageList,
        Vector3 hitPositionInScene, IWorldGrid team, Rigidbody targetRigidbody, TargetType targetType)
    {
        var damageStats = node.damageStatsComponent;
        var posComp = node.cubePositionComponent;

        // Returns the damaged cubes with an int for each; FindParentSafeCubes then fills
        // damageInfos with chunk info built from them.
        Dictionary<Cube, int> damagedColliders = DamageCalculator
            .ApplyDamageToCubes(damageList, damageStats.damage, damageStats, team, targetRigidbody,
                targetType);

        List<ChunkInfo> damageInfos = new List<ChunkInfo>();
        DamageCalculator.FindParentSafeCubes(targetMachineId, damagedColliders, ref damageInfos, targetType, team);

        // A hit that yields no chunk info sends no damage command.
        if (damageInfos.Count > 0)
        {
            // The single DamageData instance is refilled on every hit and passed to the command,
            // so its contents always belong to the latest shot.
            _individualProjectileDamages.Fill(
                posComp.position,
                hitPositionInScene,
                Vector3.zero, Vector3.zero,
                node.weaponOwnerComponent.machineId,
                node.weaponSubCategory.weaponSubCategory,
                damageInfos,
                MachineRegistry.GetElapsedSeconds());

            ApplyIndividualProjectileDamages(targetType, _individualProjectileDamages);
        }
    }

    private void ApplyIndividualProjectileDamages(TargetType targetType, DamageData damages)
    {
        // Only player, team base and fusion tower targets send damage; any other target type is
        // dropped here without a message.
        if (targetType == TargetType.Player)
        {
            _callSinkExecutableBuilder.Inject(damages).Execute();
        }
        else if (targetType == TargetType.TeamBase)
        {
            _bulletStationCallSinkExecutableBuilder.Inject(damages).Execute();
        }
        else if (targetType == TargetType.FusionTower)
        {
            _fusionTowerCallSinkExecutableBuilder.Inject(damages).Execute();
        }
    }

    private void OnTriggerEnter(ICollisionComponent node, Collider other)
    {
        TeslaRamNode teslaRamNode = _idCollisionToNodeMapping[node];

        // Trigger entries are ignored while the weapon is inactive or when the other object is on
        // the player collision layer.
        if (teslaRamNode.weaponActiveComponent.active == false)
        {
            return;
        }

        if (other.gameObject.layer == PhysicsLayers.GO_PLAYERCOLLISION)
        {
            return;
        }

        Vector3 hitPosition;
        // Triggers give no contact point, so the other collider's position is used as the hit
        // point.
        hitPosition = other.transform.position;

        OnCollisionOrTriggerEnter(teslaRamNode, other, hitPosition);
    }

    private void OnTriggerExit(ICollisionComponent node, Collider other)
    {
        TeslaRamNode teslaRamNode = _idCollisionToNodeMapping[node];
        // Exit handling runs even for an inactive ram, so contacts gathered while it was active
        // are still released.
        OnCollisionOrTriggerExit(teslaRamNode, other);
        int nodeId = teslaRamNode.ID;
        // The exit effect event fires on every trigger exit, whether or not the collider was a
        // target.
        teslaRamNode.effectComponent.triggerExit.Dispatch(ref nodeId);
    }

    private void OnCollisionOrTriggerEnter(TeslaRamNode teslaRamNode, Collider other, Vector3 hitPosition)
    {
        TargetType targetType = TargetRules.LayerToTargetType(other.gameObject.layer);

        if (targetType == TargetType.Environment)
        {
            // Environment hits store no target; the hit point is moved to the point on the
            // collider's bounds closest to the ram, for the environment effect.
            hitPosition = other.ClosestPointOnBounds(teslaRamNode.transformComponent.Transform.position);
            OnEnvironmentHit(teslaRamNode.hitSomethingComponent, teslaRamNode.ID, hitPosition);
            return;
        }

        if (TargetRules.IsMachine(targetType) == false)
        {
            return;
        }

        // Continues only when CheckIfCollidedWithFriendly returns true, and fills targetMachineId
        // for the checks below.
        if (CheckIfCollidedWithFriendly(other, targetType, out int targetMachineId,
                teslaRamNode.weaponOwnerComponent.ownedByAi) == false)
        {
            return;
        }

        ITeslaTargetComponent targetComp = teslaRamNode.teslaTargetComponent;
        // Exactly one of this block and the next runs, as their conditions are complementary; this
        // one starts a target or adds a collider of the current one. For example, with target
        // machine 5 and collider A, entering collider B of machine 5 gives the list A, B.
        if (targetComp.hasTarget == false || targetComp.machineId == targetMachineId)
        {
            if (_collidedUnitCount.ContainsKey(teslaRamNode.ID) == false)
            {
                _collidedUnitCount[teslaRamNode.ID] = new List<Collider>();
            }

            _collidedUnitCount[teslaRamNode.ID].Add(other);

            targetComp.hasTarget = true;
            targetComp.playerId = PlayerIdResolver.GetValue(targetType, targetMachineId);
            targetComp.machineId = targetMachineId;
            targetComp.targetType = targetType;
            targetComp.hitObjectTransform = other.transform;
            targetComp.hitPoint = hitPosition;
        }

        // Switches to a different machine. The collider is appended to the existing list, so
        // colliders of the previous target stay in it until they exit; for example, entering
        // collider C of machine 7 gives the list A, B, C and target 7.
        if (targetComp.hasTarget && targetComp.machineId != targetMachineId)
        {
            if (_collidedUnitCount.ContainsKey(teslaRamNode.ID) == false)
            {
                _collidedUnitCount[teslaRamNode.ID] = new List<Collider>();
            }

            _collidedUnitCount[teslaRamNode.ID].Add(other);

            targetComp.playerId = PlayerIdResolver.GetValue(targetType, targetMachineId);
            targetComp.machineId = targetMachineId;
            targetComp.targetType = targetType;
            targetComp.hitObjectTransform = other.transform;
            targetComp.hitPoint = hitPosition;
        }

        if (targetComp.hasTarget && targetComp.machineId == targetMachineId)
        {
            targetComp.hitObjectTransform = other.transform;
            targetComp.hitPoint = hitPosition;
        }
    }

    private void OnCollisionOrTriggerExit(TeslaRamNode teslaRamNode, Collider other)
    {
        TargetType targetType = TargetRules.LayerToTargetType(other.gameObject.layer);

        // Only machine targets matter; environment and other types have no contact entry to
        // update.
        if (targetType != TargetType.Environment && TargetRules.IsMachine(targetType))
        {
            ITeslaTargetComponent targetComp = teslaRamNode.teslaTargetComponent;

            if (targetComp.hasTarget)
            {
                // Only colliders of the current target machine are removed; with the list A, B,
                // exiting A leaves B and the target, and exiting B then clears both.
                if (CheckIfCollidedWithFriendly(other, targetType, out int machineId,
                        teslaRamNode.weaponOwnerComponent.ownedByAi) &&
                    targetComp.machineId == machineId)
                {
                    _collidedUnitCount[teslaRamNode.ID].Remove(other);

                    if (_collidedUnitCount[teslaRamNode.ID].Count <= 0)
                    {
                        targetComp.hasTarget = false;
                        _collidedUnitCount.Remove(teslaRamNode.ID);
                    }
                }
            }
        }
    }

    private void OnCollisionEnter(ICollisionComponent node, Collision other)
    {
        TeslaRamNode teslaRamNode = _idCollisionToNodeMapping[node];

        if (teslaRamNode.weaponActiveComponent.active == false)
        {
            return;
        }

        // Uses the first contact point as the hit point, where trigger entries use the collider's
        // position instead.
        OnCollisionOrTriggerEnter(teslaRamNode, other.collider, other.contacts[0].point);
    }

    private void OnCollisionExit(ICollisionComponent node, Collision other)
    {
        TeslaRamNode teslaRamNode = _idCollisionToNodeMapping[node];
        OnCollisionOrTriggerExit(teslaRamNode, other.collider);
        int nodeId = teslaRamNode.ID;
        teslaRamNode.effectComponent.collisionExit.Dispatch(ref nodeId);
    }

    /****  Helper functions ****/

    private Cube GetColliderDamageableFromRaycast(Vector3 start, Vector3 end, Rigidbody ignoredRigidbody,
        IWorldGrid team, Vector3 shootDirection, TargetType targetType)
    {
        // The query and the one-slot result array are reused across shots, so only the first hit
        // is read.
        _hitQuery.Initialize(end, ignoredRigidbody, start,
            shootDirection, 10f, team, targetType, null);

        if (HitCollector.CollectHits(_hitQuery, _hitResultsList) > 0)
        {
            // Looks up the cube that owns the first hit's voxel in the target's grid.
            return BoundsCalculator.GetCube(_hitResultsList[0].hitInfo.voxel, team);
        }

        return null;
    }

    private void PlayKineticImpactEffects(TeslaRamNode node, Vector3 position, Quaternion rotation,
        TargetType targetType,
        bool isFriendlyFireHit, bool weaponOwnedByMe, Rigidbody hitRigidbody)
    {
        HitInfo hitInfo = new HitInfo(targetType, node.weaponSubCategory.weaponSubCategory,
            node.weaponOwnerComponent.isEnemy, true, false,
            position, rotation, Vector3.up, false,
            isFriendlyFireHit, weaponOwnedByMe, hitRigidbody != null, null);

        // Base and tower hits raise hitProtonium as well as the hitEnemy event that every target
        // raises.
        if ((targetType == TargetType.TeamBase || targetType == TargetType.FusionTower))
        {
            node.hitSomethingComponent.hitProtonium.Dispatch(ref hitInfo);
        }

        node.hitSomethingComponent.hitEnemy.Dispatch(ref hitInfo);
    }

    private void OnEnvironmentHit(IHitSomethingComponent hitSomethingComponent, int shooterId, Vector3 contactPoint)
    {
        // Uses the ram's ID as the shooter ID, with a fixed up normal.
        HitInfo hitInfo = new HitInfo(shooterId, contactPoint, Quaternion.identity, Vector3.up);
        hitSomethingComponent.hitEnvironment.Dispatch(ref hitInfo);
    }

    private void OnPlayerDisconnected(int playerId, int machineId)
    {
        // With no ram in contact, no target can be stale, so the node scan is skipped.
        if (_collidedUnitCount.Count <= 0)
        {
            return;
        }

        foreach (var kvp in _nodes)
        {
            var compo = kvp.Value.teslaTargetComponent;
            // Clears every ram aimed at the given player, so firing stops on the next tick.
            if (compo.hasTarget && compo.playerId == playerId)
            {
                compo.hasTarget = false;
                _collidedUnitCount.Remove(kvp.Key);
            }
        }
    }

    /// <summary>
    /// Handles the enabled event. Each of the machine's rams is switched on if its own subcategory
    /// matches the one given, and off otherwise.
    /// </summary>
    private void OnWeaponSubCategoryEnables(int machineId, WeaponSubCategory subCategory)
    {
        foreach (var kvp in _nodes)
        {
            TeslaRamNode effectComponent = kvp.Value;
            if (effectComponent.weaponOwnerComponent.machineId == machineId)
            {
                var effect = effectComponent.effectComponent;
                var rectID = effectComponent.ID;

                if (subCategory == effectComponent.weaponSubCategory.weaponSubCategory)
                {
                    effect.teslaEnabled.Dispatch(ref rectID);
                }
                else
                {
                    effect.teslaDisabled.Dispatch(ref rectID);
                }
            }
        }
    }

    /// <summary>
    /// Handles the disabled event: the machine's rams of the subcategory given are switched off.
    /// </summary>
    private void OnWeaponSubCategoryDisables(int machineId, WeaponSubCategory subCategory)
    {
        foreach (var kvp in _nodes)
        {
            TeslaRamNode effectComponent = kvp.Value;
            if (effectComponent.weaponOwnerComponent.machineId == machineId && subCategory == effectComponent.weaponSubCategory.weaponSubCategory)
            {
                var rectID = effectComponent.ID;
                effectComponent.effectComponent.teslaDisabled.Dispatch(ref rectID);
            }
        }
    }

    /// <summary>
    /// Returns true when the collision may be used as a target, and always outputs the root
    /// object's machine ID. A team base passes when its player is not in the player group. For an
    /// AI owner, a target passes when it is a player; for any other owner, it passes when it is not
    /// in the player's group.
    /// </summary>
    private bool CheckIfCollidedWithFriendly(Collider other, TargetType targetType, out int machineId, bool ownedByAi)
    {
        GameObject physicalGameObject = GameObjectUtils.GetRootObject(other.transform);
        machineId = TeamResolver.GetMachineId(targetType, physicalGameObject);
        int playerId = PlayerIdResolver.GetValue(targetType, machineId);

        if (targetType == TargetType.TeamBase)
        {
            return TargetAllowance.IsPlayerGroup(playerId) == false;
        }

        if (ownedByAi)
        {
            return TargetAllowance.IsPlayer(targetType, playerId);
        }
        else
        {
            return TargetAllowance.IsSameGroupAsPlayer(targetType, playerId) == false;
        }
    }

    private void ShakeCamera(ICameraShakeComponent shakeComponent)
    {
        CameraShake cameraShake = shakeComponent.cameraShake;
        if (cameraShake != null)
        {
            // Duration is clamped to 0 through 10.1 and magnitude to 0 through 15, so a duration
            // of 12 and a magnitude of -2 become 10.1 and 0.
            float shakeSeconds = Mathf.Clamp(shakeComponent.cameraShakeDuration, 0, 10.1f);
            float shakeMagnitude = Mathf.Clamp(shakeComponent.cameraShakeMagnitude, 0, 15);
            cameraShake.StartShake(shakeSeconds, shakeMagnitude);
        }
    }

    FirePressedObservable _onFirePressed;
    WeaponFiredObservable _onWeaponFired;
    FiringInfoObserver _coroutineStartOnFire;

    FireWeaponCommand _callSinkExecutableBuilder;
    FireWeaponAtBaseCommand _bulletStationCallSinkExecutableBuilder;
    FusionTowerDamageCommand _fusionTowerCallSinkExecutableBuilder;

    Dictionary<int, TeslaRamNode> _nodes = new Dictionary<int, TeslaRamNode>();
    Dictionary<ICollisionComponent, TeslaRamNode> _idCollisionToNodeMapping = new Dictionary<ICollisionComponent, TeslaRamNode>();
    /// <summary>
    /// Maps a ram ID to the target colliders the ram is touching. An entry is created when a ram
    /// takes a target and removed wherever that target is cleared, and the fire handlers act only
    /// on rams that have one.
    /// </summary>
    Dictionary<int, List<Collider>> _collidedUnitCount = new Dictionary<int, List<Collider>>();

    HitCollector.HitQuery _hitQuery = new HitCollector.HitQuery();
    HitResult[] _hitResultsList = new HitResult[1];
    DamageData _individualProjectileDamages = new DamageData();

    [Inject]
    internal CallbackRegistry DamageCalculator { get; private set; }

    [Inject]
    internal BoardService TeamResolver { get; private set; }

    [Inject]
    internal TargetHierarchyMap PlayerIdResolver { get; private set; }

    [Inject]
    internal TargetRegistry TargetAllowance { get; private set; }

    [Inject]
    internal TargetViewRegistry TargetCatalogue { get; private set; }

    [Inject]
    internal RigidbodyRegistry RigidbodyLookup { get; private set; }

    /// <summary>
    /// Used only in OnDependenciesInjected to build the three damage commands.
    /// </summary>
    [Inject]
    internal CommandFactory2 Container { get; private set; }

    [Inject]
    internal TargetRegistry2 TargetValidator { get; private set; }

    [Inject]
    internal EntityEventHub TeslaCallbacks { private get; set; }

    [Inject]
    internal AudioService PlayerEvents { get; set; }

    [Inject]
    internal CrosshairController2 WeaponCostService { get; set; }
}
