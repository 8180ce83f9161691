/*
 * Moves plasma projectiles along a ballistic path and turns their impacts into damage commands and
 * hit events. Add stores each PlasmaProjectileNode with a ShotContext made from the injected
 * registries and hides its object; Remove drops both entries. Tick refreshes each context from the
 * owner data, then for active projectiles checks range and lifetime or raycasts along the frame's
 * path. A hit builds per-target-type damage lists from the direct hit and the area explosion,
 * applies them and dispatches events. Ending projectiles fire their reset signal at once but are
 * deactivated only after every projectile has ticked.
 */
using System.Collections.Generic;
using UnityEngine;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.Ticker;
using Svelto.IoC;

sealed class PlasmaProjectileEngine : INodeEngine<INode>, IDependencyAware, ITickable
{
    public PlasmaProjectileEngine()
    {
        // Gravity is read once here, so later changes to Physics.gravity do not affect
        // projectiles.
        _shipGravity   = Physics.gravity;
    }

    public void OnDependenciesInjected()
    {
        // The commands are built here rather than in the constructor because EntityBuilder is an
        // injected property that is only set by this point.
        _fireWeaponCommand        = EntityBuilder.Build<FireWeaponCommand>();
        _fireAtBaseCommand        = EntityBuilder.Build<FireWeaponAtBaseCommand>();
        _fusionTowerDamageCommand = EntityBuilder.Build<FusionTowerDamageCommand>();
        _fireMissCommand          = EntityBuilder.Build<FireMissCommand>();
    }

    public void Tick(float deltaTime)
    {
        // Each projectile's context is looked up by the same ID, which holds because Add and
        // Remove always insert and delete both dictionaries together.
        var valueEnumerator = _plasmaProjectilesLookUp.GetEnumerator();

        while (valueEnumerator.MoveNext())
        {
            var                        node        = valueEnumerator.Current.Value;
            ShotRaycaster.ShotContext  worldReference = _worldReferenciesLookUp[valueEnumerator.Current.Key];

            // The context is re-set on every tick from ownerComponent, so it follows the current
            // owner data rather than only the values copied in Add.
            int                   ownerId     = node.ownerComponent.ownerId;
            bool                  isAi        = node.ownerComponent.ownedByAi;
            // Enemy-owned projectiles use TeamTag and all others ShieldTag, the same choice Add
            // makes for enemyShieldTag.
            string                teamId      = (node.ownerComponent.isEnemy) ? ShotRaycaster.TeamTag : ShotRaycaster.ShieldTag;

            worldReference.Setup(ownerId, isAi, teamId);
            
            tickImplementation(valueEnumerator.Current.Value, ref worldReference);
        }
        // Deactivations queued during the loop are applied here, after every projectile has been
        // ticked for this frame.
        ExecuteQueuedProjectileDeactivationRemoves();
    }
  
