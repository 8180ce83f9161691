using UnityEngine;

/// <summary>
/// Shot tracing with shared static state: masks and result buffers are static and reused, so calls
/// must not overlap or run on multiple threads.
/// </summary>
internal static class ShotRaycaster
{
    public static readonly string ShieldTag = ResourceStrings.Lookup(-700164496);
    public static readonly string TeamTag = ResourceStrings.Lookup(-700164504);
    public static int activeTargetMask = PhysicsLayers.LAYER_FILTER_DAMAGE;
    public static int playerMask = PhysicsLayers.LAYER_FILTER_DAMAGE_PLAYER;
    public static int environmentMask = PhysicsLayers.LAYER_FILTER_ENVIRONMENT;
    public static int shieldMask = PhysicsLayers.LAYER_FILTER_SHIELD;
    private static HitCollector.HitQuery hitQuery = new HitCollector.HitQuery();

    /// <summary>
    /// A one-slot buffer shared by the single-result overloads; its contents are overwritten by the
    /// next call.
    /// </summary>
    private static HitResult[] reusableHitResults = new HitResult[1];

    public static bool Raycast(ref RayData ray, ref ShotContext shotContext, ref HitResult hitResult)
    {
        int count;
        bool getHit = Raycast(ref ray, ref ray, ref shotContext, reusableHitResults, out count, 1);
        hitResult = reusableHitResults[0];
        return getHit;
    }

    public static bool Raycast(ref RayData ray, ref RayData nonSelfIgnoringRay, ref ShotContext shotContext, ref HitResult hitResult)
    {
        int count;
        bool getHit = Raycast(ref ray, ref nonSelfIgnoringRay, ref shotContext, reusableHitResults, out count, 1);
        hitResult = reusableHitResults[0];
        return getHit;
    }

    public static bool Raycast(ref RayData ray, ref ShotContext shotContext, HitResult[] results, out int count, int maximumHitResults)
    {
        return Raycast(ref ray, ref ray, ref shotContext, results, out count, maximumHitResults);
    }

    public static bool Raycast(ref RayData ray, ref RayData nonSelfIgnoringRay, ref ShotContext shotContext, HitResult[] results, out int count, int maximumHitResults)
    {
        count = 0;
        for (int i = 0; i < results.Length; ++i)
        {
            results[i].SetFromRay(ref ray);
        }

        // First checks whether the ray hits the shooter's own machine; that self hit is returned
        // before any other target is tested.
        if (shotContext.ignoreSelf)
        {
            if (RayYieldsHitResults(ref ray, ref shotContext, results, PhysicsLayers.LAYER_FILTER_DAMAGE_PLAYERS_AND_ENVIRONMENT))
            {
                return true;
            }

            // The static activeTargetMask chosen here is read by the shield-aware raycast below,
            // so it has to be set before that call.
            activeTargetMask = PhysicsLayers.LAYER_FILTER_DAMAGE_ENEMY;
        }
        else if (shotContext.players.IsPlayer(TargetType.Player, shotContext.machineId))
        {
            if (RayYieldsHitResults(ref ray, ref shotContext, results, PhysicsLayers.LAYER_FILTER_DAMAGE_PLAYER))
            {
                return true;
            }

            activeTargetMask = PhysicsLayers.LAYER_FILTER_DAMAGE;
        }
        else
        {
            if (RayYieldsHitResults(ref ray, ref shotContext, results, PhysicsLayers.LAYER_FILTER_DAMAGE_ENEMY_AND_ENVIRONMENT))
            {
                return true;
            }

            activeTargetMask = PhysicsLayers.LAYER_FILTER_DAMAGE_OTHERS;
        }

        // The final trace can use a different ray, so a ray that skips the shooter's own colliders
        // can still hit them here.
        return RayYieldsHitResults(ref nonSelfIgnoringRay, ref shotContext, true, results, out count, false);
    }

    public static bool RaycastIonCannon(ref RayData p_ray, ref ShotContext shotContext, ref HitResult hitResult)
    {
        bool getHit = RaycastIonCannon(ref p_ray, ref shotContext, reusableHitResults, true);
        hitResult = reusableHitResults[0];
        return getHit;
    }

    public static bool RaycastIonCannon(ref RayData p_ray, ref ShotContext shotContext, HitResult[] results, bool considerEnvironment)
    {
        for (int i = 0; i < results.Length; ++i)
        {
            results[i].SetFromRay(ref p_ray);
        }

        // The shooter compared with the local player id chooses which damage layer the ion cannon
        // can hit.
        if (shotContext.machineId == shotContext.players.GetPlayerId())
        {
            activeTargetMask = PhysicsLayers.LAYER_FILTER_DAMAGE;
        }
        else
        {
            activeTargetMask = PhysicsLayers.LAYER_FILTER_DAMAGE_ENEMY;
        }

        int countResults;
        return RayYieldsHitResults(ref p_ray, ref shotContext, false, results, out countResults, considerEnvironment);
    }

