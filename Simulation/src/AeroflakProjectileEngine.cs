/*
 * Moves aeroflak projectiles along straight lines each tick and resolves their hits. Add registers
 * a node and builds its ShotRaycaster context. Tick walks every registered node through
 * UpdatePosition, which tests the path first with an overlap sphere against airborne rigidbodies
 * and then with a ray, and moves the transform only when nothing was hit. A hit leads to direct
 * damage on a grounded target, splash damage on an airborne one, or a miss notification, and each
 * of these ends in ResetProjectile. Damage goes out through commands built from EngineFactory once
 * dependencies are injected, and the end of each tick deactivates every queued projectile object.
 */
using System.Collections.Generic;
using System;
using Simulation;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class AeroflakProjectileEngine : INodeEngine<INode>, IDependencyAware, ITickable
{
    /// <summary>
    /// These commands are built in OnDependenciesInjected and stay null before it, so hit handling
    /// needs injection to have finished.
    /// </summary>
    FireMissCommand fireMissCommand;
    FireWeaponCommand fireWeaponCommand;
    FireWeaponAtBaseCommand fireWeaponAtBaseCommand;
    FusionTowerDamageCommand fusionTowerDamageCommand;

    /// <summary>
    /// Holds the bodies already examined in the current sphere cast, so a body with several
    /// colliders inside the sphere is tested once; TrySphereCast clears it at the start of each
    /// call.
    /// </summary>
    HashSet<Rigidbody> hitTargets = new HashSet<Rigidbody>();
    /// <summary>
    /// These are reused buffers: each hit refills the same message and damage instances before
    /// passing them to a command.
    /// </summary>
    FireShotMessage fireShotMessage = new FireShotMessage();
    DamageData damageData = new DamageData();
    /// <summary>
    /// Lists the IDs whose GameObjects PerformClientHousekeeping deactivates at the end of the
    /// tick; Add and ResetProjectile append to it, and it is cleared every tick.
    /// </summary>
    FasterList<int> activeProjectiles = new FasterList<int>();
    /// <summary>
    /// Registered nodes and their ShotRaycaster contexts are both keyed by node ID; Add fills both
    /// dictionaries and Remove drops from both.
    /// </summary>
    Dictionary<int, AeroflakProjectileNode> nodeDictionary = new Dictionary<int, AeroflakProjectileNode>();
    Dictionary<int, ShotRaycaster.ShotContext> projectileAdds = new Dictionary<int, ShotRaycaster.ShotContext>();
    /// <summary>
    /// GetHitResult and ProcessHits share this output list and each clears it, so a returned list
    /// is valid only until the next of those calls.
    /// </summary>
    List<ChunkInfo> hitChunks = new List<ChunkInfo>(20);
    /// <summary>
    /// Holds the closest cube per enemy machine from the latest FindProximityTargets call, keyed by
    /// machine ID.
    /// </summary>
    Dictionary<int, ProximityTarget> proximityTargets = new Dictionary<int, ProximityTarget>(4);
    /// <summary>
    /// This height is passed to HasGroundBelow; a body with ground within it counts as grounded and
    /// takes a direct hit instead of splash.
    /// </summary>
    float groundCheckDistance = 1f;

    void IDependencyAware.OnDependenciesInjected()
    {
        // EngineFactory is an injected property, so the commands can only be built here, after
        // injection.
        fireWeaponCommand = EngineFactory.Build<FireWeaponCommand>();
        fireWeaponAtBaseCommand = EngineFactory.Build<FireWeaponAtBaseCommand>();
        fusionTowerDamageCommand = EngineFactory.Build<FusionTowerDamageCommand>();
        fireMissCommand = EngineFactory.Build<FireMissCommand>();
    }

    void ITickable.Tick(float deltaSec)
    {
        // A node is advanced only when a shot context exists for its ID.
        foreach (KeyValuePair<int, AeroflakProjectileNode> keyValuePair in nodeDictionary)
        {
            if (projectileAdds.ContainsKey(keyValuePair.Key))
            {
                ShotRaycaster.ShotContext projectileAdd = projectileAdds[keyValuePair.Key];
                UpdatePosition(keyValuePair.Value, ref projectileAdd);
            }
        }

        // Housekeeping runs after all moves, so objects reset during this tick are deactivated in
        // the same tick.
        PerformClientHousekeeping();
    }

    [Inject]
    public TargetViewRegistry TargetLookup { get; private set; }

    [Inject]
    public RigidbodyRegistry RigidbodyLookup { get; private set; }

    [Inject]
    public BoardService TargetIdLookup { get; private set; }

    [Inject]
    public TargetHierarchyMap TeamResolver { get; private set; }

    [Inject]
    public TargetRegistry FactionRelations { get; private set; }

    [Inject]
    public CallbackRegistry DamageCalculator { get; private set; }

    [Inject]
    public CommandFactory2 EngineFactory { get; private set; }

    [Inject]
    public GameObjectPool ProjectilePool { get; private set; }

    [Inject]
    public ApplicationEvents ShieldResolver { get; private set; }

    /// <summary>
    /// Declares AeroflakProjectileNode as the single node type this engine takes.
    /// </summary>
    public System.Type[] AcceptedNodes()
    {
        return new System.Type[1] {
            typeof(AeroflakProjectileNode)
        };
    }
    public void Add(INode node)
    {
        // A node of any other type makes the cast null and the next line throws, and a repeated ID
        // makes Dictionary.Add throw.
        var castedNode = node as AeroflakProjectileNode;

        this.nodeDictionary.Add(castedNode.ID, castedNode);
        // Because the new ID is queued here, the next housekeeping pass deactivates its
        // GameObject.
        this.activeProjectiles.Add(castedNode.ID);

        var projectileOwner = castedNode.projectileOwnerComponent;

        var projectileAdd = new ShotRaycaster.ShotContext();
        projectileAdd.linking = TargetIdLookup;
        projectileAdd.players = FactionRelations;
        projectileAdd.playerMachineIdProvider = TeamResolver;
        projectileAdd.machineIdLookup = TargetLookup;
        // Enemy-owned shots use TeamTag and all others use ShieldTag, the same tag that Setup
        // passes in TryStandardRaycast.
        projectileAdd.enemyShieldTag = !projectileOwner.isEnemy ? ShotRaycaster.ShieldTag : ShotRaycaster.TeamTag;
        projectileAdd.machineId = projectileOwner.ownerId;
        projectileAdd.ignoreSelf = projectileOwner.isAi;
        this.projectileAdds.Add(castedNode.ID, projectileAdd);
    }
    public void Remove(INode node)
    {
        var castedNode = node as AeroflakProjectileNode;
        this.nodeDictionary.Remove(castedNode.ID);
        this.projectileAdds.Remove(castedNode.ID);
    }
    void UpdatePosition(AeroflakProjectileNode node, ref ShotRaycaster.ShotContext projectileAdd)
    {

        var transform = node.transformComponent.Transform;
        var gameObject = transform.gameObject;

        // An inactive projectile is skipped entirely: it gets no movement, no raycast and no range
        // check.
        if (gameObject.activeInHierarchy == false)
        {
            return;
        }

        var movementComponent = node.projectileMovementStats;

        var projectileAliveComponent = node.projectileAliveComponent;
        var projectileTimeComponent = node.projectileTimeComponent;
        var projectileOwnerComponent = node.projectileOwnerComponent;

        // This is the time in seconds since firing; every position is the start position plus the
        // start velocity times this value.
        float duration = Time.time - projectileTimeComponent.startTime;

        // On the first processed tick, the start point is pushed forward by the owning player's
        // velocity times the elapsed time, so the shot inherits the shooter's motion over the
        // frames since firing. For example, 0.05 s elapsed and a player velocity of (0,0,20) shift
        // startPosition by (0,0,1).
        if (projectileAliveComponent.justFired)
        {
            projectileAliveComponent.justFired = false;
            var projectileMachineId = projectileOwnerComponent.ownerId;
            var playerMachineId = TeamResolver.GetStored(TargetType.Player, projectileMachineId);

            var player = RigidbodyLookup.Get(TargetType.Player, playerMachineId);

            Vector3 playerVelocity = player.velocity;

            movementComponent.startPosition += (duration * playerVelocity);
        }

        // The transform is written only when the raycast step reports no hit, since a hit resets
        // the projectile instead. An out-of-range shot also returns false, so it is still moved
        // once after its reset dispatch.
        if (!FireAeroflakRaycast(duration, node, movementComponent, ref projectileAdd))
        {
            transform.position = GetProjectilePosition(duration, movementComponent);
        }
    }
    /// <summary>
    /// Motion is a straight line with no gravity or drag: start (0,0,0), velocity (0,0,100) and 0.5
    /// s give (0,0,50).
    /// </summary>
    Vector3 GetProjectilePosition(float duration, IProjectileMovementStatsComponent movement)
    {

        Vector3 midPointOfTrajectory = movement.startVelocity * duration;
        return movement.startPosition + midPointOfTrajectory;
    }
    /// <summary>
    /// Returns true only when the sphere cast or the ray consumed the projectile.
    /// </summary>
    bool FireAeroflakRaycast(float currentProjectileDuration, AeroflakProjectileNode node, IProjectileMovementStatsComponent projectileForceData, ref ShotRaycaster.ShotContext projectileAdd)
    {
        var projectileMovementStatsComponent = node.projectileMovementStats;
        var projectileTimeComponent = node.projectileTimeComponent;

        // The previous position uses the duration minus one frame and the current position the
        // duration itself; the next-frame position uses the time plus one frame.
        var projectileDurationT0 = currentProjectileDuration;

        projectileDurationT0 -= Time.deltaTime;

        Vector3 projectilePositionT0 = GetProjectilePosition(projectileDurationT0, projectileMovementStatsComponent);
        Vector3 projectilePositionT1 = GetProjectilePosition(currentProjectileDuration, projectileMovementStatsComponent);
        // The elapsed time is recomputed here rather than taken from the parameter; both come from
        // the same Time values within a frame.
        Vector3 projectileNextFramePosition = GetProjectilePosition(Time.time - projectileTimeComponent.startTime + Time.deltaTime, projectileMovementStatsComponent);

        if (ProcessFireRaycast(projectilePositionT0, projectilePositionT1, projectileNextFramePosition, node, ref projectileAdd))
        {
            return true;
        }

        return false;
    }
    bool ProcessFireRaycast(Vector3 previousPosition, Vector3 currentPosition, Vector3 nextPosition, AeroflakProjectileNode node, ref ShotRaycaster.ShotContext projectileAdd)
    {
        var movement = node.projectileMovementStats;
        var raycastRange = node.projectileRangeComponent;

        // Range is measured from startPosition to the previous-frame point and compared squared to
        // avoid a square root, so a maxRange of 200 compares against 40000.
        var distance = (previousPosition - movement.startPosition).sqrMagnitude;

        var processDamage = false;

        // Past range the projectile is reset, but false is returned, so no hit is processed.
        if (distance > raycastRange.maxRange * raycastRange.maxRange)
        {
            var projectileID = node.ID;
            ResetProjectile(projectileID);
            return false;
        }

        // fire a sphere cast to detect intersections with rigid bodies
        processDamage = TrySphereCast(currentPosition, nextPosition, node);

        // A sphere hit wins; the ray runs only when the sphere caught no airborne body.
        if (processDamage)
        {
            return true;
        }

        // fire a regular raycast if no rigid bodies were hit
        processDamage = TryStandardRaycast(previousPosition, currentPosition, nextPosition, node);

        if (processDamage)
        {
            return true;
        }

        return false;
    }
    bool TryStandardRaycast(Vector3 previousPosition, Vector3 currentPosition, Vector3 nextPosition, AeroflakProjectileNode projectileNode)
    {
        int projectileID = projectileNode.ID;

        Vector3 direction;
        float rayLength;
        // The ray runs from the previous position to the next-frame position, covering two frames
        // of travel.
        ShotRaycaster.RayData ray = BuildRay(previousPosition, nextPosition, out direction, out rayLength);

        // The hit is seeded with the ray start and a normal that faces back along the ray.
        var hitResult = new HitResult();
        hitResult.hitPoint = previousPosition;
        hitResult.normal = -direction;

        // Setup re-applies the owner data to the stored context before the cast.
        var notificationParams = projectileAdds[projectileID];

        var projectileOwner = projectileNode.projectileOwnerComponent;
        notificationParams.Setup(projectileOwner.ownerId, projectileOwner.isAi, projectileOwner.isEnemy ? ShotRaycaster.TeamTag : ShotRaycaster.ShieldTag);

        bool processDamage = ShotRaycaster.Raycast(ref ray, ref ray, ref notificationParams, ref hitResult);

        // A true result means the ray hit something, and every such case ends with ResetProjectile
        // and returns true.
        if (processDamage)
        {
            TargetType target = hitResult.targetType;

            // missed starts true and is cleared only for a non-teammate machine with a registered
            // body, so environment hits, missing bodies and teammates all take the miss path.
            var missed = true;
            var isTeamMate = false;

            if (TargetRules.IsMachine(target))
            {
                Rigidbody body = RigidbodyLookup.Get(target, hitResult.hitTargetMachineId);
                if (body != null)
                {
                    int hitPlayerId = FindPlayerId(body, target);

                    isTeamMate = IsTeamMate(hitPlayerId, target, projectileNode.projectileOwnerComponent);

                    if (isTeamMate == false)
                    {
                        missed = false;

                        // A grounded target takes damage at the exact voxel, while an airborne one
                        // gets area damage around the hit point.
                        if (GameObjectUtils.HasGroundBelow(body, target, groundCheckDistance, TargetIdLookup, ShieldResolver))
                        {
                            PerformDirectHit(hitResult, projectileNode);
                        }
                        else
                        {
                            PerformSplashHit(hitResult.hitPoint, hitPlayerId, target, projectileNode);
                        }
                    }
                }
            }

            if (missed)
            {
                PerformMissNotification(hitResult.hitPoint, hitResult.normal, isTeamMate, target, projectileNode);
            }

            ResetProjectile(projectileID);

            return true;
        }
        return false;
    }
    bool TrySphereCast(Vector3 positionStart, Vector3 positionEnd, AeroflakProjectileNode projectileNode)
    {
        var movement = projectileNode.projectileMovementStats;
        var projectile = projectileNode.aeroflakProjectileStats;

        float projectileSpeedPerFrame = movement.speed * Time.deltaTime;

        // The seen-body set is cleared per cast, so each body can be tested again on the next
        // tick.
        hitTargets.Clear();

        // The overlap sphere is centred on the current position with the explosion radius and sees
        // only the shield and rigidbody layers.
        Collider[] hitColliders = Physics.OverlapSphere(positionStart, projectile.explosionRadius, PhysicsLayers.ShieldAndRigidbodyMask);

        // Every collider is resolved as a Player target; no other target kind is looked up here.
        TargetType target = TargetType.Player;

        for (int i = 0; i < hitColliders.Length; i++)
        {

            var gameObject = GameObjectUtils.GetRootObject(hitColliders[i].transform);

            var targetTypeId = TargetIdLookup.FindTargetId(target, gameObject);
            Rigidbody body = RigidbodyLookup.Get(target, targetTypeId);

            // Colliders are skipped when their body was already seen, lies behind the launch point
            // or belongs to a teammate.
            if (!ProcessSphereCastRigidbodyFilter(body, target, targetTypeId, projectileNode)) continue;

            // The first body that passes both checks ends the cast, and later colliders are not
            // examined.
            if (CheckBodyInRange(body, target, positionStart, positionEnd, projectileSpeedPerFrame, projectileNode))
            {
                ResetProjectile(projectileNode.ID);
                return true;
            }
        }

        return false;
    }
    bool ProcessSphereCastRigidbodyFilter(Rigidbody body, TargetType target, int targetTypeId, AeroflakProjectileNode projectileNode)
    {
        // The body is recorded before the remaining checks, so a body rejected here is not
        // re-tested for its other colliders.
        if (body == null || hitTargets.Contains(body))
        {
            return false;
        }
        else
        {
            hitTargets.Add(body);
        }

        if (IsBehindProjectile(body.worldCenterOfMass, projectileNode.projectileMovementStats))
        {
            return false;
        }

        // The target ID found from the collider's root object gives the player ID for the team
        // check.
        int playerId = TeamResolver.GetValue(target, targetTypeId);

        if (IsTeamMate(playerId, target, projectileNode.projectileOwnerComponent))
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Tests which side of the launch plane the point lies on, not its place relative to the
    /// current position. Start (0,0,0), velocity (0,0,10) and a body at (0,0,-5) give a dot product
    /// of -50, so the body is behind; a body at (0,0,5) gives 50 and is not.
    /// </summary>
    static bool IsBehindProjectile(Vector3 position, IProjectileMovementStatsComponent movement)
    {
        Vector3 offset = position - movement.startPosition;
        return Vector3.Dot(offset, movement.startVelocity) < 0f;
    }
    /// <summary>
    /// Detonates only for an airborne body, and only once it starts moving apart from the
    /// projectile.
    /// </summary>
    bool CheckBodyInRange(Rigidbody body, TargetType target, Vector3 positionStart, Vector3 positionEnd, float distancePerFrame, AeroflakProjectileNode projectileNode)
    {
        var isGrounded = GameObjectUtils.HasGroundBelow(body, target, groundCheckDistance, TargetIdLookup, ShieldResolver);

        if (isGrounded == false)
        {
            // Compares the squared gap now with the gap next frame, advancing the body by its
            // velocity and the projectile to positionEnd. For example, a gap of 4 now (16) and 5
            // next frame (25) triggers the splash, while 5 then 4 waits for a later tick.
            float rangeSqr = (body.worldCenterOfMass - positionStart).sqrMagnitude;
            float endRangeSqr = (body.worldCenterOfMass + (body.velocity * Time.deltaTime) - positionEnd).sqrMagnitude;

            if(endRangeSqr > rangeSqr)
            {
                var hitPlayerId = FindPlayerId(body, target);

                // The splash is centred on the point of the projectile's segment closest to the
                // body's centre of mass.
                var intersect = RandomSpread.ClosestPointOnLine(positionStart, positionEnd, body.worldCenterOfMass);

                PerformSplashHit(intersect, hitPlayerId, target, projectileNode);

                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Queues the ID for deactivation, reads it back from the end of the list and dispatches
    /// resetProjectile with the node's ID; the ID must be registered in nodeDictionary.
    /// </summary>
    void ResetProjectile(int projectileID)
    {
        activeProjectiles.Add(projectileID);
        int id = activeProjectiles[activeProjectiles.Count - 1];
        var node = nodeDictionary[id];

        var projectile = node.ID;

        node.projectileAliveComponent.resetProjectile.Dispatch(ref projectile);
    }
    bool IsTeamMate(int playerId, TargetType targetType, IProjectileOwnerComponent projectileOwner)
    {
        // Negative IDs, such as the -1 from FindPlayerId, are never teammates.
        if (playerId < 0)
        {
            return false;
        }

        // A teammate is a target player whose group equals the owner's ownerTeam.
        int group = FactionRelations.GetGroup(targetType, playerId);
        return projectileOwner.ownerTeam == group;
    }
    int FindPlayerId(Rigidbody body, TargetType targetType)
    {
        // -1 marks a missing body, and IsTeamMate treats it as not a teammate.
        if (body == null)
        {
            return -1;
        }

        var gameObject = GameObjectUtils.GetRootObject(body.transform);

        var targetTypeAvatarId = TargetIdLookup.FindTargetId(targetType, gameObject);
        var id = TeamResolver.GetValue(targetType, targetTypeAvatarId);
        return id;
    }
    List<ChunkInfo> GetHitResult(Cube hitCube, HitResult raycastHit, IWorldGrid grid, Rigidbody body, IProjectileDamageStatsComponent projectileDamageStats)
    {

        TargetType targetType = raycastHit.targetType;

        // Clearing here means the returned list holds only this hit's chunks.
        hitChunks.Clear();

        // The hit cube takes the full projectile damage, and FindParentSafeCubes then fills
        // hitChunks from the damaged cubes.
        Dictionary<Cube, int> nodesHit = DamageCalculator.ApplyDamageToCubes(hitCube, projectileDamageStats.damage, projectileDamageStats, grid, body, targetType);

        DamageCalculator.FindParentSafeCubes(raycastHit.hitTargetMachineId, nodesHit, ref hitChunks, targetType, grid);
        return hitChunks;
    }

    List<ChunkInfo> ProcessHits(ICollection<ProximityTarget> targets, TargetType targetType, IProjectileDamageStatsComponent damageStats, IAeroflakProjectileStatsComponent projectileStats)
    {
        // One list gathers chunks from every target, each damaged by damageProximityHit at its
        // closest cube.
        hitChunks.Clear();

        foreach (ProximityTarget target in targets)
        {
            IWorldGrid grid = TargetLookup.GetView(targetType, target.targetId);
            Rigidbody body = RigidbodyLookup.Get(targetType, target.targetId);

            Dictionary<Cube, int> nodesHit = DamageCalculator.ApplyDamageToCubes(target.candidateHit, projectileStats.damageProximityHit, damageStats, grid, body, targetType);
            DamageCalculator.FindParentSafeCubes(target.targetId, nodesHit, ref hitChunks, targetType, grid);
        }
        return hitChunks;
    }
    void PerformSplashHit(Vector3 hitPosition, int hitPlayerId, TargetType targetType, AeroflakProjectileNode node)
    {
        if (node.projectileOwnerComponent.reportDamage)
        {
            // The proximity search uses damageRadius, not the explosionRadius that triggered the
            // sphere cast.
            ICollection<ProximityTarget> targets = FindProximityTargets(hitPosition, node.aeroflakProjectileStats.damageProximityHit, node.aeroflakProjectileStats.damageRadius);
            List<ChunkInfo> hits = ProcessHits(targets, targetType, node.projectileDamageStats, node.aeroflakProjectileStats);

            // hitSelf compares the hit player ID with ownerId.
            bool hitSelf = hitPlayerId == node.projectileOwnerComponent.ownerId;

            // When no chunks were damaged, the splash is reported as an Environment shot instead
            // of as damage.
            if (hits.Count > 0)
            {
                SendProjectileDamagePerHit(hits, hitPosition, targetType, node.transformComponent.Transform.position, node.transformComponent.Transform.forward, node.projectileOwnerComponent.machineId, node.weaponSubcategory.weaponSubCategory);
            }
            else
            {
                PerformHitNotification(hitPosition, node.transformComponent.Transform.forward, true, hitSelf, TargetType.Environment, node);
            }

            // hitEnemySplash fires whether or not anything took damage.
            bool isPlayer = FactionRelations.IsPlayer(targetType, hitPlayerId);
            HitInfo hitInfo = new HitInfo(targetType, node.weaponSubcategory.weaponSubCategory, node.projectileOwnerComponent.isEnemy, true, hitSelf, hitPosition, Quaternion.identity, Vector3.up, false, isPlayer, true, false, null);
            node.hitSomethingComponent.hitEnemySplash.Dispatch(ref hitInfo);
        }
    }
    void PerformDirectHit(HitResult hitResult, AeroflakProjectileNode node)
    {
        // An owner without reportDamage neither deals damage nor raises hit events.
        if (node.projectileOwnerComponent.reportDamage == false)
        {
            return;
        }

        Vector3 hitPoint = hitResult.hitPoint;
        TargetType targetType = hitResult.targetType;
        IWorldGrid grid = TargetLookup.GetView(targetType, hitResult.hitTargetMachineId);
        int hitPlayerId = TeamResolver.GetValue(targetType, hitResult.hitTargetMachineId);
        Rigidbody body = RigidbodyLookup.Get(targetType, hitResult.hitTargetMachineId);
        Cube hitCube = BoundsCalculator.GetCube(hitResult.hitInfo.voxel, grid);
        // A cube with any shields counts as a shield hit when choosing the event.
        bool hitShield = hitCube.shields > 0;

        List<ChunkInfo> hits = GetHitResult(hitCube, hitResult, grid, body, node.projectileDamageStats);
        SendProjectileDamagePerHit(hits, hitResult.hitPoint, targetType, node.transformComponent.Transform.position, hitResult.normal, node.projectileOwnerComponent.machineId, node.weaponSubcategory.weaponSubCategory);

        bool isPlayer = FactionRelations.IsPlayer(targetType, hitPlayerId);
        bool isOwnerPlayer = FactionRelations.IsPlayer(targetType, node.projectileOwnerComponent.ownerId);

        HitInfo hitInfo = new HitInfo(targetType, node.weaponSubcategory.weaponSubCategory, node.projectileOwnerComponent.isEnemy, true, false, hitPoint, Quaternion.identity, hitResult.normal, hitShield, isPlayer, isOwnerPlayer, false, body);

        // Team bases and fusion towers raise only hitProtonium and skip the shield and enemy
        // events.
        switch (targetType)
        {
            case TargetType.TeamBase:
            case TargetType.FusionTower:
                node.hitSomethingComponent.hitProtonium.Dispatch(ref hitInfo);
                return;
        }

        if (hitShield)
        {
            node.hitSomethingComponent.hitShield.Dispatch(ref hitInfo);
        }
        else
        {
            node.hitSomethingComponent.hitEnemy.Dispatch(ref hitInfo);
        }
    }
    void PerformMissNotification(Vector3 hitPoint, Vector3 normal, bool hitTeamMate, TargetType targetType, AeroflakProjectileNode node)
    {
        if (node.projectileOwnerComponent.reportDamage == false)
        {
            return;
        }

        // The shot message goes out first, with isSplash false.
        PerformHitNotification(hitPoint, normal, false, hitTeamMate, targetType, node);

        // The rotation turns the up vector onto the normal, and the HitInfo is given Vector3.up as
        // its normal.
        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, normal);
        HitInfo hitInfo = new HitInfo(targetType, node.weaponSubcategory.weaponSubCategory, node.projectileOwnerComponent.isEnemy, false, hitTeamMate, hitPoint, rotation, Vector3.up, false, false, false, false, null);

        // A teammate hit takes precedence over a fusion-shield hit, and everything else counts as
        // environment.
        if (hitTeamMate)
        {
            node.hitSomethingComponent.hitSelf.Dispatch(ref hitInfo);
        }
        else if (targetType == TargetType.FusionShield)
        {
            node.hitSomethingComponent.hitFusionShield.Dispatch(ref hitInfo);
        }
        else
        {
            node.hitSomethingComponent.hitEnvironment.Dispatch(ref hitInfo);
        }
    }
    ICollection<ProximityTarget> FindProximityTargets(Vector3 center, int proximityHits, float radius)
    {
        var input = new AreaDamageSolver.AreaDamageInput();
        input.center = center;
        input.radius = radius;

        var context = new AreaDamageSolver.AreaDamageContext();
        context.boardService = TargetIdLookup;
        context.rigidbodies = RigidbodyLookup;
        context.viewRegistry = TargetLookup;

        AreaDamageSolver.AreaDamageResult result = AreaDamageSolver.Solve(ref input, ref context);

        // Clearing the shared dictionary means the returned Values view reflects only this call
        // and changes on the next one.
        proximityTargets.Clear();

        // Only player entries from the solver result are considered.
        TargetType targetType = TargetType.Player;

        foreach (KeyValuePair<int, AreaDamageSolver.AreaDamageEntry> entry in result.players)
        {
            int machineId = entry.Key;
            int playerId = TeamResolver.GetValue(targetType, machineId);

            // Players for which IsSameGroupAsPlayer is true are left out.
            if (!FactionRelations.IsSameGroupAsPlayer(targetType, playerId))
            {
                KeepClosestTarget(proximityTargets, center, machineId, proximityHits, entry.Value.cube, targetType);
            }
        }

        return proximityTargets.Values;
    }
    void KeepClosestTarget(Dictionary<int, ProximityTarget> targets, Vector3 center, int machineId, int proximityHits, Cube cube, TargetType targetType)
    {
        Rigidbody body = RigidbodyLookup.Get(targetType, machineId);
        // The cube's grid position is turned into world space using the body's current position
        // and rotation.
        Vector3 cubePosition = body.position + body.rotation * VoxelMath.ToWorldPosition(cube.gridPosition, targetType);

        float distanceSqr = (cubePosition - center).sqrMagnitude;
        // Starting at MaxValue makes the first cube seen for a machine always win.
        float closestDistanceSqr = float.MaxValue;

        ProximityTarget existing;
        if (targets.TryGetValue(machineId, out existing))
        {
            Vector3 existingPosition = body.position + body.rotation * VoxelMath.ToWorldPosition(existing.candidateHit.gridPosition, targetType);
            closestDistanceSqr = (existingPosition - center).sqrMagnitude;
        }

        // A later cube replaces the stored one only when it is strictly closer: a stored 9 and a
        // new 4 (squared) replace, while equal distances keep the first.
        if (distanceSqr < closestDistanceSqr)
        {
            ProximityTarget target = new ProximityTarget();
            target.targetId = machineId;
            target.candidateHit = cube;
            // teamId receives the proximityHits value passed in.
            target.teamId = proximityHits;
            targets[machineId] = target;
        }
    }
    void SendProjectileDamagePerHit(List<ChunkInfo> hits, Vector3 hitPosition, TargetType targetType, Vector3 projectilePosition, Vector3 forward, int shooterMachineId, WeaponSubCategory subCat)
    {
        // Only the first chunk positions the hit, and localHitPosition is the hit point relative
        // to that chunk's world position; an empty list sends nothing.
        if (hits.Count > 0)
        {
            var hitResult = hits[0];
            Rigidbody body = RigidbodyLookup.Get(targetType, hitResult.Id);
            Vector3 damagePosition = VoxelMath.GetWorldPosition(hitResult.Position, body, targetType);

            Vector3 localHitPosition = hitPosition - damagePosition;

            // The shared damageData is refilled in place and passed on.
            damageData.Fill(projectilePosition, hitPosition, localHitPosition, forward, shooterMachineId, subCat, hits, MachineRegistry.GetElapsedSeconds());
            DispatchDamage(targetType, damageData);
        }
    }

    void PerformHitNotification(Vector3 hitPosition, Vector3 forward, bool isSplash, bool hitSelf, TargetType targetType, AeroflakProjectileNode node)
    {
        // The shared message is refilled for each notification before the miss command runs.
        fireShotMessage.CopyShotData(node.projectileOwnerComponent.machineId, node.weaponSubcategory.weaponSubCategory, hitPosition, forward, isSplash, hitSelf, targetType);
        fireMissCommand.Inject(fireShotMessage);
        fireMissCommand.Execute();
    }

    /// <summary>
    /// Expects two distinct points, because the direction is normalised by dividing by the length.
    /// </summary>
    ShotRaycaster.RayData BuildRay(Vector3 start, Vector3 end, out Vector3 direction, out float length)
    {
        direction = end - start;
        length = direction.magnitude;
        direction = direction / length;

        var ray = new ShotRaycaster.RayData();
        ray.origin = start;
        ray.direction = direction;
        ray.distance = length;
        return ray;
    }

    void PerformClientHousekeeping()
    {
        // Every ID in the list must still be in nodeDictionary, or the lookup throws
        // KeyNotFoundException.
        if (activeProjectiles.Count > 0)
        {
            for (int i = 0; i < activeProjectiles.Count; i++)
            {
                AeroflakProjectileNode node = nodeDictionary[activeProjectiles[i]];
                node.transformComponent.Transform.gameObject.SetActive(false);
            }
        }

        // Clearing after the loop leaves the list empty for the next tick.
        activeProjectiles.Clear();
    }
    /// <summary>
    /// Target types other than Player, TeamBase and FusionTower get no damage command.
    /// </summary>
    void DispatchDamage(TargetType targetType, DamageData damage)
    {
        if (targetType == TargetType.Player)
        {
            fireWeaponCommand.Inject(damage).Execute();
        }
        else if (targetType == TargetType.TeamBase)
        {
            fireWeaponAtBaseCommand.Inject(damage).Execute();
        }
        else if (targetType == TargetType.FusionTower)
        {
            fusionTowerDamageCommand.Inject(damage).Execute();
        }
    }

    /// <summary>
    /// Holds a per-machine splash candidate: the closest cube found and the machine ID.
    /// </summary>
    public struct ProximityTarget
    {
        public Cube candidateHit;
        public int teamId;
        public int targetId;
    }
}