    [Inject]
    internal TargetViewRegistry TargetResolver { get; private set; }
    [Inject]
    internal RigidbodyRegistry MachineBodies { get; private set; }
    [Inject]
    internal BoardService PlayerRegistry { get; private set; }
    [Inject]
    internal TargetHierarchyMap MachineIdLookup { get; private set; }
    [Inject]
    internal TargetRegistry TeamMembership { get; private set; }
    [Inject]
    internal CallbackRegistry DamageCalculator { get; private set; }
    [Inject]
    internal CommandFactory2 EntityBuilder { get; private set; }
    [Inject]
    internal GameObjectPool EffectPool { get; private set; }

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[] {typeof(Simulation.PlasmaProjectileNode)};
    }

    public void Add(Svelto.ES.INode node)
    {
        if(node is Simulation.PlasmaProjectileNode)
        {
            Simulation.PlasmaProjectileNode plasmaNode = node as Simulation.PlasmaProjectileNode;

            // Dictionary.Add throws if a node with the same ID is already stored, so each ID must
            // be removed before it is added again.
            _plasmaProjectilesLookUp.Add(plasmaNode.ID, plasmaNode);

            // The object starts hidden; Tick simulates a projectile only while its object is
            // active.
            plasmaNode.transformComponent.Transform.gameObject.SetActive(false);
            
            Simulation.IProjectileOwnerComponent projectileReference = plasmaNode.projectileOwnerComponent;

            ShotRaycaster.ShotContext worldReferenceComponenet = new ShotRaycaster.ShotContext();
            worldReferenceComponenet.linking        = PlayerRegistry;
            worldReferenceComponenet.players = TeamMembership;
            worldReferenceComponenet.playerMachineIdProvider = MachineIdLookup;
            worldReferenceComponenet.machineIdLookup = TargetResolver;
            worldReferenceComponenet.enemyShieldTag = (projectileReference.isEnemy) ? ShotRaycaster.TeamTag : ShotRaycaster.ShieldTag;
            worldReferenceComponenet.machineId = projectileReference.ownerId;
            // ignoreSelf takes the owner's isAi flag, and the team tag follows the enemy flag.
            worldReferenceComponenet.ignoreSelf = projectileReference.isAi;

            _worldReferenciesLookUp.Add(plasmaNode.ID, worldReferenceComponenet);
        }
    }

    public void Remove(Svelto.ES.INode node)
    {
        // Nodes of any other type are ignored, matching the single type returned by AcceptedNodes.
        if(node is Simulation.PlasmaProjectileNode)
        {
            Simulation.PlasmaProjectileNode plasmaNode = node as Simulation.PlasmaProjectileNode;
            int                   plasmaId  = plasmaNode.ID;

            _plasmaProjectilesLookUp.Remove(plasmaId);
            _worldReferenciesLookUp.Remove(plasmaId);
        }
    }

    void tickImplementation(Simulation.PlasmaProjectileNode node, ref ShotRaycaster.ShotContext worldReference)
    {
        Simulation.IProjectileMovementStatsComponent projectileStats = node.projectileMovementStats;
        Transform             projectileTransform      = node.transformComponent.Transform;

        // Inactive projectiles are skipped entirely, so a spent or not yet fired shot costs
        // nothing beyond the lookup.
        if(projectileTransform.gameObject.activeInHierarchy == true)
        {  
            Simulation.IProjectileAliveComponent projectileStatus      = node.projectileAliveComponent;
            Simulation.IProjectileTimeComponent projectileTimer       = node.projectileTimeComponent;
            Simulation.IProjectileOwnerComponent projectileReference   = node.projectileOwnerComponent;
            Simulation.IProjectileRangeComponent projectileRange       = node.projectileRangeComponent;
            Simulation.IProjectileTimeComponent projectileTimerMaximum = node.projectileTimeComponent;

            // Distance is measured from startPosition before the first-tick owner velocity shift
            // below is applied.
            float distanceTravelled = Vector3.Distance(projectileStats.startPosition, projectileTransform.position);
            // Elapsed time since firing, in seconds of game time; all positions are derived from
            // it rather than accumulated per frame.
            float currentTime       = Time.time - projectileTimer.startTime;

            // Once per shot, the start point is pushed along the owner body's velocity for the
            // time already elapsed; for example 0.05 s at velocity (0, 0, 20) shifts it by (0, 0,
            // 1).
            if(projectileStatus.justFired == true)
            {
                projectileStatus.justFired    = false;
                // The owner's body is fetched as a Player target by machineId, so the owner must
                // be registered as a player machine.
                Vector3 ownersCurrentVelocity = MachineBodies.Get(TargetType.Player, projectileReference.machineId).velocity;

                projectileStats.startPosition += currentTime * ownersCurrentVelocity;
            }

            // Both limits are strict: with maxRange 100, a distance of exactly 100 keeps flying.
            // An expired projectile is not moved on its final tick.
            if(distanceTravelled > projectileRange.maxRange  || currentTime > projectileTimerMaximum.maxTime)
            {
                QueueProjectileDeactivationRemove(node.ID);
            }
            else
            {
                // On a hit the position is left where it was, so the object stays at last frame's
                // point until it is deactivated.
                bool hit = PhysicsCheckForImpact(currentTime, node, ref worldReference);

                if(hit == false)
                {
                    projectileTransform.position = CalculateWorldPosition(currentTime, projectileStats.startPosition, projectileStats.startVelocity);                
                }
            }       
        }
    }

    Vector3 CalculateWorldPosition(float time, Vector3 position, Vector3 velocity)
    {
        // Closed-form ballistic position p + v t + 0.5 g t²; for example t = 2, v = (0, 0, 10) and
        // g = (0, -9.81, 0) give an offset of (0, -19.62, 20).
        Vector3 velocityAmount = velocity * time;
        Vector3 gravityAmount = 0.5f * _shipGravity * time * time;

        return position + velocityAmount + gravityAmount;
    }

    bool PhysicsCheckForImpact(float currentTime, Simulation.PlasmaProjectileNode node, ref ShotRaycaster.ShotContext worldReference)
    {
        Simulation.IProjectileMovementStatsComponent projectileStats = node.projectileMovementStats;
        Simulation.IProjectileTimeComponent projectileTimer    = node.projectileTimeComponent;

        float timeAtThisFrame = currentTime;
        float timeBeforeThisFrame = timeAtThisFrame;
        // The look-ahead uses this frame's Time.deltaTime, so it assumes the next frame lasts as
        // long as this one.
        float delta = Time.deltaTime;
        timeBeforeThisFrame -= delta;
        timeAtThisFrame -= delta;
        Vector3 positionAtPreviousFramePosition = CalculateWorldPosition(timeBeforeThisFrame, projectileStats.startPosition, projectileStats.startVelocity);
        Vector3 positionAtThisFramePosition     = CalculateWorldPosition(timeAtThisFrame, projectileStats.startPosition, projectileStats.startVelocity);
        // Time.time minus startTime is the same elapsed time Tick computed, so this is where the
        // projectile will be one frame from now; both rays end at this point.
        Vector3 projectedPositionAtNextFrame    = CalculateWorldPosition((Time.time - projectileTimer.startTime) + Time.deltaTime, projectileStats.startPosition, projectileStats.startVelocity);

        return PhysicsCheckForImpact(positionAtPreviousFramePosition, positionAtThisFramePosition, projectedPositionAtNextFrame, node, ref worldReference, currentTime);
    }

    bool PhysicsCheckForImpact(Vector3 previousPosition, Vector3 currentPosition, Vector3 nextPosition, Simulation.PlasmaProjectileNode node, ref ShotRaycaster.ShotContext worldReference, float lastMomentInTime)
    {
        // Raycast receives the local shotContext variable rather than the caller's worldReference.
        ShotRaycaster.ShotContext shotContext = worldReference;
        Vector3                   direction;
        float                     distance;

        ShotRaycaster.RayData previousRay = CreateRay(previousPosition, nextPosition, out direction, out distance);

        HitResult hitResult = new HitResult();
        // hitResult starts with the previous point and the reversed direction of the first ray as
        // its point and normal; these are the values Raycast receives through its ref parameter.
        hitResult.hitPoint  = previousPosition;
        hitResult.normal    = -direction;

        // This call overwrites direction and distance, which were needed only for the normal set
        // above.
        ShotRaycaster.RayData currentRay = CreateRay(currentPosition, nextPosition, out direction, out distance);

        bool hitCheck = ShotRaycaster.Raycast(ref previousRay, ref currentRay, ref shotContext, ref hitResult);
        if (hitCheck)
        {
            // Damage and hit events are produced before the projectile is queued, and returning
            // true stops Tick from moving it this frame.
            plasmaProjectileHitOther(node, hitResult, lastMomentInTime);
            QueueProjectileDeactivationRemove(node.ID);
            return true;
        }

        return false;
    }

    void plasmaProjectileHitOther(Simulation.PlasmaProjectileNode node, HitResult hitResult, float timeAtFirstCheckPosition)
    {
        // When reportDamage is false, the hit still ends the projectile but produces no damage, no
        // miss command and no hit events.
        if (node.projectileOwnerComponent.reportDamage == true)
        {
            Simulation.IPlasmaProjectileStatsComponent plasmaGunStats = node.plasmaProjectileComponent;
            Simulation.IProjectileDamageStatsComponent  damageComponent        = node.projectileDamageStats;
            Simulation.IProjectileOwnerComponent        projectileReference    = node.projectileOwnerComponent;

            float multiplier = 1.0f;

            // Damage ramps in over timeToFullDamage seconds. For example, with timeToFullDamage
            // 1.0 a hit at 0.25 s gives 1 - (0.75 / 1) = 0.25. Hits at or after that time, or with
            // a non-positive ramp, keep 1.
            if (plasmaGunStats.timeToFullDamage > 0.0f && timeAtFirstCheckPosition < plasmaGunStats.timeToFullDamage)
            {
                multiplier = 1.0f - Mathf.Clamp01((plasmaGunStats.timeToFullDamage - timeAtFirstCheckPosition) / plasmaGunStats.timeToFullDamage);
            }

            // The radius scale goes linearly from startingRadiusScale to 1 as the multiplier
            // rises; with a start of 0.5 and multiplier 0.25 it is 0.625, so a radius of 8 becomes
            // 5.
            float gradientScaledByDesiredScale = plasmaGunStats.startingRadiusScale + (1.0f - plasmaGunStats.startingRadiusScale) * multiplier;
            float expolosionRadius             = plasmaGunStats.currentExplosionRadius * gradientScaledByDesiredScale;

            // The three result lists are engine fields reused on every hit, so they are emptied
            // first and are only valid until the next hit.
            _playerResults.Clear();
            _otherResults.Clear();
            _fusionTowerResults.Clear();

            TargetType hitTargetType = hitResult.targetType;
            bool        hitTargetTypeIsPlayer = TargetRules.IsPlayerType(hitTargetType);
            // A view is fetched only for player-type targets; otherwise null is passed on, which
            // AddDirectHitToDamageList never uses because it needs playerHit to be true.
            IWorldGrid hitTargetModel = null;
            if(hitTargetTypeIsPlayer == true)
            {
                hitTargetModel = TargetResolver.GetView(hitResult.targetType, hitResult.hitTargetMachineId);
            }

            // A hit on the owner's own base, on itself or on an ally skips direct damage;
            // explosion damage is still computed.
            bool damageAlsoAppliedToOwnMachine = hitResult.hitOwnBase || hitResult.hitSelf || hitResult.hitAlly;
            
            AddDirectHitToDamageList(ref _playerResults, ref _otherResults, ref _fusionTowerResults, damageComponent.damage, hitTargetTypeIsPlayer, damageAlsoAppliedToOwnMachine, hitResult.hitInfo.voxel, hitResult.hitTargetMachineId, hitTargetModel, hitTargetType);
            // The direct hit is added first so the explosion merge can keep whichever damage is
            // higher for that machine.
            AddExplosionHitToDamageList(ref _playerResults, ref _otherResults, ref _fusionTowerResults, plasmaGunStats, damageComponent.damage, expolosionRadius, ref hitResult);

            bool hitPlayerTypeImpactResults  = false;
            bool hitOtherTypeImpactResults   = false;
            bool hitFusionTowerTypeTargetHit = false;

            Cube       hitCube        = null;
            Vector3    hitPointResult = hitResult.hitPoint;
            // The lists are handled in the order player, team base, fusion tower. hitCube and
            // hitPointResult end up from the last non-empty one; if player and fusion tower both
            // have entries, the fusion tower's first cube and point are used.
            if(_playerResults.Count > 0)
            {
                hitPlayerTypeImpactResults = true;
                hitCube = _playerResults[0].Damageable;
                hitPointResult = SpawnSplash(_playerResults, TargetType.Player, hitResult.hitPoint, hitResult.normal, node.weaponSubcategory.weaponSubCategory,
                                                      node.projectileMovementStats.startPosition, projectileReference.machineId, damageComponent);
            }

            if(_otherResults.Count > 0)
            {
                hitOtherTypeImpactResults = true;   
                hitCube = _otherResults[0].Damageable;
                hitPointResult = SpawnSplash(_otherResults, TargetType.TeamBase, hitResult.hitPoint, hitResult.normal, node.weaponSubcategory.weaponSubCategory,
                                                      node.projectileMovementStats.startPosition, projectileReference.machineId, damageComponent);
            }

            if(_fusionTowerResults.Count > 0)
            {
                hitFusionTowerTypeTargetHit = true;   
                hitCube = _fusionTowerResults[0].Damageable;
                hitPointResult = SpawnSplash(_fusionTowerResults, TargetType.FusionTower, hitResult.hitPoint, hitResult.normal, node.weaponSubcategory.weaponSubCategory,
                                                      node.projectileMovementStats.startPosition, projectileReference.machineId, damageComponent);
            }

            // The miss command goes out only when all three lists are empty, and it uses the raw
            // hit point and normal.
            if(hitOtherTypeImpactResults == false && hitPlayerTypeImpactResults == false && hitFusionTowerTypeTargetHit == false)
            {
                _fireShotMessage.SetShotData(projectileReference.machineId, node.weaponSubcategory.weaponSubCategory, hitResult.hitPoint, hitResult.normal, true, hitResult.hitSelf, hitTargetType);

                _fireMissCommand.Inject(_fireShotMessage).Execute();
            }
                
            bool hitSomething = hitPlayerTypeImpactResults || hitOtherTypeImpactResults || hitFusionTowerTypeTargetHit;
            // hitSomething is true whenever any list had entries, even if SpawnSplash found no
            // valid cubes; explodes is always false on this path.
            DispatchHitEvents(node, hitResult, projectileReference.isEnemy, hitPointResult, hitSomething, hitCube, false);
        }
    }

    internal void DispatchHitEvents(Simulation.PlasmaProjectileNode node, HitResult hitData, bool isEnemy, Vector3 hitPoint, bool uponImpactThing, Cube hit, bool explodes)
    {
        var hitSomethingComponent             = node.hitSomethingComponent;

        // IsPlayer is asked about the projectile owner's id, not the hit target.
        bool        targetIsPlayer                   = TeamMembership.IsPlayer(TargetType.Player, node.projectileOwnerComponent.ownerId);

        Vector3     hitPointDetails                 = hitData.hitPoint;
        Vector3     normalDetails                   = hitData.normal;

        Quaternion  approximateProjectileOrientation = GetRotationFromNormal(hitData.normal);
        bool        selfFire                         = hitData.hitSelf;

        TargetType hitTargetType = hitData.targetType;

        Simulation.HitInfo info                      = new Simulation.HitInfo(hitTargetType, node.weaponSubcategory.weaponSubCategory,
                                                                    node.projectileOwnerComponent.isEnemy, true, hitData.hitSelf,
                                                                    hitPointDetails, approximateProjectileOrientation, normalDetails, 
                                                                    false, explodes, targetIsPlayer, false, null);

        // A self hit with no damaged target dispatches only hitSelf. Every other case gets an
        // impact or environment event plus the target-type events below. For example, an enemy
        // shot damaging a fusion tower cube with upgradeLevel 0 dispatches hitEnemy,
        // hitSecondaryImpact and hitProtonium.
        if(selfFire == true && uponImpactThing == false)
        {
            hitSomethingComponent.hitSelf.Dispatch(ref info);
        }
        else
        {
            if(uponImpactThing == true)
            {
                hitSomethingComponent.hitEnemy.Dispatch(ref info);

                if(selfFire == false)
                {
                    // A cube with an upgrade level above zero counts as a shield hit; a null cube
                    // never does.
                    bool weaponUpgradeHit = upgradeWeaponHitCheck(hit);

                    if (weaponUpgradeHit == true)
                    {
                        hitSomethingComponent.hitShield.Dispatch(ref info);
                    }
                    else
                    {
                        hitSomethingComponent.hitSecondaryImpact.Dispatch(ref info);
                    }
                }
            }
            else
            {
                hitSomethingComponent.hitEnvironment.Dispatch(ref info);
            }
        
            if (hitTargetType == TargetType.TeamBase || hitTargetType == TargetType.FusionTower)
            {
                // Team bases and fusion towers raise hitProtonium unless the hit was on the
                // owner's own base.
                if (hitData.hitOwnBase == false)
                {
                    hitSomethingComponent.hitProtonium.Dispatch(ref info);
                }
            }
            else if(hitTargetType == TargetType.FusionShield)
            {
                hitSomethingComponent.hitFusionShield.Dispatch(ref info);
            }
        }
    }

    /// <summary>
    /// An up normal would make the cross product zero, so it uses the identity rotation instead. A
    /// down normal uses the forward axis instead of the zero cross product.
    /// </summary>
    Quaternion GetRotationFromNormal(Vector3 normal)
    {
        Quaternion rotation = Quaternion.identity;

        if (normal != Vector3.up)
        {
            Vector3 axis = Vector3.Cross(normal, Vector3.up);
            if (axis == Vector3.zero)
            {
                axis = Vector3.forward;
            }
            // The rotation faces along the tangent axis with the normal as up; for a normal of (1,
            // 0, 0) the axis is Cross((1, 0, 0), up) = (0, 0, 1).
            rotation = Quaternion.LookRotation(axis, normal);
        }

        return rotation;
    }

    Vector3 SpawnSplash(System.Collections.Generic.List<DamageTarget> results, TargetType targetType, Vector3 hitPoint, Vector3 normal, WeaponSubCategory subCategory, Vector3 startPosition, int playerMachine, Simulation.IProjectileDamageStatsComponent projectileStats)
    {
        // _validCubeResults is a shared field, so cubes from all targets of this type pile up in
        // it for one damage command.
        _validCubeResults.Clear();
        Vector3 hitPointResult = hitPoint;

        for (int i = 0; i < results.Count; i++)
        {
            DamageTarget result = results[i];

            IWorldGrid map      = TargetResolver.GetView(targetType, result.MachineId);
            Rigidbody shipRigidbody  = MachineBodies.Get(targetType, result.MachineId);

            // Each target's damage is spread over cubes by DamageCalculator using that machine's
            // view and body; parent-safe cubes are collected only when that map is non-empty.
            Dictionary<Cube, int> applyDamageToCubes = DamageCalculator.ApplyDamageToCubes(result.Damageable, result.Damage, projectileStats, map, shipRigidbody, targetType);

            if (applyDamageToCubes.Count > 0)
            {
                DamageCalculator.FindParentSafeCubes(result.MachineId, applyDamageToCubes, ref _validCubeResults, targetType, map);
            }
        }

        if (_validCubeResults.Count > 0)
        {
            // Sorting is by ascending Id, so the first entry, whose world position becomes the
            // returned hit point, belongs to the lowest machine id.
            SortHits(ref _validCubeResults);

            Rigidbody validShipRigidbody = MachineBodies.Get(targetType, _validCubeResults[0].Id);
            Vector3 targetPosition = VoxelMath.GetWorldPosition(_validCubeResults[0].Position, validShipRigidbody, targetType);
            hitPointResult = targetPosition;

            // The hit point is stored as an offset from that cube's world position, together with
            // the absolute hit point and the start position.
            Vector3 finalHitPoint = hitPoint - targetPosition;

            _damageData.Fill(startPosition, hitPoint, finalHitPoint, normal, playerMachine, subCategory, _validCubeResults, MachineRegistry.GetElapsedSeconds());

            // One DamageData covering every valid cube of this target type is filled and sent;
            // when no cube is valid, nothing is sent and the original hit point is returned.
            ExecuteDamageCommand(targetType, _damageData);
        }

        return hitPointResult;
    }

    void AddDirectHitToDamageList(ref System.Collections.Generic.List<DamageTarget> playerResults, ref System.Collections.Generic.List<DamageTarget> otherResults, ref System.Collections.Generic.List<DamageTarget> fusionTowerResults, int damageStat, bool playerHit, bool hitAlsoDamagesOwnerMachine, Byte3 positionAccuracy, int shipMachineId, IWorldGrid hitTargetShipModel, TargetType targetType)
    {                
        // Direct damage applies only to player-type targets that are not the owner's own base,
        // itself or an ally. It is the full damage stat on the single cube at the hit voxel.
        if (playerHit == true && hitAlsoDamagesOwnerMachine == false)
        {            
            DamageTarget cubeData = new DamageTarget();
                    
            cubeData.MachineId  = shipMachineId;
            cubeData.Damage     = damageStat;
            cubeData.Damageable = BoundsCalculator.GetCube(positionAccuracy, hitTargetShipModel);

            switch (targetType)
            {
                case TargetType.Player:
                    playerResults.Add(cubeData);
                    break;

                case TargetType.TeamBase:
                    otherResults.Add(cubeData);
                    break;

                case TargetType.FusionTower:
                    fusionTowerResults.Add(cubeData);
                    break;

                // Target types other than these three get no direct damage entry.
                default:
                    break;
            }
        }
    }

    void AddExplosionHitToDamageList(ref System.Collections.Generic.List<DamageTarget> playerResults, ref System.Collections.Generic.List<DamageTarget> otherResults, ref System.Collections.Generic.List<DamageTarget> fusionTowerResults, Simulation.IPlasmaProjectileStatsComponent playerProjectile, int damageStats, float currentExplosionRadius, ref HitResult hit)
    {
        // The area search is centred on the hit point and uses the time-scaled radius computed by
        // the caller.
        AreaDamageSolver.AreaDamageInput explosionInput = new AreaDamageSolver.AreaDamageInput();
        explosionInput.center = hit.hitPoint;
        explosionInput.radius = currentExplosionRadius;

        AreaDamageSolver.AreaDamageContext explosionContext = new AreaDamageSolver.AreaDamageContext();
        explosionContext.boardService = PlayerRegistry;
        explosionContext.rigidbodies  = MachineBodies;
        explosionContext.viewRegistry = TargetResolver;

        AreaDamageSolver.AreaDamageResult explosionResult = AreaDamageSolver.Solve(ref explosionInput, ref explosionContext, ref hit);

        if (explosionResult.players.Count > 0)
        {
            // Each target type is merged into its own list, so a machine can appear in one list
            // only.
            MergeExplosionDamage(playerResults, explosionResult.players, TargetType.Player, playerProjectile, damageStats);
        }

        if (explosionResult.fusionTowers.Count > 0)
        {
            MergeExplosionDamage(fusionTowerResults, explosionResult.fusionTowers, TargetType.FusionTower, playerProjectile, damageStats);
        }

        if (explosionResult.teamBases.Count > 0)
        {
            MergeExplosionDamage(otherResults, explosionResult.teamBases, TargetType.TeamBase, playerProjectile, damageStats);
        }
    }

    void MergeExplosionDamage(System.Collections.Generic.List<DamageTarget> targets, Dictionary<int, AreaDamageSolver.AreaDamageEntry> explosionHits, TargetType targetType, Simulation.IPlasmaProjectileStatsComponent plasmaGunStats, int damageStat)
    {
        _damageTargetsByMachine.Clear();

        // targets holds at most the single direct-hit entry here, so Dictionary.Add never meets a
        // duplicate machine id.
        for (int i = 0; i < targets.Count; i++)
        {
            _damageTargetsByMachine.Add(targets[i].MachineId, targets[i]);
        }

        var hitEnumerator = explosionHits.GetEnumerator();

        while (hitEnumerator.MoveNext())
        {
            KeyValuePair<int, AreaDamageSolver.AreaDamageEntry> explosionHit = hitEnumerator.Current;

            int machineId = explosionHit.Key;
            int ownerId   = MachineIdLookup.GetValue(targetType, machineId);

            // Explosion hits on machines whose owner is in the same group are skipped. A
            // direct-hit entry already in the list is kept regardless.
            if (TeamMembership.IsSameGroupAsPlayer(targetType, ownerId) == false)
            {
                // Falloff is measured against the unscaled currentExplosionRadius, not the scaled
                // search radius. For example, distance 3 in radius 7 gives closeness 4/7; with
                // damageAtEdge 10 and damage 50 that is 10 + 22.86, rounded up to 33.
                float closeness    = 1.0f - explosionHit.Value.distance / plasmaGunStats.currentExplosionRadius;
                int   scaledDamage = Mathf.CeilToInt(plasmaGunStats.damageAtEdge + closeness * (damageStat - plasmaGunStats.damageAtEdge));

                DamageTarget existingTarget;
                // Each machine keeps its highest damage. When the explosion wins, the direct-hit
                // cube is replaced by the explosion's cube.
                if (_damageTargetsByMachine.TryGetValue(machineId, out existingTarget) == false || existingTarget.Damage < scaledDamage)
                {
                    DamageTarget damageTarget = new DamageTarget();
                    damageTarget.MachineId  = machineId;
                    damageTarget.Damage     = scaledDamage;
                    damageTarget.Damageable = explosionHit.Value.cube;

                    _damageTargetsByMachine[machineId] = damageTarget;
                }
            }
        }

        // The list is rebuilt from the dictionary, so each machine appears once.
        targets.Clear();
        targets.AddRange(_damageTargetsByMachine.Values);
    }

    bool upgradeWeaponHitCheck(Cube hit)
    {
        if (hit != null && hit.upgradeLevel > 0)
        {
            return true;
        }

        return false;
    }

    public void OnProjectileHit(HitResult hitResult, IWorldGrid map, Simulation.PlasmaProjectileNode node, Transform projectileTransform)
    {
        TargetType targetType    = hitResult.targetType;
        // The body and view are looked up by the hit machine id and target type, and the full
        // damage stat is applied to the hit cube.
        Rigidbody  shipRigidbody = MachineBodies.Get(targetType, hitResult.hitTargetMachineId);

        System.Collections.Generic.List<ChunkInfo> damagedCubes = CollectDamagedCubes(hitResult, map, shipRigidbody, node.projectileDamageStats);

        SpawnImpact(damagedCubes, hitResult.hitPoint, hitResult.normal, targetType, projectileTransform.position, node);
    }

    System.Collections.Generic.List<ChunkInfo> CollectDamagedCubes(HitResult hitResult, IWorldGrid map, Rigidbody shipRigidbody, Simulation.IProjectileDamageStatsComponent projectileStats)
    {
        TargetType targetType = hitResult.targetType;
        // A new list is allocated per call, unlike the shared _validCubeResults used by
        // SpawnSplash.
        System.Collections.Generic.List<ChunkInfo> damagedCubes = new System.Collections.Generic.List<ChunkInfo>();

        Cube hitCube = null;
        if (TargetRules.IsPlayerType(targetType))
        {
            // Only player-type targets resolve a cube; for other types a null cube is handed to
            // ApplyDamageToCubes.
            hitCube = BoundsCalculator.GetCube(hitResult.hitInfo.voxel, map);
        }

        Dictionary<Cube, int> applyDamageToCubes = DamageCalculator.ApplyDamageToCubes(hitCube, projectileStats.damage, projectileStats, map, shipRigidbody, targetType);
        DamageCalculator.FindParentSafeCubes(hitResult.hitTargetMachineId, applyDamageToCubes, ref damagedCubes, targetType, map);

        return damagedCubes;
    }

    void SpawnImpact(System.Collections.Generic.List<ChunkInfo> damagedCubes, Vector3 hitPoint, Vector3 normal, TargetType targetType, Vector3 position, Simulation.PlasmaProjectileNode node)
    {
        if (damagedCubes.Count > 0)
        {
            // The first cube is used in the order FindParentSafeCubes produced, without the Id
            // sort SpawnSplash applies; the start position passed is the projectile's current
            // position.
            ChunkInfo firstCube      = damagedCubes[0];
            Rigidbody shipRigidbody  = MachineBodies.Get(targetType, firstCube.Id);
            Vector3   targetPosition = VoxelMath.GetWorldPosition(firstCube.Position, shipRigidbody, targetType);
            Vector3   finalHitPoint  = hitPoint - targetPosition;

            // The normal and offset arguments here are in the same order as the call in
            // SpawnSplash.
            _damageData.Fill(position, hitPoint, finalHitPoint, normal, node.ownerComponent.machineId, node.weaponSubcategory.weaponSubCategory, damagedCubes, MachineRegistry.GetElapsedSeconds());

            ExecuteDamageCommand(targetType, _damageData);
        }
    }

    ShotRaycaster.RayData CreateRay(Vector3 from, Vector3 to, out Vector3 direction, out float distance)
    {
        // Returns a unit direction and the segment length, and both out values describe the
        // returned ray.
        direction = to - from;
        distance  = direction.magnitude;
        direction = direction / distance;

        ShotRaycaster.RayData ray = new ShotRaycaster.RayData();
        ray.origin    = from;
        ray.direction = direction;
        ray.distance  = distance;

        return ray;
    }