    /// <summary>
    /// Traces damage layers and fusion shields; an own-team shield is passed over, an enemy-tagged
    /// shield ends the shot, and environment is the fallback.
    /// </summary>
    private static bool RayYieldsHitResults(ref RayData machineSpaceRay, ref ShotContext shotContext, bool checkShields, HitResult[] resultArray, out int resultsCount, bool isFilteredPreference)
    {
        resultsCount = 0;
        bool hitResult = false;
        bool testFireRaycastHit;
        bool environmentRaycastHit;
        RaycastHit hit;

        testFireRaycastHit = Physics.Raycast(machineSpaceRay.origin, machineSpaceRay.direction, out hit, machineSpaceRay.distance, activeTargetMask | 1 << PhysicsLayers.LAYER_FUSION_SHIELD);
        environmentRaycastHit = false;

        if (checkShields)
        {
            if (testFireRaycastHit)
            {
                RaycastHit testHit;
                // Casts back from the hit point toward the origin so a shield the ray started
                // inside is found between shooter and target.
                environmentRaycastHit = Physics.Raycast(hit.point, -machineSpaceRay.direction, out testHit, Vector3.Distance(machineSpaceRay.origin, hit.point), 1 << PhysicsLayers.LAYER_FUSION_SHIELD);
                if (environmentRaycastHit)
                {
                    TargetType testType = TargetRules.LayerToTargetType(testHit.collider.gameObject.layer);
                    if (testType == TargetType.FusionShield)
                    {
                        hit = testHit;
                    }
                }
            }
            else
            {
                // With no forward hit, casting back from the far end of the ray finds a shield
                // enclosing the origin; only an enemy-tagged one counts.
                environmentRaycastHit = Physics.Raycast(machineSpaceRay.origin + (machineSpaceRay.direction * machineSpaceRay.distance), -machineSpaceRay.direction, out hit, machineSpaceRay.distance, activeTargetMask | 1 << PhysicsLayers.LAYER_FUSION_SHIELD);
                if (environmentRaycastHit && hit.collider && hit.collider.tag != shotContext.enemyShieldTag)
                {
                    environmentRaycastHit = false;
                }
            }
        }

        if (testFireRaycastHit || environmentRaycastHit)
        {
            TargetType type;
            type = TargetRules.LayerToTargetType(hit.collider.gameObject.layer);

            if (checkShields && type == TargetType.FusionShield && hit.collider.tag != shotContext.enemyShieldTag && !shotContext.ignoreSelf)
            {
                bool enemyShieldFound = false;
                // Looks past a non-enemy shield for an enemy shield further along the ray.
                var hits = Physics.RaycastAll(hit.point, machineSpaceRay.direction, machineSpaceRay.distance, 1 << PhysicsLayers.LAYER_FUSION_SHIELD);
                foreach (var h in hits)
                {
                    if (h.collider.tag == shotContext.enemyShieldTag)
                    {
                        enemyShieldFound = true;
                        hit = h;
                        type = TargetType.FusionShield;
                        break;
                    }
                }

                if (!(enemyShieldFound))
                {
                    // With no enemy shield behind it, the trace is repeated with shields left out,
                    // so the shot goes through the friendly shield.
                    testFireRaycastHit = Physics.Raycast(machineSpaceRay.origin, machineSpaceRay.direction, out hit, machineSpaceRay.distance, activeTargetMask);
                    if (testFireRaycastHit)
                    {
                        type = TargetRules.LayerToTargetType(hit.collider.gameObject.layer);
                    }
                }
            }

            if (testFireRaycastHit || environmentRaycastHit)
            {
                if (TargetRules.IsMachine(type))
                {
                    GameObject hitGameObject = GameObjectUtils.GetRootObject(hit.transform);
                    int targetMachineId = shotContext.linking.GetTargetId(type, hitGameObject);
                    int playerMachineId = shotContext.playerMachineIdProvider.GetValue(type, targetMachineId);

                    // True when the hit target is in the shooter's group, meaning an ally or own
                    // base.
                    bool OpponentOrSelfOwnerBase = shotContext.players.GetGroup(type, playerMachineId) ==
                        shotContext.players.GetGroup(TargetType.Player, shotContext.machineId);

                    // With isFilteredPreference, hits on the shooter's own group are not
                    // collected.
                    if (!isFilteredPreference || !OpponentOrSelfOwnerBase)
                    {
                        resultsCount = GetFilteredHitResults(ref machineSpaceRay, type, hit, ref shotContext, targetMachineId, resultArray);
                        for(int i = 0; i < resultsCount; ++i)
                        {
                            if (type == TargetType.Player)
                            {
                                resultArray[i].hitAlly = OpponentOrSelfOwnerBase;
                            }
                            else if (type == TargetType.TeamBase || type == TargetType.FusionTower)
                            {
                                resultArray[i].hitOwnBase = OpponentOrSelfOwnerBase;
                            }
                        }

                        hitResult = (resultsCount > 0);
                    }
                }
                else if (checkShields && !hitResult && (type == TargetType.FusionShield)
                    && hit.collider != null && hit.collider.tag == shotContext.enemyShieldTag)
                {
                        HitResult hitResultObj = resultArray[0];
                        hitResultObj.hitPoint = hit.point;
                        hitResultObj.normal = hit.normal;
                        hitResultObj.targetType = TargetType.FusionShield;
                        resultArray[0] = hitResultObj;
                        hitResult = true;
                }


                // If nothing hittable was collected, the environment is tried so the shot still
                // stops on terrain.
                if (!hitResult)
                {
                    testFireRaycastHit = Physics.Raycast(machineSpaceRay.origin, machineSpaceRay.direction, out hit, machineSpaceRay.distance, environmentMask);

                    if (testFireRaycastHit)
                    {
                        HitResult hitResultObj = resultArray[0];
                        hitResultObj.hitPoint = hit.point;
                        hitResultObj.normal = hit.normal;
                        hitResultObj.targetType = TargetType.Environment;
                        resultArray[0] = hitResultObj;
                        hitResult = true;
                    }
                }
            }
        }

        // Can be true while no result was written, for example a filtered own-group hit with no
        // environment behind it.
        return testFireRaycastHit || environmentRaycastHit;
    }

