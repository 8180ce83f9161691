/// <summary>
/// Runs the local player's lock-on for RocketLauncher and Seeker weapons. Selecting such a weapon
/// loads range, timings and cone from its first node and turns targeting on. Each tick then casts a
/// ray from the screen centre and starts a lock on an enemy player it hits, or on one inside the
/// cone when loose lock is set. It keeps a locked cube on that player and raises lockStage from 1
/// to 3 while the lock holds. Stage changes go to the crosshair writer, the notification command
/// and the observable. Weapon signals, flagged cube changes and lost targets release the lock.
/// </summary>
internal sealed class LockOnEngine : Svelto.ES.INodeEngine<Svelto.ES.INode>, IDependencyAware, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ES.IEngine, Svelto.ES.INodeEngine, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase {
    private int ownerId;
    private WeaponCategory weaponCategory;
    private int machineId;
    private bool isTargeting;
    /// <summary>
    /// 0 means no lock and 1 is set when a lock starts; MaintainLock never raises it past 3, the
    /// full lock.
    /// </summary>
    private int lockStage;
    private int targetPlayerId;
    private HitCollector.HitQuery hitQuery = new HitCollector.HitQuery();
    /// <summary>
    /// -1 while nothing is locked; ReleaseLock resets it, and the destroyed-cube recovery in
    /// UpdateLockOn only runs when it is 0 or more.
    /// </summary>
    private int targetMachineId = -1;
    private Cube lockedCube;
    private UnityEngine.Rigidbody targetRigidbody;
    private float range;
    private float lockTime;
    private float changeLockTime;
    private float fullLockReleaseTime;
    private bool isLooseLock;
    private bool notifyTargetOfLock;
    private float lockOnConeDot;
    private bool hasTarget;
    /// <summary>
    /// Time after which MaintainLock may raise lockStage again; steps are spaced by half of
    /// lockTime.
    /// </summary>
    private float nextStageTime;
    /// <summary>
    /// Grace deadline that lets a full lock survive leaving the cone; StartLock sets it to 0, so
    /// only a lock that reached stage 3 gets grace.
    /// </summary>
    private float releaseTime;
    /// <summary>
    /// Machine the player is aiming at while a target change is pending; isChangingTarget and
    /// changeTargetTime go with it.
    /// </summary>
    private int pendingTargetId;
    private bool isChangingTarget;
    private float changeTargetTime;
    /// <summary>
    /// Computed once when the engine is built, from the screen size at that moment.
    /// </summary>
    private UnityEngine.Vector3 screenCenter = new UnityEngine.Vector3(UnityEngine.Screen.width * 0.5f, UnityEngine.Screen.height * 0.5f, 0f);
    private System.Collections.Generic.Dictionary<int, Simulation.LockOnTargetNode> nodesById;
    /// <summary>
    /// Lock nodes owned by this player, grouped by sub-category; OnWeaponSelected reads its
    /// parameters from the first node of a group.
    /// </summary>
    private System.Collections.Generic.Dictionary<WeaponSubCategory, System.Collections.Generic.List<Simulation.LockOnTargetNode>> nodesBySubCategory = new System.Collections.Generic.Dictionary<WeaponSubCategory, System.Collections.Generic.List<Simulation.LockOnTargetNode>>(24);
    private LockOnNotificationCommand notificationCommand;
    private WeaponSubCategory currentSubCategory;
    private Simulation.LockOnStateObservable lockOnStateObservable;
    private WeaponDestroyedSignal weaponDestroyedSignal;
    private WeaponSubCategoryObserver subCategoryObserver;
    /// <summary>
    /// Scratch list for FindTargetInCone, kept sorted by descending dot and cleared after each
    /// search.
    /// </summary>
    private Svelto.DataStructures.FasterList<LockOnEngine.ConeCandidate> candidates = new Svelto.DataStructures.FasterList<LockOnEngine.ConeCandidate>(12);
    public LockOnEngine(Simulation.LockOnStateObservable observable, WeaponDestroyedSignal destroyedSignal, WeaponSubCategoryObserver observer) {
        lockOnStateObservable = observable;
        weaponDestroyedSignal = destroyedSignal;
        // OnFrameworkDestroyed removes these with new delegates, which compare equal because they
        // wrap the same instance methods.
        weaponDestroyedSignal.AddAction(new System.Action<WeaponSubCategory>(OnWeaponDestroyed));
        subCategoryObserver = observer;
        subCategoryObserver.AddAction(new System.Action<WeaponSubCategory>(OnWeaponRestored));
    }
    void IDependencyAware.OnDependenciesInjected() {
        // nodesById exists only after injection, so Add and Remove depend on this having run
        // first.
        nodesById = new System.Collections.Generic.Dictionary<int, Simulation.LockOnTargetNode>();
        notificationCommand = NodeFactory.Build<LockOnNotificationCommand>();
        WeaponSelectionBroadcaster.AddWeaponSelectedListener(new System.Action<int, WeaponSubCategory>(OnWeaponSelected));
        LockOnNodeSource.SubscribeEntitiesAddedFlagged(new System.Action<int, Svelto.DataStructures.FasterList<Cube>, bool>(OnCubesChanged));
    }
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        WeaponSelectionBroadcaster.RemoveWeaponSelectedListener(new System.Action<int, WeaponSubCategory>(OnWeaponSelected));
        weaponDestroyedSignal.RemoveAction(new System.Action<WeaponSubCategory>(OnWeaponDestroyed));
        subCategoryObserver.RemoveAction(new System.Action<WeaponSubCategory>(OnWeaponRestored));
        LockOnNodeSource.UnsubscribeEntitiesAddedFlagged(new System.Action<int, Svelto.DataStructures.FasterList<Cube>, bool>(OnCubesChanged));
    }
    void Svelto.Ticker.ITickable.Tick(float deltaTime) {
        // Ticks do nothing until a lock-on weapon is selected or restored.
        if (isTargeting) {
            UpdateLockOn();
        }
    }
    [Svelto.IoC.Inject]
    internal BoardService TargetIdResolver { private get; set; }
    [Svelto.IoC.Inject]
    internal TargetHierarchyMap TargetEntityProvider { private get; set; }
    [Svelto.IoC.Inject]
    internal TargetRegistry TargetTracker { private get; set; }
    [Svelto.IoC.Inject]
    internal CrosshairController2 LockOnStateWriter { private get; set; }
    [Svelto.IoC.Inject]
    internal CommandFactory2 NodeFactory { private get; set; }
    [Svelto.IoC.Inject]
    internal AudioService WeaponSelectionBroadcaster { private get; set; }
    [Svelto.IoC.Inject]
    internal ComponentAssignService TargetingRules { private get; set; }
    [Svelto.IoC.Inject]
    internal TargetViewRegistry NodeLookup { private get; set; }
    [Svelto.IoC.Inject]
    internal TargetRegistry2 TargetValidator { private get; set; }
    [Svelto.IoC.Inject]
    internal RigidbodyRegistry RigidbodyProvider { private get; set; }
    [Svelto.IoC.Inject]
    internal EntityEventHub LockOnNodeSource { private get; set; }
    private void OnCubesChanged(int id, Svelto.DataStructures.FasterList<Cube> cubes, bool flagged) {
        // Any flagged change drops the current lock; the id and cube list are not consulted.
        if (flagged && hasTarget) {
            ReleaseLock();
        }
    }
    private void OnWeaponDestroyed(WeaponSubCategory subCategory) {
        // Reacts only when the destroyed and the current sub-category are both RocketLauncher or
        // both Seeker.
        if (currentSubCategory != null && (subCategory.weaponCategory == WeaponCategory.RocketLauncher && currentSubCategory.weaponCategory == WeaponCategory.RocketLauncher || subCategory.weaponCategory == WeaponCategory.Seeker && currentSubCategory.weaponCategory == WeaponCategory.Seeker)) {
            isTargeting = false;
            // The flags are cleared before ReleaseLock, which clears them again and publishes
            // stage 0.
            hasTarget = isChangingTarget = false;
            if (lockStage > 0) {
                ReleaseLock();
            }
        }
    }
    private void OnWeaponRestored(WeaponSubCategory subCategory) {
        if (currentSubCategory != null) {
            if (currentSubCategory.weaponCategory == WeaponCategory.RocketLauncher && subCategory.weaponCategory == WeaponCategory.RocketLauncher || currentSubCategory.weaponCategory == WeaponCategory.Seeker && subCategory.weaponCategory == WeaponCategory.Seeker) {
                // Targeting resumes with the parameters loaded by the last OnWeaponSelected;
                // nothing is reloaded here.
                isTargeting = true;
            }
        }
    }
    public System.Type[] AcceptedNodes() {
        return new System.Type[]{typeof(Simulation.LockOnTargetNode)};
    }
    public void Add(Svelto.ES.INode obj) {
        Simulation.LockOnTargetNode node = obj as Simulation.LockOnTargetNode;
        // Nodes of other owners are ignored; ownerId and machineId take the values of the latest
        // owned node.
        if (node.owner.weaponOwnedByMe) {
            nodesById[node.ID] = node;
            ownerId = node.owner.ownerId;
            machineId = node.owner.machineId;
            System.Collections.Generic.List<Simulation.LockOnTargetNode> nodes;
            if (!nodesBySubCategory.TryGetValue(node.weaponSubCategory.weaponSubCategory, out nodes)) {
                nodesBySubCategory[node.weaponSubCategory.weaponSubCategory] = nodes = new System.Collections.Generic.List<Simulation.LockOnTargetNode>();
            }
            nodes.Add(node);
        }
    }
    public void Remove(Svelto.ES.INode obj) {
        Simulation.LockOnTargetNode node = obj as Simulation.LockOnTargetNode;
        if (node.owner.weaponOwnedByMe) {
            nodesById.Remove(node.ID);
            // Expects the sub-category list that Add created for this node.
            nodesBySubCategory[node.weaponSubCategory.weaponSubCategory].Remove(node);
        }
    }
    private void UpdateLockOn() {
        bool hasHit;
        int hitTargetId, hitMachineId, hitPlayerId;
        System.Collections.Generic.HashSet<Cube> cubes;
        UnityEngine.Transform hitTransform;
        IWorldGrid grid;
        UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(screenCenter);
        System.Collections.Generic.HashSet<Cube>.Enumerator enumerator;
        UnityEngine.RaycastHit hit;
        // One ray from the screen centre, up to range on the lock-on mask, serves both acquiring
        // and keeping a lock this tick.
        hasHit = UnityEngine.Physics.Raycast(ray.origin, ray.direction, out hit, range, PhysicsLayers.LockOnMask);
        if (!hasTarget) {
            // A hit on a teammate neither locks nor falls through to the cone search, which runs
            // only when the ray misses or hits a non-player.
            if (hasHit && TargetRules.LayerToTargetType(hit.collider.gameObject.layer) == TargetType.Player) {
                hitTransform = hit.collider.gameObject.transform;
                hitMachineId = GetMachineId(hitTransform);
                hitPlayerId = TargetEntityProvider.GetValue(TargetType.Player, hitMachineId);
                // Only players outside this player's group can be locked.
                if (!TargetTracker.IsSameGroupAsPlayer(TargetType.Player, hitPlayerId)) {
                    StartLock(hitPlayerId, hitMachineId, ref hit, ref ray);
                }
            } else if (isLooseLock) {
                FindTargetInCone();
            }
        } else if (!TargetValidator.ContainsTarget(TargetType.Player, targetPlayerId)) {
            ReleaseLock();
        } else {
            // When the locked cube is gone, any cube still pending in the target's grid takes its
            // place, and an empty set releases the lock; either way the tick returns without
            // calling MaintainLock.
            if (lockedCube == null || lockedCube.IsDestroyed()) {
                if (targetMachineId >= 0) {
                    grid = NodeLookup.GetView(TargetType.Player, targetMachineId);
                    cubes = grid.GetPendingEntities();
                    enumerator = cubes.GetEnumerator();
                    if (cubes.Count > 0 && enumerator.MoveNext()) {
                        lockedCube = enumerator.Current;
                        LockOnStateWriter.SetPosition(targetRigidbody.worldCenterOfMass);
                    } else {
                        ReleaseLock();
                    }
                    return;
                }
            }
            // Target switching is only considered while MaintainLock kept the lock and the centre
            // ray hit something.
            if (MaintainLock(hasHit, ref hit, ref ray) && hasHit) {
                if (TargetRules.LayerToTargetType(hit.collider.gameObject.layer) == TargetType.Player) {
                    hitTargetId = GetMachineId(hit.collider.gameObject.transform);
                    if (hitTargetId != targetMachineId) {
                        // Aiming at another machine starts a timer, and looking at a different
                        // machine restarts it; staying on the same one until the deadline releases
                        // the lock so a later tick can lock the new one. With changeLockTime 0.5
                        // and first aim at t=10, the release comes at or after 10.5.
                        if (!isChangingTarget || pendingTargetId != hitTargetId) {
                            isChangingTarget = true;
                            changeTargetTime = UnityEngine.Time.time + changeLockTime;
                            pendingTargetId = hitTargetId;
                        } else if (UnityEngine.Time.time >= changeTargetTime) {
                            ReleaseLock();
                        }
                    }
                } else {
                    // Hitting a non-player cancels a pending change; hitting the current target
                    // leaves it pending.
                    isChangingTarget = false;
                }
            }
        }
    }
    /// <summary>
    /// Looks for an enemy near the view direction; it is called only under loose lock when the
    /// centre ray found no player.
    /// </summary>
    private void FindTargetInCone() {
        int candidateIndex, targetIndex, rayIndex;
        float dot;
        System.Collections.Generic.List<int> otherTargets = TargetTracker.GetOtherTargets(TargetType.Player);
        int playerId;
        UnityEngine.Vector3 direction;
        bool append;
        int hitMachineId, hitPlayerId;
        UnityEngine.Vector3 origin, forward;
        int storedMachineId;
        UnityEngine.Rigidbody body;
        LockOnEngine.ConeCandidate candidate;
        TargetType hitType;
        UnityEngine.Transform hitTransform;
        UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(screenCenter);
        origin = ray.origin;
        forward = ray.direction.normalized;
        for (targetIndex = 0; targetIndex < otherTargets.Count; targetIndex++) {
            playerId = otherTargets[targetIndex];
            if (TargetValidator.ContainsTarget(TargetType.Player, playerId)) {
                // Each registered other player's rigidbody centre of mass gives a direction from
                // the camera; its dot with the view direction must exceed lockOnConeDot.
                storedMachineId = TargetEntityProvider.GetStored(TargetType.Player, playerId);
                body = RigidbodyProvider.Get(TargetType.Player, storedMachineId);
                direction = (body.worldCenterOfMass - origin).normalized;
                dot = UnityEngine.Vector3.Dot(forward, direction);
                if (dot > lockOnConeDot) {
                    candidate = new LockOnEngine.ConeCandidate(direction, dot);
                    append = true;
                    // Insertion keeps candidates in descending dot order, with equal dots in
                    // arrival order; dots 0.95, 0.99 and 0.97 with a threshold of 0.9 end as 0.99,
                    // 0.97, 0.95.
                    for (candidateIndex = 0; candidateIndex < candidates.Count; candidateIndex++) {
                        if (candidates[candidateIndex].dot < dot) {
                            candidates.Insert(candidateIndex, candidate);
                            append = false;
                            break;
                        }
                    }
                    if (append) {
                        candidates.Add(candidate);
                    }
                }
            }
        }
        if (candidates.Count > 0) {
            for (rayIndex = 0; rayIndex < candidates.Count; rayIndex++) {
                UnityEngine.RaycastHit hit;
                // Rays follow the candidates from the most central; whatever enemy player a ray
                // actually hits is locked, which may differ from the candidate that gave the
                // direction.
                if (UnityEngine.Physics.Raycast(ray.origin, candidates[rayIndex].direction, out hit, range, PhysicsLayers.LockOnMask)) {
                    hitType = TargetRules.LayerToTargetType(hit.collider.gameObject.layer);
                    if (hitType == TargetType.Player) {
                        hitTransform = hit.collider.gameObject.transform;
                        hitMachineId = GetMachineId(hitTransform);
                        hitPlayerId = TargetEntityProvider.GetValue(TargetType.Player, hitMachineId);
                        if (!TargetTracker.IsSameGroupAsPlayer(TargetType.Player, hitPlayerId)) {
                            StartLock(hitPlayerId, hitMachineId, ref hit, ref ray);
                            // The search stops at the first enemy hit even when StartLock finds no
                            // cube to lock.
                            break;
                        }
                    }
                }
            }
            candidates.Clear();
        }
    }
    /// <summary>
    /// Returns true while the lock is kept, updating lockedCube and the crosshair; otherwise
    /// releases the lock and returns false.
    /// </summary>
    private bool MaintainLock(bool hasHit, ref UnityEngine.RaycastHit hit, ref UnityEngine.Ray ray) {
        bool isBlocked = false;
        bool hitLockedTarget = false;
        float dot = 1f;
        if (hasHit && TargetRules.LayerToTargetType(hit.collider.gameObject.layer) == TargetType.Player) {
            int hitMachineId = GetMachineId(hit.collider.gameObject.transform);
            Cube cube;
            // A direct hit on the locked machine counts only if a cube can be resolved at the hit
            // point, and that cube becomes the locked cube.
            if (hitMachineId == targetMachineId && TryGetHitCube(ref hit, ref ray, hitMachineId, out cube)) {
                lockedCube = cube;
                targetRigidbody = hit.collider.attachedRigidbody;
                hitLockedTarget = true;
            }
        }
        if (!hitLockedTarget) {
            UnityEngine.Ray centerRay = UnityEngine.Camera.main.ScreenPointToRay(screenCenter);
            UnityEngine.Vector3 toTarget;
            UnityEngine.RaycastHit blockingHit;
            TargetType blockingType;
            int blockingMachineId;
            // Without a direct hit the test is whether the locked cube lies inside the cone around
            // the view direction.
            toTarget = (GetLockedCubeWorldPosition() - centerRay.origin).normalized;
            dot = UnityEngine.Vector3.Dot(centerRay.direction.normalized, toTarget);
            // A target on ExcludedLockLayer skips the occlusion ray and is never blocked;
            // otherwise anything but the target machine on the line to the cube blocks it.
            if (targetRigidbody.gameObject.layer != PhysicsLayers.ExcludedLockLayer && UnityEngine.Physics.Raycast(centerRay.origin, toTarget, out blockingHit, range, PhysicsLayers.LockOnMask)) {
                blockingType = TargetRules.LayerToTargetType(blockingHit.collider.gameObject.layer);
                if (blockingType == TargetType.Player) {
                    blockingMachineId = GetMachineId(blockingHit.collider.gameObject.transform);
                    if (blockingMachineId != targetMachineId) {
                        isBlocked = true;
                    }
                } else {
                    isBlocked = true;
                }
            }
        }
        LockOnStateWriter.SetPosition(targetRigidbody.worldCenterOfMass);
        // A direct hit keeps the lock outright; otherwise the lock needs a clear line and the cube
        // inside the cone.
        if (hitLockedTarget || !isBlocked && dot > lockOnConeDot) {
            // Stages advance once per half lockTime; with lockTime 2, a lock started at t=0
            // reaches stage 2 after t=1 and stage 3 after about t=2, depending on tick timing.
            if (lockStage < 3 && UnityEngine.Time.time > nextStageTime) {
                nextStageTime = UnityEngine.Time.time + lockTime / 2f;
                lockStage++;
                LockOnStateWriter.SetIndex(lockStage);
                NotifyLockState();
            }
            if (lockStage == 3) {
                // Refreshed on every held tick at stage 3, so the grace period counts from the
                // last tick the target was held.
                releaseTime = UnityEngine.Time.time + fullLockReleaseTime;
            }
            return true;
        }
        // Grace applies only when nothing blocks the line; a blocked target is released even
        // within it.
        if (!isBlocked && UnityEngine.Time.time < releaseTime) {
            return true;
        }
        ReleaseLock();
        return false;
    }
    private void StartLock(int playerId, int hitMachineId, ref UnityEngine.RaycastHit hit, ref UnityEngine.Ray ray) {
        Cube cube;
        // Nothing changes unless a cube is found at the hit point.
        if (TryGetHitCube(ref hit, ref ray, hitMachineId, out cube)) {
            lockedCube = cube;
            targetPlayerId = playerId;
            targetMachineId = hitMachineId;
            targetRigidbody = hit.collider.attachedRigidbody;
            nextStageTime = UnityEngine.Time.time + lockTime / 2f;
            releaseTime = 0f;
            hasTarget = true;
            lockStage = 1;
            NotifyLockState();
            // The crosshair starts on the hit cube; later ticks move it to the target's centre of
            // mass.
            LockOnStateWriter.SetPosition(GetLockedCubeWorldPosition());
            LockOnStateWriter.SetIndex(lockStage);
        }
    }
    private void ReleaseLock() {
        // targetPlayerId is left as it was, so the stage 0 notification still names the previous
        // target.
        hasTarget = isChangingTarget = false;
        lockStage = 0;
        targetMachineId = -1;
        LockOnStateWriter.SetIndex(lockStage);
        NotifyLockState();
    }
    private void NotifyLockState() {
        // The command goes out for stages 1 and 2 only when notifyTargetOfLock is set, while full
        // lock and release are always sent; the observable receives every change.
        if (notifyTargetOfLock || lockStage == 3 || lockStage == 0) {
            WeaponLoadout loadout = new WeaponLoadout(ownerId, targetPlayerId, lockStage, weaponCategory);
            notificationCommand.Inject(loadout);
            notificationCommand.Execute();
        }
        Simulation.LockOnData data = new Simulation.LockOnData(ownerId, targetPlayerId, targetMachineId, lockStage == 3);
        lockOnStateObservable.Dispatch(ref data);
    }
    private void OnWeaponSelected(int selectedMachineId, WeaponSubCategory subCategory) {
        // Only selections for this player's machine count, and only once it owns lock nodes.
        if (selectedMachineId == machineId && nodesById.Count > 0) {
            System.Collections.Generic.List<Simulation.LockOnTargetNode> nodes;
            Simulation.LockOnTargetNode node;
            Simulation.ILockOnTargetingParametersComponent lockOn;
            hasTarget = isChangingTarget = false;
            if (lockStage > 0) {
                ReleaseLock();
            }
            currentSubCategory = subCategory;
            weaponCategory = subCategory.weaponCategory;
            if (weaponCategory == WeaponCategory.RocketLauncher || weaponCategory == WeaponCategory.Seeker) {
                // If no node group exists for a lock-on sub-category, isTargeting keeps its
                // previous value.
                if (nodesBySubCategory.TryGetValue(subCategory, out nodes)) {
                    node = nodes[0];
                    lockOn = node.lockOn;
                    range = node.range.maxRange;
                    lockTime = lockOn.lockTime;
                    changeLockTime = lockOn.changeLockTime;
                    lockOnConeDot = lockOn.lockOnConeDot;
                    fullLockReleaseTime = lockOn.fullLockReleaseTime;
                    isLooseLock = lockOn.isLooseLock;
                    notifyTargetOfLock = lockOn.notifyTargetOfLock;
                    isTargeting = true;
                }
            } else {
                isTargeting = false;
            }
        }
    }
    private int GetMachineId(UnityEngine.Transform hitTransform) {
        UnityEngine.GameObject root = GameObjectUtils.GetRootObject(hitTransform);
        return TargetIdResolver.GetTargetId(TargetType.Player, root);
    }
    private bool TryGetHitCube(ref UnityEngine.RaycastHit hit, ref UnityEngine.Ray ray, int targetId, out Cube cube) {
        IWorldGrid grid = NodeLookup.GetView(TargetType.Player, targetId);
        UnityEngine.Rigidbody body = RigidbodyProvider.Get(TargetType.Player, targetId);
        // The shared query is reinitialised with the hit point, the target's rigidbody and grid,
        // and no voxel filter.
        hitQuery.Initialize(hit.point, body, ray.origin, ray.direction, range, grid, TargetType.Player, default(System.Nullable<Byte3>));
        // Only the first hit is collected; the chunk owner of its voxel becomes the cube.
        HitResult[] results = new HitResult[1];
        int hitCount = HitCollector.CollectHits(hitQuery, results);
        if (hitCount > 0) {
            cube = grid.GetChunkData(results[0].hitInfo.voxel).GetOwner();
            return true;
        }
        cube = null;
        return false;
    }
    private UnityEngine.Vector3 GetLockedCubeWorldPosition() {
        // Rotates the cube's grid position into world space and offsets it by the target
        // rigidbody's position.
        UnityEngine.Vector3 position = targetRigidbody.position + targetRigidbody.rotation * VoxelMath.ToWorldPosition(lockedCube.gridPosition, TargetType.Player);
        return position;
    }
    /// <summary>
    /// Direction and view dot of one cone candidate.
    /// </summary>
    private struct ConeCandidate {
        public UnityEngine.Vector3 direction;
        public float dot;
        public ConeCandidate(UnityEngine.Vector3 direction, float dot) {
            this.direction = direction;
            this.dot = dot;
        }
    }
}