#region QueueProjectileDeactivationRemove
    void QueueProjectileDeactivationRemove(int projectileId)
    {
        // The id is queued and resetProjectile is dispatched immediately; the queued node is read
        // back through the lookup, so the id must be stored there or the indexer throws.
        _projectilesIdsToDeactivate.Add(projectileId);

        Simulation.PlasmaProjectileNode node = _plasmaProjectilesLookUp[_projectilesIdsToDeactivate[_projectilesIdsToDeactivate.Count - 1]];

        int deactivate = node.ID;
        node.projectileAliveComponent.resetProjectile.Dispatch(ref deactivate);
    }

    void ExecuteQueuedProjectileDeactivationRemoves()
    {
        if(_projectilesIdsToDeactivate.Count > 0)
        {
            for(int i = 0; i < _projectilesIdsToDeactivate.Count; i++)
            {
                // Every queued id must still be in _plasmaProjectilesLookUp at this point, or the
                // indexer throws.
                Simulation.PlasmaProjectileNode projectile = _plasmaProjectilesLookUp[_projectilesIdsToDeactivate[i]];

                projectile.transformComponent.Transform.gameObject.SetActive(false);
            }
        }

        // The queue is cleared every tick, so each id is deactivated once per queuing.
        _projectilesIdsToDeactivate.Clear();
    }
