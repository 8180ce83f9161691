/// <summary>
/// Sets up the modules of a player's machine when BuildEvents reports the player; the listener is
/// attached after dependency injection and removed at framework destruction. OnPlayerReady walks
/// the profile's pendingEvents from last to first. Cloak, shield and teleport cubes get their
/// ModuleMonoBehaviour owner set. Other weapons get owner, group, active index, player, enemy and
/// ready flags, and grid position on their BaseWeaponMonoBehaviour. Non-batchable non-weapons get
/// owner and cube type ID on PowerModuleEntity. Each of these chunk objects is then built with
/// EnginesRoot, keyed by instance ID, even when the component is missing; batchable non-weapons are
/// skipped.
/// </summary>
internal sealed class ShipModuleBuilder : IDependencyAware, Svelto.Context.IWaitForFrameworkDestruction {
    private EventBus buildEvents;
    private TargetRegistry targetResolver;
    private Svelto.ES.UnityEnginesRoot enginesRoot;
    public ShipModuleBuilder() {
    }
    void IDependencyAware.OnDependenciesInjected() {
        BuildEvents.AddPlayerListener(new System.Action<PlayerInfo>(OnPlayerReady));
    }
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        BuildEvents.RemovePlayerListener(new System.Action<PlayerInfo>(OnPlayerReady));
    }
    [Svelto.IoC.Inject]
    internal EventBus BuildEvents {
        private get { return buildEvents; }
        set {
            buildEvents = value;
        }
    }
    [Svelto.IoC.Inject]
    internal TargetRegistry TargetResolver {
        private get { return targetResolver; }
        set {
            targetResolver = value;
        }
    }
    [Svelto.IoC.Inject]
    internal Svelto.ES.UnityEnginesRoot EnginesRoot {
        private get { return enginesRoot; }
        set {
            enginesRoot = value;
        }
    }
    private void OnPlayerReady(PlayerInfo player) {
        int ownerId;
        Cube cube;
        MachineViewContext context = player.profile;
        ownerId = player.playerId;
        int index;
        WeaponCategory category;
        UnityEngine.Transform moduleTransform;
        Simulation.BaseWeaponMonoBehaviour weapon;
        UnityEngine.Transform powerTransform;
        Simulation.PowerModuleEntity powerModule;
        Simulation.ModuleMonoBehaviour module;
        int groupId = TargetResolver.GetGroup(TargetType.Player, ownerId);
        int activeIndex = context.activeIndex;
        for (index = context.pendingEvents.Count - 1; index >= 0; index--) {
            cube = context.pendingEvents[index];
            category = cube.GetPersistentCubeData().weaponCategory;
            if (category != WeaponCategory.NotAWeapon) {
                moduleTransform = context.modelSource.GetChunkObject(cube.gridPosition).transform;
                if (category == WeaponCategory.CloakModule || category == WeaponCategory.ShieldModule || category == WeaponCategory.TeleportModule) {
                    module = moduleTransform.GetComponent<Simulation.ModuleMonoBehaviour>();
                    if (module != null) {
                        module.SetOwner(ownerId);
                    }
                } else {
                    bool isReady = player.isReady;
                    bool isPlayer = TargetResolver.IsPlayer(TargetType.Player, ownerId);
                    bool isEnemy = !TargetResolver.IsSameGroupAsPlayer(TargetType.Player, ownerId);
                    weapon = moduleTransform.GetComponent<Simulation.BaseWeaponMonoBehaviour>();
                    if (weapon != null) {
                        weapon.SetOwner(ownerId, groupId, activeIndex, isPlayer, isEnemy, isReady);
                        weapon.SetGridPos(cube.gridPosition);
                    }
                }
                EnginesRoot.BuildEntity(moduleTransform.gameObject.GetInstanceID(), moduleTransform.gameObject);
            } else if (!cube.GetPersistentCubeData().isBatchable) {
                powerTransform = context.modelSource.GetChunkObject(cube.gridPosition).transform;
                powerModule = powerTransform.GetComponent<Simulation.PowerModuleEntity>();
                if (powerModule != null) {
                    powerModule.SetOwner(ownerId);
                    powerModule.SetCubeHashCode(cube.GetPersistentCubeData().cubeType.ID);
                }
                EnginesRoot.BuildEntity(powerTransform.gameObject.GetInstanceID(), powerTransform.gameObject);
            }
        }
    }
}
