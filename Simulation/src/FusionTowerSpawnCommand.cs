/*
 * Spawns three fusion towers, one per lane, once tower data arrives from an asynchronous request.
 * The factory builds each tower from the shared byte data. Each one is named, given cube health
 * from the spawn snapshot's level and scale values, registered with the target registries under
 * its lane index, and positioned on the minimap and in the world. Owned towers are tinted by team,
 * and each tower is announced through a target changed event. The snapshot set by Inject is read
 * throughout, so it must not change before the answer arrives.
 */
using UnityEngine;
using Svelto.Command;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System.Collections.Generic;

sealed class FusionTowerSpawnCommand : IInjectableCommand<object>
{
    [Inject]
    public TargetHierarchyMap CubeSlots { private get; set; }

    [Inject]
    public ComponentAssignService TowerPlacement { private get; set; }

    [Inject]
    public MachineBuilder2 TowerFactory { private get; set; }

    [Inject]
    public BoardService TowerVisuals { private get; set; }

    [Inject]
    public RigidbodyRegistry TowerMetadata { private get; set; }

    [Inject]
    public TargetRegistry2 TowerEffects { private get; set; }

    [Inject]
    public TargetRegistry TowerScaling { private get; set; }

    [Inject]
    public TargetViewRegistry TowerAuras { private get; set; }

    [Inject]
    public MinimapEngine TowerSkins { private get; set; }

    [Inject]
    public LocalServiceFactory RequestFactory { private get; set; }

    [Inject]
    public EventBus TowerSpawner { private get; set; }

    [Inject]
    public MaterialTinter TowerSelection { private get; set; }

    TransformSnapshot2 _spawnInfo;

    public ICommand Inject(object data)
    {
        _spawnInfo = data as TransformSnapshot2;
        return this;
    }

    public void Execute()
    {
        LoadTowerData();
    }

    void LoadTowerData()
    {
        // Execution does not finish here; all spawning happens in the answer callback.
        FetchTowersRequest request = ((IServiceRequestFactory)RequestFactory).Create<FetchTowersRequest>();
        request.SetAnswer(new ServiceAnswer<byte[]>(OnTowerDataLoaded));
        request.Execute();
    }

    void OnTowerDataLoaded(byte[] data)
    {
        // This one tuning instance is shared by all three towers' spawn events.
        TuningParameters tuning = new TuningParameters();
        tuning.level = _spawnInfo.frameIndex;
        tuning.scaleY = _spawnInfo.latency;
        tuning.scaleX = _spawnInfo.sendTime;
        SpawnTower(LayerPosition.top, data, tuning);
        SpawnTower(LayerPosition.mid, data, tuning);
        SpawnTower(LayerPosition.bot, data, tuning);
    }

    void SpawnTower(LayerPosition lane, byte[] data, TuningParameters tuning)
    {
        MachineViewContext context = new MachineViewContext();
        context.machineModel = new MachineModel(data);

        MachineWeaponSet weaponSet;
        CharacterView view;

        // The lane enum value is the index into the snapshot's flags, positions and rotations
        // arrays, and it doubles as the target id.
        int towerIndex = (int)lane;
        // An owner id of -1 marks a tower that no machine owns.
        int ownerId = _spawnInfo.flags[towerIndex];

        context.moduleList = new List<CharacterView>();
        context.activeIndex = towerIndex;

        TowerFactory.SpawnFusionTower(ref context, out weaponSet, out view);

        // moduleList is created before the factory call and this view is appended after it, so
        // moduleList[0] is always this tower's view.
        context.moduleList.Add(view);
        context.machineObject = view.machineRoot;
        context.graphRoot = weaponSet.graphRoot;
        context.machineObject.SetActive(true);
        context.machineObject.name = ResourceStrings.Lookup(-700155066) + lane.ToString();

        // Unowned towers start at health from the base scale, owned ones at their max health.
        ApplyTuning(context.pendingEvents, ownerId == -1);
        RegisterTower(context, towerIndex, ownerId);

        TowerSkins.SetTowerPosition(_spawnInfo.positions[towerIndex], towerIndex);

        GameObject cubeObject = context.machineObject.GetComponentInChildren<CubeInstance>().gameObject;
        Transform cubeTransform = cubeObject.transform;

        // For an unowned tower this compares -1 with the current machine id, and the team
        // colouring below is skipped.
        bool isOwned = IsLocalMachine(ownerId);
        if (ownerId != -1)
        {
            TowerSkins.SetTowerTeam(isOwned, towerIndex);
            TowerSelection.ApplyTeamColors(!isOwned, context.machineObject);
            CubeFusionTower fusionTower = cubeObject.GetComponent<CubeFusionTower>();
            fusionTower.SwitchColours(isOwned);
        }

        PlaceTower(context, _spawnInfo.positions[towerIndex], _spawnInfo.rotations[towerIndex], cubeTransform);

        TargetChangedEvent spawnEvent = new TargetChangedEvent(towerIndex, ownerId, isOwned, TargetType.FusionTower, context, tuning);
        TowerSpawner.Publish(spawnEvent);
    }

    bool IsLocalMachine(int ownerId)
    {
        // The static current machine id is read at call time.
        return MachineRegistry.GetCurrentMachineId() == ownerId;
    }

    void ApplyTuning(FasterList<Cube> cubes, bool unowned)
    {
        int level = _spawnInfo.frameIndex;
        float baseScale = _spawnInfo.sendTime;
        float ownedScale = _spawnInfo.latency;

        for (int i = 0; i < cubes.Count; i++)
        {
            // Max health is level times the owned scale, rounded up: level 3 and scale 1.5 give
            // 4.5, so 5.
            cubes[i].maxHealth = Mathf.CeilToInt(level * ownedScale);

            Cube cube = cubes[i];
            int health;
            if (unowned)
            {
                // Unowned health uses the base scale instead: level 3 and base 2.2 give 6.6, so 7,
                // which can be above max health when the base scale is larger.
                health = Mathf.CeilToInt(level * baseScale);
            }
            else
            {
                health = cubes[i].maxHealth;
            }
            cube.health = health;
        }
    }

    void RegisterTower(MachineViewContext context, int towerIndex, int ownerId)
    {
        int targetId = towerIndex;

        // Every registry receives the same lane-derived id, so the tower's graph, object,
        // rigidbody and view share one key.
        CubeSlots.Register(TargetType.FusionTower, towerIndex, targetId);
        CubeSlots.SetStored(TargetType.FusionTower, towerIndex, targetId);
        TowerPlacement.Assign(TargetType.FusionTower, targetId, context.graphRoot);
        TowerVisuals.RegisterObject(TargetType.FusionTower, targetId, context.machineObject);
        // This must run after SpawnTower appends the view, since it reads moduleList[0].
        TowerMetadata.Register(TargetType.FusionTower, targetId, context.moduleList[0].rigidBody);
        TowerAuras.RegisterView(TargetType.FusionTower, targetId, context.modelSource);
        TowerEffects.AddTarget(TargetType.FusionTower, towerIndex);
        TowerScaling.AddTarget(TargetType.FusionTower, towerIndex, ownerId);
    }

    void PlaceTower(MachineViewContext context, Vector3 position, Quaternion rotation, Transform cubeTransform)
    {
        // Only position and rotation are set; scale is left as spawned.
        Transform towerTransform = context.moduleList[0].machineRoot.transform;
        towerTransform.position = position;
        towerTransform.rotation = rotation;
    }
}