#endregion

    void ExecuteDamageCommand(TargetType targetType, DamageData damageData)
    {
        // Damage for any other target type is silently dropped.
        if (targetType == TargetType.Player)
        {
            _fireWeaponCommand.Inject(damageData).Execute();
        }
        else if (targetType == TargetType.TeamBase)
        {
            _fireAtBaseCommand.Inject(damageData).Execute();
        }
        else if (targetType == TargetType.FusionTower)
        {
            _fusionTowerDamageCommand.Inject(damageData).Execute();
        }
    }

    internal void SortHits(ref System.Collections.Generic.List<ChunkInfo> validCubeResults)
    {
        // The comparison delegate is created once and cached in a static field, so later sorts
        // reuse it instead of allocating.
        if (_sortCuboidClosest== null)
        {
            _sortCuboidClosest= new System.Comparison<ChunkInfo>(_cuboidSortComparison);
        }
                    
        validCubeResults.Sort(_sortCuboidClosest);
    }

    static int _cuboidSortComparison(ChunkInfo a, ChunkInfo b)
    {
        // Orders cubes by ascending Id only; cubes with equal Ids keep no defined order.
        return a.Id.CompareTo(b.Id);
    }

    /// <summary>
    /// A value type, so entries read from a list are copies and changes must be written back.
    /// </summary>
    public struct DamageTarget
    {
        public Cube Damageable;
        public int  Damage;
        public int  MachineId;
    }

    FireMissCommand                                                     _fireMissCommand;
    FireWeaponCommand                                                   _fireWeaponCommand;
    FireWeaponAtBaseCommand                                             _fireAtBaseCommand;
    FusionTowerDamageCommand                                            _fusionTowerDamageCommand;

    Vector3 _shipGravity;

    /// <summary>
    /// One message and one DamageData instance are reused for every hit; each Fill or SetShotData
    /// overwrites the previous contents.
    /// </summary>
    FireShotMessage                                                     _fireShotMessage = new FireShotMessage();
    DamageData                                                          _damageData      = new DamageData();

    /// <summary>
    /// Per-hit scratch lists for player, team base and fusion tower damage targets, cleared at the
    /// start of each hit.
    /// </summary>
    System.Collections.Generic.List<DamageTarget> _playerResults = new System.Collections.Generic.List<DamageTarget>(30);
    System.Collections.Generic.List<DamageTarget> _otherResults = new System.Collections.Generic.List<DamageTarget>(30);
    System.Collections.Generic.List<DamageTarget> _fusionTowerResults = new System.Collections.Generic.List<DamageTarget>(30);

    System.Collections.Generic.List<ChunkInfo> _validCubeResults = new System.Collections.Generic.List<ChunkInfo>();

    /// <summary>
    /// Scratch map used only inside MergeExplosionDamage to keep one entry per machine id.
    /// </summary>
    Dictionary<int, DamageTarget>                                       _damageTargetsByMachine               = new Dictionary<int, DamageTarget>(10);

    Dictionary<int, Simulation.PlasmaProjectileNode>          _plasmaProjectilesLookUp              = new Dictionary<int, Simulation.PlasmaProjectileNode>();
    Dictionary<int, ShotRaycaster.ShotContext>                _worldReferenciesLookUp               = new Dictionary<int, ShotRaycaster.ShotContext>();

    /// <summary>
    /// Ids that ended this tick and are waiting for deactivation.
    /// </summary>
    FasterList<int>                                       _projectilesIdsToDeactivate           = new FasterList<int>();
    static System.Comparison<ChunkInfo>                               _sortCuboidClosest;
}