    /// <summary>
    /// Casts against one filter and reports whether any collected hit belongs to the shooter's own
    /// machine.
    /// </summary>
    private static bool RayYieldsHitResults(ref RayData machineSpaceRay, ref ShotContext shotContext, HitResult[] resultArray, int filter)
    {
        bool hitSelf = false;
        RaycastHit hit;

        if (Physics.Raycast(machineSpaceRay.origin, machineSpaceRay.direction, out hit, machineSpaceRay.distance, filter) && TargetRules.IsMachine(TargetRules.LayerToTargetType(hit.collider.gameObject.layer)))
        {
            GameObject hitGameObject = GameObjectUtils.GetRootObject(hit.transform);
            int targetMachineId = shotContext.linking.GetTargetId(TargetType.Player, hitGameObject);
            int countResults = GetFilteredHitResults(ref machineSpaceRay, TargetType.Player, hit, ref shotContext, targetMachineId, resultArray);
            for (int i = 0; i < countResults; ++i)
            {
                int hitId = shotContext.playerMachineIdProvider.GetValue(TargetType.Player, resultArray[i].hitTargetMachineId);
                bool isSelf = hitId == shotContext.machineId;
                resultArray[i].hitSelf = isSelf;
                hitSelf |= isSelf;
            }
        }
        return hitSelf;
    }

    private static int GetFilteredHitResults(ref RayData machineSpaceRay, TargetType type, RaycastHit hit, ref ShotContext shotContext, int targetMachineId, HitResult[] hitResults)
    {
        IWorldGrid targetGrid = shotContext.machineIdLookup.GetView(type, targetMachineId);
        Rigidbody rigidbodyRoot = hit.rigidbody;

        hitQuery.Initialize(hit.point, rigidbodyRoot, machineSpaceRay.origin,
            machineSpaceRay.direction, machineSpaceRay.distance, targetGrid, type, null);
        int countResults = HitCollector.CollectHits(hitQuery, hitResults);

        if (countResults > 0)
        {
            Vector3 rigidbodyRootPosition = rigidbodyRoot.position;
            Quaternion rigidbodyRootRotation = rigidbodyRoot.rotation;

            for (int i = 0; i < countResults; i++)
            {
                HitResult hitResult = hitResults[i];
                // Hit points come in machine-local voxel space and are turned into world space
                // with the rigidbody pose.
                Vector3 machineSpaceHitPoint = VoxelMath.ToWorldPosition(hitResult.hitInfo.voxel, type);
                Vector3 worldSpaceHitPoint = rigidbodyRootPosition + rigidbodyRootRotation * machineSpaceHitPoint;
                hitResult.hitTargetMachineId = targetMachineId;
                hitResult.hitPoint = worldSpaceHitPoint;
                hitResult.normal = hit.normal;
                hitResult.targetType = type;
                hitResults[i] = hitResult;
            }
        }

        return countResults;
    }

    public struct ShotContext
    {
        public BoardService linking;
        public TargetRegistry players;
        public TargetHierarchyMap playerMachineIdProvider;
        public TargetViewRegistry machineIdLookup;
        public string enemyShieldTag;
        public int machineId;
        public bool ignoreSelf;

        public void Setup(int machineId, bool ignoreSelf, string enemyShieldTag)
        {
            this.machineId = machineId;
            this.ignoreSelf = ignoreSelf;
            this.enemyShieldTag = enemyShieldTag;
        }
    }

    public struct RayData
    {
        public Vector3 origin;
        public Vector3 direction;
        public float distance;
    }
}
