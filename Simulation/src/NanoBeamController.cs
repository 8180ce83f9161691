/*
 * Drives the visuals of nano-beam weapons for every node the entity framework adds. Each node is
 * stored by id and given a beam object on its first muzzle location, pooled impact effects,
 * inactive child effects and audio clips. Firing, from the firing observer or the node's shooting
 * component, sets an end time, starts the beam and marks the node active. Each Tick re-raycasts
 * and redraws every active beam, then stops local beams whose time has passed. Stopping runs the
 * injected stop command for locally owned weapons, stops the graphic and drops the node from the
 * active set.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

sealed class NanoBeamController : INodeEngine<INode>, IDependencyAware, IWaitForFrameworkDestruction
    , ITickable
{
    [Inject]
    internal GameObjectPool ObjectPool
    {
        get;
        private set;
    }

    [Inject]
    internal BoardService MachineViewProvider
    {
        get;
        private set;
    }

    [Inject]
    internal TargetRegistry MachineStateProvider
    {
        get;
        private set;
    }

    [Inject]
    internal TargetHierarchyMap MachineIdProvider
    {
        get;
        private set;
    }

    [Inject]
    internal TargetViewRegistry TargetResolver
    {
        get;
        private set;
    }

    [Inject]
    internal ShieldTargetRegistry AllyChecker
    {
        get;
        private set;
    }

    [Inject]
    internal AudioService WeaponEventRegistry
    {
        get;
        private set;
    }

    [Inject]
    public CommandFactory2 DependencyContainer
    {
        get;
        private set;
    }

    /// <summary>
    /// Hooks both observers at construction; OnFrameworkDestroyed removes the same actions.
    /// </summary>
    public NanoBeamController(StopNanoBeamObserver stopNanoBeamObserver, FiringInfoObserver fireWeaponObserver)
    {
        _gameObjectPoolHelper = CreateGameObjectForPool;
        _processNanoBeamStatusObserver = stopNanoBeamObserver;
        _fireWeaponObserver = fireWeaponObserver;

        _processNanoBeamStatusObserver.AddAction(OnBeamHit);
        _fireWeaponObserver.AddAction(OnNanoBeamFired);
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        // Built once and reused by every OnBeamHit; it stays null until dependencies are injected.
        _updateWeaponCharge = DependencyContainer.Build<StopNanoBeamCommand>();
        WeaponEventRegistry.RegisterOnAddToGridOperation(UpdateWeaponCharge);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        _processNanoBeamStatusObserver.RemoveAction(OnBeamHit);
        _fireWeaponObserver.RemoveAction(OnNanoBeamFired);
        WeaponEventRegistry.UnregisterOnAddToGridOperation(UpdateWeaponCharge);
    }

    private GameObject CreateGameObjectForPool()
    {
        return ObjectPool.AddRecycleOnDisableForGameObject(_prefabToInstantiate, true, true);
    }

    /// <summary>
    /// Both arguments are ignored, and every locally owned active beam is stopped. It iterates all
    /// nodes rather than the active set because OnBeamHit removes entries from the active set.
    /// </summary>
    private void UpdateWeaponCharge(int gridId, WeaponSubCategory _)
    {
        foreach (var nanoEffectsNode in _nanoBeamEffectNodesMap.Values)
        {
            var weaponId = nanoEffectsNode.ID;
            if (nanoEffectsNode.ownerComponent.weaponOwnedByMe && _onBeamWeaponFireDict.ContainsKey(weaponId))
            {
                OnBeamHit(weaponId);
            }
        }
    }

    /// <summary>
    /// A destroyed weapon stops its beam whatever the status component holds.
    /// </summary>
    void OnBeamNanoBeamStatus(IWeaponHealthStatusComponent playerHealthStatusComponent, int weaponId)
    {
        // Stop fire
        OnBeamHit(weaponId);
    }

    void OnNanoBeamFired(FiringInfo info)
    {
        OnNanoBeamFiring(info.weaponId);
    }

    void OnBeamNanoBeamFireRequested(IShootingComponent shootingComponent, int i)
    {
        OnNanoBeamFiring(i);
    }

    /// <summary>
    /// Unknown ids are ignored. The end time is now plus cooldown, so firing at time 10.0 with a
    /// 0.5 cooldown ends at 10.5, and firing again refreshes it and restarts the beam. The
    /// ContainsKey check keeps repeated firing from adding a duplicate key.
    /// </summary>
    void OnNanoBeamFiring(int senderId)
    {
        //Start fire
        NanoBeamEffectsNode node;
        if (_nanoBeamEffectNodesMap.TryGetValue(senderId, out node))
        {
            node.beamTimeComponent.endTime = UnityEngine.Time.time + node.weaponCooldownComponent.weaponCooldown;
            DrawBeamForNode(true, false, node);
            if (!_onBeamWeaponFireDict.ContainsKey(senderId))
            {
                _onBeamWeaponFireDict.Add(senderId, _nanoBeamEffectNodesMap[senderId]);
            }
        }
    }

    /// <summary>
    /// The id must be registered because the indexer is used directly. The charge command runs only
    /// for weapons owned by the local player, but the graphic is stopped for every weapon.
    /// </summary>
    void OnBeamHit(int senderId)
    {
        //Stop fire
        NanoBeamEffectsNode node = _nanoBeamEffectNodesMap[senderId];
        if(node.ownerComponent.weaponOwnedByMe)
        {
            // The shared message is overwritten with this weapon's machine id and grid position
            // before each injection.
            _addChargeCommand.SetValues(node.ownerComponent.machineId, node.cubePositionComponent.gridPos);
            _updateWeaponCharge.Inject(_addChargeCommand);
            _updateWeaponCharge.Execute();
        }

        DrawBeamForNode(false, true, node);
        if (_onBeamWeaponFireDict.ContainsKey(senderId))
        {
            _onBeamWeaponFireDict.Remove(senderId);
        }
    }

    /// <summary>
    /// Ids to stop are buffered during enumeration and handled afterwards, because OnBeamHit
    /// removes from the dictionary being enumerated, which would throw.
    /// </summary>
    void ITickable.Tick(float deltaTime)
    {
        var enumerator = _onBeamWeaponFireDict.GetEnumerator();
        while (enumerator.MoveNext())
        {
            UpdateBeam(enumerator.Current.Key);
        }

        int count = _stopBeamBuffer.Count;
        for (int i = 0; i < count; i++)
        {
            OnBeamHit(_stopBeamBuffer[i]);
        }

        _stopBeamBuffer.Clear();
    }

    void UpdateBeam(int senderId)
    {
        NanoBeamEffectsNode node;
        if (_nanoBeamEffectNodesMap.TryGetValue(senderId, out node))
        {
            // Only locally owned beams time out here; other beams keep being redrawn until
            // OnBeamHit is called for them.
            if (node.ownerComponent.weaponOwnedByMe && Time.time > node.beamTimeComponent.endTime)
            {
                _stopBeamBuffer.Add(senderId);
            }
            else
            {
                DrawBeamForNode(false, false, node);
            }
        }
    }

    /// <summary>
    /// The ray starts at the first muzzle location, points along the vertical transform's forward
    /// and is capped at the projectile's max range.
    /// </summary>
    void DrawBeamForNode(bool startBeam, bool stopBeam, NanoBeamEffectsNode node)
    {
        BeamState fireRequest = new BeamState();
        fireRequest.startBeam = startBeam;
        fireRequest.stopBeam = stopBeam;

        ShotRaycaster.RayData rayParams = new ShotRaycaster.RayData();
        rayParams.origin = node.muzzleFlashComponent.muzzleFlashLocations[0].position;
        rayParams.direction = node.weaponRotationTransformsComponent.verticalTransform.forward;
        rayParams.distance = node.projectileRangeComponent.maxRange;

        HitResult hit = new HitResult();
        DoNanoBeamRaycast(node.ownerComponent, ref rayParams, ref hit, ref fireRequest);

        var distance = Vector3.Distance(hit.hitPoint, rayParams.origin);
        // When the raycast reports no hit, hit.hitPoint is not used and the length comes from the
        // distance to the aim point instead.
        if (!fireRequest.hitEnvironment)
        {
            distance = Vector3.Distance(rayParams.origin, node.raycastComponent.weaponRaycast.aimPoint);
        }

        Cube slot = null;
        IWorldGrid suspension = null;

        // A cube is looked up only for hits on player targets that are not the firing machine
        // itself.
        if (fireRequest.hitEnemy && !fireRequest.hitSelf)
        {
            suspension = TargetResolver.GetView(hit.targetType, hit.hitTargetMachineId);
            slot = BoundsCalculator.GetCube(hit.hitInfo.voxel, suspension);
        }

        UpdateBeamState(node, ref fireRequest, hit.normal, distance, slot);
    }

    /// <summary>
    /// The end point is recomputed along the barrel's forward axis, so with a distance of 20 it
    /// lies 20 units straight ahead of the muzzle even if the aim point is off-axis. Start takes
    /// precedence over stop, and with neither set the beam is updated.
    /// </summary>
    void UpdateBeamState(NanoBeamEffectsNode node, ref BeamState fireRequest, Vector3 hitNormal, float distance, Cube slot)
    {

        Vector3 origin = node.muzzleFlashComponent.muzzleFlashLocations[0].position;
        Vector3 hitEnd = origin + node.weaponRotationTransformsComponent.verticalTransform.forward * distance;

        if (fireRequest.startBeam)
        {
            node.nanoGfxControllerComponent.controller.StartBeam(hitEnd, distance, ref fireRequest, hitNormal);
        }
        else if (fireRequest.stopBeam)
        {
            node.nanoGfxControllerComponent.controller.StopBeam();
        }
        else
        {
            node.nanoGfxControllerComponent.controller.UpdateBeam(hitEnd, distance, ref fireRequest, hitNormal);
        }

    }

    void DoNanoBeamRaycast(IWeaponOwnerComponent weapon, ref ShotRaycaster.RayData rayParams, ref HitResult hit, ref BeamState fireRequest)
    {
        // Flags are reset so that a miss reports an environment target with no hits.
        fireRequest.hitEnvironment = false;
        fireRequest.hitAlly = false;
        fireRequest.hitEnemy = false;
        fireRequest.targetType = TargetType.Environment;

        ShotRaycaster.ShotContext args = new ShotRaycaster.ShotContext();

        args.linking = MachineViewProvider;
        args.players = MachineStateProvider;
        args.playerMachineIdProvider = MachineIdProvider;
        args.machineIdLookup = TargetResolver;
        // Enemy-owned weapons pass the team tag and others pass the shield tag. AI-owned weapons
        // set ignoreSelf.
        args.enemyShieldTag = weapon.isEnemy ? ShotRaycaster.TeamTag : ShotRaycaster.ShieldTag;
        args.machineId = weapon.ownerId;
        args.ignoreSelf = weapon.ownedByAi;

        bool hitSomething = ShotRaycaster.Raycast(ref rayParams, ref args, ref hit);

        if (hitSomething)
        {
            // hitEnvironment is set for any hit, including hits on players, so it means something
            // was hit.
            fireRequest.hitEnvironment = true;
            fireRequest.targetType = hit.targetType;
            if (hit.targetType == TargetType.Player)
            {
                fireRequest.hitEnemy = true;
                fireRequest.hitSelf = hit.hitSelf;

                // An ally hit counts only if the ally checker also reports targets for that
                // machine.
                if (hit.hitAlly)
                {
                    fireRequest.hitAlly = AllyChecker.HasTargets(TargetType.Player, hit.hitTargetMachineId);
                }
            }
        }
    }

    /// <summary>
    /// Enemy-owned weapons use the enemy impact prefab. The pooled instance is placed at the
    /// reported hit position and rotation.
    /// </summary>
    void OnBeamEffectHit(IHitSomethingComponent hitSomethingComponent, HitInfo hitInfo)
    {
        NanoBeamEffectsNode nodeHit = _nanoBeamEffectNodesMap[hitInfo.senderId];
        GameObject prefab;

        if (nodeHit.ownerComponent.isEnemy)
        {
            prefab = nodeHit.impactSuccessfulEffect.prefab_E;
        }
        else
        {
            prefab = nodeHit.impactSuccessfulEffect.prefab;
        }

        GameObject gameObject = GetSecondaryEffectGameObject(prefab);
        UpdateBeamGameObjectState(gameObject, hitInfo.hitPos, hitInfo.rotation);
    }

    /// <summary>
    /// _prefabToInstantiate must be set before Use, because the pool calls CreateGameObjectForPool,
    /// which reads that field, whenever it has to make a new instance under this prefab name.
    /// </summary>
    GameObject GetSecondaryEffectGameObject(GameObject prefab)
    {
        _prefabToInstantiate = prefab;
        return ObjectPool.Use(_prefabToInstantiate.name, _gameObjectPoolHelper);
    }

    void UpdateBeamGameObjectState(GameObject gameObject, Vector3 position, Quaternion rotation)
    {
        // Does nothing when the pool yields null.
        if (gameObject != null)
        {
            gameObject.SetActive(true);
            gameObject.transform.position = position;
            gameObject.transform.rotation = rotation;
        }
    }

    void InitialiseBeamForNode(NanoBeamEffectsNode node)
    {
        bool isEnemy = node.ownerComponent.isEnemy;
        _prefabToInstantiate = isEnemy ? node.impactSuccessfulEffect.prefab_E : node.impactSuccessfulEffect.prefab;
        // Two instances of the impact effect are made ahead of time under the prefab name, and the
        // field set above tells the factory which prefab to instantiate.
        ObjectPool.Preallocate(_prefabToInstantiate.name, 2, _gameObjectPoolHelper);

        // instantiate beam
        GameObject nanoBeamGO = GameObjectPool.CreateGameObjectFromPrefab(isEnemy ? node.beamPrefabComponent.beamPrefabEnemy : node.beamPrefabComponent.beamPrefab);
        // Parenting to the muzzle with a zeroed local transform makes the beam follow the weapon.
        nanoBeamGO.transform.parent = node.muzzleFlashComponent.muzzleFlashLocations[0];
        nanoBeamGO.transform.localPosition = Vector3.zero;
        nanoBeamGO.transform.localRotation = Quaternion.identity;
        nanoBeamGO.transform.localScale = Vector3.one;

        // run the startup steps on the script & store reference
        node.nanoGfxControllerComponent.controller = nanoBeamGO.GetComponent<NanoBeamGfxController>();
        node.nanoGfxControllerComponent.controller.MaxRange = node.projectileRangeComponent.maxRange;

        InitialiseBeamEffectsFx(node);
    }

    /// <summary>
    /// Three effects are created inactive under the muzzle, and the audio clips are copied onto the
    /// controller. InitialiseBeamEffects runs last, after every reference is assigned.
    /// </summary>
    void InitialiseBeamEffectsFx(NanoBeamEffectsNode node)
    {
        bool isEnemy = node.ownerComponent.isEnemy;
        Transform muzzleFlashLocation = node.muzzleFlashComponent.muzzleFlashLocations[0];

        GameObject goHitSelfGO = CreateBeamGameObjectFromPrefab(muzzleFlashLocation, node.impactSelfEffect.prefab);
        node.nanoGfxControllerComponent.controller.HitSelfEffect = goHitSelfGO;

        GameObject goHitDustGO = CreateBeamGameObjectFromPrefab(muzzleFlashLocation, node.impactEnvironmentEffect.prefab);
        node.nanoGfxControllerComponent.controller.DustImpactEffect = goHitDustGO;

        GameObject goMuzzleFlashAttackGO = CreateBeamGameObjectFromPrefab(muzzleFlashLocation, isEnemy ? node.muzzleFlashComponent.muzzleFlashPrefabEnemy : node.muzzleFlashComponent.muzzleFlashPrefab);
        node.nanoGfxControllerComponent.controller.MuzzleFlashAttack = goMuzzleFlashAttackGO;

        node.nanoGfxControllerComponent.controller.LaserStart = node.nanoBeamAudioComponent.laserStartAudio;
        node.nanoGfxControllerComponent.controller.LaserEnd = node.nanoBeamAudioComponent.laserEndAudio;
        node.nanoGfxControllerComponent.controller.LaserLoop = node.nanoBeamAudioComponent.laserLoopAudio;
        node.nanoGfxControllerComponent.controller.DisruptorStart = node.nanoBeamAudioComponent.disruptorStartAudio;
        node.nanoGfxControllerComponent.controller.DisruptorEnd = node.nanoBeamAudioComponent.disruptorEndAudio;
        node.nanoGfxControllerComponent.controller.DisruptorLoop = node.nanoBeamAudioComponent.disruptorLoopAudio;

        node.nanoGfxControllerComponent.controller.AudioHitGround = node.nanoBeamAudioComponent.hitGroundAudio;

        // Call subscribed begin beam things
        node.nanoGfxControllerComponent.controller.InitialiseBeamEffects();
    }

    /// <summary>
    /// Returns an inactive child with an identity local transform, so the controller decides when
    /// it shows.
    /// </summary>
    GameObject CreateBeamGameObjectFromPrefab(Transform parent, GameObject prefab)
    {
        GameObject prefabInstantiationResult = GameObjectPool.CreateGameObjectFromPrefab(prefab);

        prefabInstantiationResult.transform.parent = parent;
        prefabInstantiationResult.transform.localPosition = Vector3.zero;
        prefabInstantiationResult.transform.localRotation = Quaternion.identity;
        prefabInstantiationResult.transform.localScale = Vector3.one;
        prefabInstantiationResult.SetActive(false);

        return prefabInstantiationResult;
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(NanoBeamEffectsNode) };
    }

    /// <summary>
    /// The node must be a NanoBeamEffectsNode, the only type AcceptedNodes lists, and a duplicate
    /// id makes Dictionary.Add throw. The node is registered before initialisation and before its
    /// three events are subscribed.
    /// </summary>
    public void Add(INode obj)
    {
        var node = obj as NanoBeamEffectsNode;

        _nanoBeamEffectNodesMap.Add(node.ID, node);
        InitialiseBeamForNode(node);

        node.hitSomethingComponent.hitAlly.observers += OnBeamEffectHit;
        node.shootingComponent.shotIsGoingTobeFired.observers += OnBeamNanoBeamFireRequested;
        node.healthStatusComponent.weaponDestroyed.observers += OnBeamNanoBeamStatus;
    }

    /// <summary>
    /// Unsubscribes the same three handlers and clears the id from both dictionaries. The beam
    /// objects created in Add are not destroyed here.
    /// </summary>
    public void Remove(INode obj)
    {
        NanoBeamEffectsNode node = obj as NanoBeamEffectsNode;

        int idToRemove = node.ID;
        node.hitSomethingComponent.hitAlly.observers -= OnBeamEffectHit;
        node.shootingComponent.shotIsGoingTobeFired.observers -= OnBeamNanoBeamFireRequested;
        node.healthStatusComponent.weaponDestroyed.observers -= OnBeamNanoBeamStatus;
        _nanoBeamEffectNodesMap.Remove(idToRemove);

        if (_onBeamWeaponFireDict.ContainsKey(idToRemove))
        {
            _onBeamWeaponFireDict.Remove(idToRemove);
        }
    }

    /// <summary>
    /// Every registered node by id; OnBeamHit and OnBeamEffectHit index it directly.
    /// </summary>
    readonly Dictionary<int, NanoBeamEffectsNode> _nanoBeamEffectNodesMap = new Dictionary<int, NanoBeamEffectsNode>(100);
    /// <summary>
    /// Nodes whose beam is currently running; Tick redraws each one.
    /// </summary>
    readonly Dictionary<int, NanoBeamEffectsNode> _onBeamWeaponFireDict = new Dictionary<int, NanoBeamEffectsNode>(12);

    /// <summary>
    /// Shared between the pool callers and CreateGameObjectForPool, so it must hold the right
    /// prefab before each pool call.
    /// </summary>
    GameObject _prefabToInstantiate;
    StopNanoBeamCommand _updateWeaponCharge;
    readonly FasterList<int> _stopBeamBuffer = new FasterList<int>(10);

    readonly StopNanoBeamObserver _processNanoBeamStatusObserver;
    readonly FiringInfoObserver _fireWeaponObserver;

    /// <summary>
    /// The factory delegate is created once, so each pool call reuses it instead of converting the
    /// method group again.
    /// </summary>
    readonly Func<GameObject> _gameObjectPoolHelper;
    readonly PlayerPositionMessage _addChargeCommand = new PlayerPositionMessage();
}
