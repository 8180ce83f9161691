using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

    /// <summary>
    /// Keeps one laser sight per player and points it each tick at where that player's currently
    /// selected laser weapon would hit. Selecting a weapon without a laser hides the sight.
    /// </summary>
    internal sealed class TargetingLaserEngine : INodeEngine<INode>, IDependencyAware, IEngine, INodeEngine, ITickable, ITickableBase
    {
        void IDependencyAware.OnDependenciesInjected()
        {
            // The prefab's graphics data supplies the laser prefabs and the length used for
            // texture scrolling. It must load before any node is added.
            var dataprefab = Resources.Load<GameObject>(ResourceStrings.Lookup(-700155671));
            railStateData = dataprefab.GetComponent<RailStateGraphicsData>();
        }

        void ITickable.Tick(float obj)
        {
            // The camera is looked up lazily because the main camera may not exist yet when the
            // engine is built.
            if (bembotCamera == null)
            {
                bembotCamera = Camera.main.transform;
            }

            // Only players with a laser weapon currently selected are ticked.
            using (var dictionaryEnumerator = scenesToDisplayedWeapons.GetEnumerator())
                while (dictionaryEnumerator.MoveNext())
                {
                    var player = dictionaryEnumerator.Current.Key;
                    var weapon = dictionaryEnumerator.Current.Value;
                    TickSight(player, weapon);
                }
        }

        [Inject] public TargetHierarchyMap OwnerLookup { private get { return ownerLookup; } set { ownerLookup = value; } }
        [Inject] public TargetRegistry TargetRelations { private get { return targetRelations; } set { targetRelations = value; } }
        [Inject] public BoardService Registry { private get { return registry; } set { registry = value; } }
        [Inject] public TargetViewRegistry PrefabProvider { private get { return prefabProvider; } set { prefabProvider = value; } }

        public Type[] AcceptedNodes()
        {
            return new Type[] { typeof(WeaponWithLaserPointerNode), typeof(WeaponWithoutLaserPointerNode) };
        }

        /// <summary>
        /// Laser weapons are grouped per owning machine by node ID, so the selection callback can
        /// map an index back to a weapon.
        /// </summary>
        public void Add(INode node)
        {
            if (node is WeaponWithLaserPointerNode)
            {
                var obj = node as WeaponWithLaserPointerNode;
                obj.fireOrderComponent.nextElegibleWeaponToFire.observers += OnLaserWeaponSelected;

                var aimingPlayerPlayerId = obj.ownerComponent.machineId;
                Dictionary<int, WeaponWithLaserPointerNode> dict;

                if (!weaponsAimedByPlayers.TryGetValue(aimingPlayerPlayerId, out dict))
                {
                    dict = new Dictionary<int, WeaponWithLaserPointerNode>();
                    weaponsAimedByPlayers[aimingPlayerPlayerId] = dict;
                }

                dict[obj.ID] = obj;

                // Creates at most one laser per player, however many laser weapons that player
                // has.
                CreateLasersForPlayer(aimingPlayerPlayerId);
            }
            else if (node is WeaponWithoutLaserPointerNode)
            {
                var obj = node as WeaponWithoutLaserPointerNode;
                obj.fireOrderComponent.nextElegibleWeaponToFire.observers += OnOtherWeaponSelected;
            }
        }

        public void Remove(INode node)
        {
            if (node is WeaponWithLaserPointerNode)
            {
                var obj = node as WeaponWithLaserPointerNode;
                obj.fireOrderComponent.nextElegibleWeaponToFire.observers -= OnLaserWeaponSelected;

                var aimingPlayerId = obj.ownerComponent.machineId;
                Dictionary<int, WeaponWithLaserPointerNode> weaponsByObjectID;

                if (weaponsAimedByPlayers.TryGetValue(aimingPlayerId, out weaponsByObjectID))
                {
                    weaponsByObjectID.Remove(obj.ID);
                }

                WeaponWithLaserPointerNode weaponLocalPlayerCouldAlsoBeUsing;
                // Clears the displayed weapon only if it is the one being removed. The player's
                // laser object itself is kept.
                if (scenesToDisplayedWeapons.TryGetValue(aimingPlayerId, out weaponLocalPlayerCouldAlsoBeUsing) && weaponLocalPlayerCouldAlsoBeUsing == obj)
                {
                    scenesToDisplayedWeapons.Remove(aimingPlayerId);
                }
            }
            else if (node is WeaponWithoutLaserPointerNode)
            {
                var obj = node as WeaponWithoutLaserPointerNode;
                obj.fireOrderComponent.nextElegibleWeaponToFire.observers -= OnOtherWeaponSelected;
            }
        }

        /// <summary>
        /// The local player's laser has no material, because only other players' lasers get texture
        /// scrolling. Allies and enemies use different prefabs.
        /// </summary>
        private void CreateLasersForPlayer(int player)
        {
            if (!laserTransformByPlayer.ContainsKey(player))
            {
                var targetMachineId = OwnerLookup.GetValue(TargetType.Player, player);
                if (TargetRelations.IsPlayer(TargetType.Player, targetMachineId))
                {
                    var laserData = new LaserEffect
                    {
                        TargetTransform = UnityEngine.Object.Instantiate(railStateData.targetingLaserPrefab).transform
                    };
                    laserTransformByPlayer[player] = laserData;
                }
                else
                {
                    GameObject laser;
                    if (TargetRelations.IsSameGroupAsPlayer(TargetType.Player, targetMachineId))
                    {
                        laser = UnityEngine.Object.Instantiate(railStateData.targetingLaserPrefabAlly);
                    }
                    else
                    {
                        laser = UnityEngine.Object.Instantiate(railStateData.targetingLaserPrefabEnemy);
                    }

                    var laserData = new LaserEffect
                    {
                        TargetTransform = laser.transform,
                        TargetMaterial = laser.GetComponentInChildren<Renderer>().material
                    };
                    laserTransformByPlayer[player] = laserData;
                }
            }
        }

        private void OnLaserWeaponSelected(IWeaponOwnerComponent ownerComponent, int index)
        {
            var aimingPlayerPlayerId = ownerComponent.machineId;
            // The index is used as a weapon node ID key. An ID that was never added throws.
            EnableLaserForPlayer(aimingPlayerPlayerId, weaponsAimedByPlayers[aimingPlayerPlayerId][index]);
        }

        private void OnOtherWeaponSelected(IWeaponOwnerComponent ownerComponent, int index)
        {
            var aimingPlayerPlayerId = ownerComponent.machineId;
            HideLaserForPlayer(aimingPlayerPlayerId);
        }

        private void EnableLaserForPlayer(int player, WeaponWithLaserPointerNode weapon)
        {
            scenesToDisplayedWeapons[player] = weapon;
            // Positions the sight right away so it does not appear at a stale location for a
            // frame.
            TickSight(player, weapon);
            var laserTransform = laserTransformByPlayer[player].TargetTransform;
            if (laserTransform != null)
            {
                laserTransform.gameObject.SetActive(true);
            }
        }

        private void HideLaserForPlayer(int player)
        {
            scenesToDisplayedWeapons.Remove(player);
            LaserEffect laserData;
            if (laserTransformByPlayer.TryGetValue(player, out laserData))
            {
                var laserTransform = laserData.TargetTransform;
                if (laserTransform != null)
                {
                    laserTransform.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Hides the sight when the weapon transform is missing or inactive, or when the raycast
        /// reports no hit.
        /// </summary>
        private void TickSight(int player, WeaponWithLaserPointerNode weapon)
        {
            var laserData = laserTransformByPlayer[player];

            var laserTransform = laserData.TargetTransform;

            if (laserTransform == null)
            {
                return;
            }

            Vector3 hitPoint, fireDirection, projectileDestination;
            if (weapon.transformComponent.Transform != null && weapon.transformComponent.Transform.gameObject.activeInHierarchy &&
                GetHitPointFromAimingWeapon(weapon, out hitPoint, out fireDirection, out projectileDestination))
            {
                laserTransform.gameObject.SetActive(true);
                laserTransform.position = hitPoint;
                if (weapon.ownerComponent.weaponOwnedByMe)
                {
                    // The local player's sight faces along the hit normal and is rolled toward the
                    // camera.
                    laserTransform.LookAt(hitPoint + fireDirection, bembotCamera.position - hitPoint);
                }
                else
                {
                    // Other players' sights face back toward the weapon, and their texture scrolls
                    // with the beam length.
                    laserTransform.LookAt(weapon.transformComponent.Transform, bembotCamera.position - hitPoint);
                    UpdateLaserTexture(laserData.TargetMaterial, Vector3.Distance(hitPoint, projectileDestination));
                }
            }
            else
            {
                laserTransform.gameObject.SetActive(false);
            }
        }

        private bool GetHitPointFromAimingWeapon(WeaponWithLaserPointerNode weapon, out Vector3 hitPoint, out Vector3 hitNormal, out Vector3 projectileDestination)
        {
            var rayData = new ShotRaycaster.RayData();
            // Rays start from the active muzzle, so switching muzzle changes the origin.
            var railWeapon = weapon.muzzleComponent.muzzleFlashLocations[weapon.muzzleComponent.activeMuzzleFlash];

            projectileDestination = railWeapon.position;
            rayData.origin = projectileDestination;
            rayData.direction = railWeapon.forward;
            rayData.distance = weapon.projectileRangeStats.maxRange;

            var shotContext = new ShotRaycaster.ShotContext();
            shotContext.linking = Registry;
            shotContext.players = TargetRelations;
            shotContext.playerMachineIdProvider = OwnerLookup;
            shotContext.machineIdLookup = PrefabProvider;

            // The tag passed to the raycast depends on whether the owner is an enemy.
            if (weapon.ownerComponent.isEnemy)
            {
                shotContext.enemyShieldTag = ShotRaycaster.TeamTag;
            }
            else
            {
                shotContext.enemyShieldTag = ShotRaycaster.ShieldTag;
            }

            shotContext.machineId = weapon.ownerComponent.ownerId;
            shotContext.ignoreSelf = false;

            var hit = new HitResult();
            // Default normal if the raycast leaves it unset.
            hit.normal = Vector3.up;

            var result = ShotRaycaster.RaycastIonCannon(ref rayData, ref shotContext, ref hit);
            hitPoint = hit.hitPoint;
            hitNormal = hit.normal;

            return result;
        }

        /// <summary>
        /// Beams shorter than twice the laser length get a negative offset. For example, length 5
        /// and distance 5 gives 5/10 - 1 = -0.5. Longer beams use 1.
        /// </summary>
        private void UpdateLaserTexture(Material laserMaterial, float distance)
        {
            var num = 1f;
            if (distance < railStateData.lasersLength * 2f)
            {
                num = distance / (railStateData.lasersLength * 2f) - 1f;
            }

            laserMaterial.mainTextureOffset = new Vector2(0f, num);
        }

        private IRailStateGraphicsData railStateData;
        private Transform bembotCamera;
        private TargetHierarchyMap ownerLookup;
        private TargetRegistry targetRelations;
        private BoardService registry;
        private TargetViewRegistry prefabProvider;
        private Dictionary<int, Dictionary<int, WeaponWithLaserPointerNode>> weaponsAimedByPlayers = new Dictionary<int, Dictionary<int, WeaponWithLaserPointerNode>>();
        private Dictionary<int, LaserEffect> laserTransformByPlayer = new Dictionary<int, LaserEffect>();
        private Dictionary<int, WeaponWithLaserPointerNode> scenesToDisplayedWeapons = new Dictionary<int, WeaponWithLaserPointerNode>();
    }
