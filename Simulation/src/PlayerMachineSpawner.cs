/*
 * Builds and spawns an AI-driven player machine from serialized machine and color data. A color
 * palette is requested when dependencies are injected; its result colors the cubes and the batched
 * chunk mesh, and a failure is reported once framework initialization completes.
 * SpawnPlayerMachine builds the cubes into a grid and sorts them into batched and individually
 * rendered groups. It then creates the machine view at the origin, attaches AI movement components
 * when there are cubes, moves the machine to the spawn node facing the next node, and finally runs
 * a spawn command with the assembled context.
 */
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class PlayerMachineSpawner : IDependencyAware, IWaitForFrameworkInitialization
{
  ColorPaletteData _colorPaletteData;
  /// <summary>
  /// Set only by a failed palette request; OnFrameworkInitialized reports it once and then resets
  /// it to null.
  /// </summary>
  ServiceBehaviour _behaviour = null;
  /// <summary>
  /// Passed to every MachineBuilder this spawner creates, so the same dictionary is reused across
  /// spawns.
  /// </summary>
  Dictionary<CubeTypeID, GameObject> _cubeObjects = new Dictionary<CubeTypeID, GameObject>();

  [Inject]
  internal MachineSpawnService MachineSpawner { get; set; }

  [Inject]
  internal ICubeCatalog CubeCatalog { private get; set; }

  [Inject]
  internal ICubeFactory CubeFactory { private get; set; }

  [Inject]
  internal CubeCatalog CostCatalog { private get; set; }

  [Inject]
  internal CommandFactory2 ViewBuilder { private get; set; }

  [Inject]
  internal IMonoBehaviourFactory MonoFactory { private get; set; }

  [Inject]
  internal ITicker Ticker { private get; set; }

  [Inject]
  internal TargetTracker DataStore { private get; set; }

  [Inject]
  internal ICubeLoader AttachService { private get; set; }

  [Inject]
  internal IServiceRequestFactory RequestFactory { private get; set; }

  [Inject]
  internal GameConfigService ConfigService { private get; set; }

  [Inject]
  internal Svelto.ES.UnityEnginesRoot UnityRoot { private get; set; }

  [Inject]
  internal IEntityFactory EntityFactory { private get; set; }

  void IDependencyAware.OnDependenciesInjected()
  {
    // The answer callbacks store either the palette or the failure behaviour. Spawning relies on
    // the palette having arrived, because ApplyCubeColor and the chunk mesh builder both read it.
    ColorPaletteRequest2 colorPaletteRequest = RequestFactory.Create<ColorPaletteRequest2>();

    colorPaletteRequest.SetAnswer(
    new ServiceAnswer<ColorPaletteData>
      (
        (ColorPaletteData colorPalette) =>
        {
          _colorPaletteData = colorPalette;
        },
        (ServiceBehaviour serviceBehaviour) =>
        {
          _behaviour = serviceBehaviour;
        }
      )
    );

    colorPaletteRequest.Execute();
  }

  void IWaitForFrameworkInitialization.OnFrameworkInitialized()
  {
    if (_behaviour != null)
    {
      // Logs the captured exception when there is one and a generic exception otherwise, then
      // shows the standard error window for the failure.
      if (_behaviour.exceptionThrown != null)
      {
        Debug.LogException(_behaviour.exceptionThrown);
      }
      else
      {
        Debug.LogException(new Exception(ResourceStrings.Lookup(-700057771)));
      }

      ErrorWindow.ShowStandardErrorWindow(_behaviour);
      _behaviour = null;
    }
  }

  public void SpawnPlayerMachine(byte[] machineData, byte[] colorData, string ownerName, string machineName, int aiIndex)
  {
    // These are fresh settings: only the label is set here, from the machine name, before they are
    // registered below.
    MovementSettings movementSettings = new MovementSettings();
    movementSettings.tuning = new MovementSettings2();
    movementSettings.label = machineName;
    Simulation.SinglePlayer.PathNode spawnNode = MachineSpawner.GetSpawnNode(false);

    MachineViewContext context = new MachineViewContext();
    context.machineModel = new MachineModel(machineData);
    context.machineModel.SetColorData(colorData);

    MachineBuilder machineBuilder = new MachineBuilder(CubeFactory, CubeCatalog, CostCatalog, _cubeObjects, ConfigService);
    context.modelSource = new MachineGrid();
    context.pendingEvents = new FasterList<Cube>();
    // BuildMachine fills the grid, the machine info and pendingEvents with the built cubes, and
    // the loop below reads those cubes back.
    MachineWeaponSet weaponSet = machineBuilder.BuildMachine(
      context.machineModel.GetCubes(),
      context.modelSource,
      context.machineInfo,
      context.pendingEvents,
      TargetType.Player);
    RegisterMovementSettings(movementSettings);

    int cubeCount = context.pendingEvents.Count;
    context.transforms = new FasterList<Transform>(cubeCount);
    FasterList<RobotShopEntryBinding> batchedCubes = new FasterList<RobotShopEntryBinding>(cubeCount);
    context.renderers = new FasterList<Renderer>();

    // Batchable cubes are gathered for one combined mesh built later, while other cubes keep their
    // own renderers, which are collected here. Every cube's transform is kept for bounds, control
    // assignment and AI setup.
    foreach (Cube cube in context.pendingEvents)
    {
      GameObject cubeObject = context.modelSource.GetChunkObject(cube.gridPosition);
      Transform cubeTransform = cubeObject.transform;
      if (cube.GetPersistentCubeData().isBatchable)
      {
        batchedCubes.Add(new RobotShopEntryBinding(cubeTransform, cube));
      }
      else
      {
        context.renderers.AddRange(cubeObject.GetComponentsInChildren<Renderer>(true));
      }
      context.transforms.Add(cubeTransform);
      SetCubeLayers(cubeTransform);
      ApplyCubeColor(cubeObject, cube);
    }

    // The bounds come from all cube transforms and feed the spawn height adjustment below.
    Vector3[] bounds = BoundsCalculator.GetBounds(context.transforms);

    Vector3 spawnPosition = spawnNode.position;
    // The machine is created at the origin with identity rotation and is moved to the spawn node
    // only after its components are attached.
    CharacterView view = MachineFactory.CreateMachine(
      context,
      context.transforms,
      context.pendingEvents,
      Vector3.zero,
      Vector3.zero,
      Quaternion.identity,
      MonoFactory,
      context.modelSource,
      TargetType.Player);
    // Colliders are built on the local collider layer, under the rigidbody transform.
    weaponSet.graphRoot.BuildColliders(PhysicsLayers.LocalColliders, 4f, view.rigidBody.transform);
    view.rigidBody.gameObject.AddComponent<AIWeaponRaycast>();

    context.moduleList = new List<CharacterView>();
    context.moduleList.Add(view);
    context.graphRoot = weaponSet.graphRoot;
    context.machineObject = view.machineRoot;
    context.machineObject.SetActive(false);
    context.machineObject.SetActive(true);

    // The combined mesh for the batchable cubes uses the palette and is parented to the rigidbody,
    // and its renderers join the others in the context.
    GameObject batchedObject = ChunkMeshBuilder.BuildChunkObject(_colorPaletteData, view.rigidBody.transform, batchedCubes, TargetType.Player);
    context.renderers.AddRange(batchedObject.GetComponentsInChildren<Renderer>(true));

    // With a single view, lowestPoint simply becomes the rigidbody's y.
    float lowestPoint = float.MaxValue;
    Simulation.AutomaticButtonAssignment buttonAssignment = new Simulation.AutomaticButtonAssignment();
    buttonAssignment.PopulateCubeControls(context.transforms);
    if (view.rigidBody.position.y < lowestPoint)
    {
      lowestPoint = view.rigidBody.position.y;
    }
    view.rigidBody.gameObject.name = machineName;
    view.rigidBody.gameObject.AddComponent<LocallyControlTeleportAway>();
    // Raises the spawn point by lowestPoint minus the first bounds entry's y, plus two voxels in
    // world scale, and never lowers it. For example, a rigidbody y of 0, a bounds y of -1.5 and a
    // voxel term of 0.5 lift it by 2.
    spawnPosition.y += Mathf.Max(lowestPoint - bounds[0].y + VoxelMath.ToWorldScale(2f, TargetType.Player), 0f);

    // The AI mind and movement controllers are set up only when the machine has at least one cube,
    // and they all share the mind's AI input and the ticker.
    if (context.pendingEvents.Count > 0)
    {
      Simulation.SinglePlayer.AIMind mind = MachineSpawner.CreateAIMind(
        view.rigidBody.gameObject,
        context.transforms,
        movementSettings,
        float.MaxValue,
        10f,
        0.4f);
      // The mind starts by heading for the node after the spawn node.
      mind.nextPathNode = spawnNode.NextNode;
      mind.aiIndex = aiIndex;

      WheelDriveController wheelDrive = new WheelDriveController();
      wheelDrive.Initialize(view.rigidBody, mind.moveMachine.GetAIInput(), Ticker);

      RemoteComponentBinder componentBinder = new RemoteComponentBinder();
      componentBinder.Bind(view.rigidBody, Ticker);

      MoveTracker moveTracker = new MoveTracker();
      moveTracker.Initialize(view.rigidBody, mind.moveMachine.GetAIInput(), Ticker);

      BladeManager bladeManager = new BladeManager();
      bladeManager.Initialize(view.rigidBody.gameObject, Ticker);

      LegManager legManager = EntityFactory.Create(typeof(LegManager), new object[0]) as LegManager;
      legManager.Initialize(view.rigidBody, mind.moveMachine.GetAIInput(), Ticker);
    }

    GameObject machineRoot = view.rigidBody.gameObject;
    CreateCenterTransforms(machineRoot.transform, context.machineInfo);

    // Faces from the spawn node toward its next node, which requires spawnNode.NextNode to be
    // non-null.
    Quaternion spawnRotation = Quaternion.LookRotation(spawnNode.NextNode.position - spawnNode.position);
    view.machineRoot.transform.position = spawnPosition;
    view.machineRoot.transform.rotation = spawnRotation;

    AttachService.Attach(view.rigidBody, context.modelSource, true);
    Utility.Console.Log(ResourceStrings.Lookup(-700155114) + aiIndex);

    // The spawn command receives the AI index, the value 1, the machine name and the fully built
    // context, so it runs last.
    SpawnMachineCommand2 spawnCommand = ViewBuilder.Build<SpawnMachineCommand2>().Inject(aiIndex, 1, machineName, context);
    spawnCommand.Execute();
  }

  /// <summary>
  /// Adds a MachineCenter child at the machine centre and a camera pivot offset forward by about a
  /// sixth of the machine's z size, and stores both transforms on machineInfo. For example, a z
  /// size of 12 puts the pivot about 2 units ahead of the centre.
  /// </summary>
  void CreateCenterTransforms(Transform parent, MachineInfo machineInfo)
  {
    GameObject centerObject = new GameObject(ResourceStrings.Lookup(-700059517));
    centerObject.AddComponent<Simulation.MachineCenter>();
    Transform centerTransform = centerObject.transform;
    centerTransform.parent = parent;
    centerTransform.localPosition = machineInfo.MachineCenter;
    machineInfo.centerTransform = centerTransform;

    GameObject pivotObject = new GameObject(ResourceStrings.Lookup(-700059398));
    Transform pivotTransform = pivotObject.transform;
    pivotTransform.parent = parent;
    Vector3 pivotOffset = new Vector3(0f, 0f, machineInfo.MachineSize.z * 0.1666f);
    pivotTransform.localPosition = machineInfo.MachineCenter + pivotOffset;
    machineInfo.cameraPivotTransform = pivotTransform;
  }

  void ApplyCubeColor(GameObject cubeObject, Cube cube)
  {
    // Batchable cubes take the palette's diffuse colour directly, for use in the combined mesh;
    // other cubes get a colour updater component initialised with the full palette entry.
    if (cube.GetPersistentCubeData().isBatchable)
    {
      cube.Color = _colorPaletteData[cube.PaletteIndex].diffuse;
    }
    else
    {
      Simulation.MachinePartColorUpdater colorUpdater = cubeObject.AddComponent<Simulation.MachinePartColorUpdater>();
      colorUpdater.Initialize(_colorPaletteData[cube.PaletteIndex]);
    }
  }

  /// <summary>
  /// Runs over the cube and all its children. Objects on the Cubes layer move to LocalCubes, then
  /// every collider not on ExcludedColliders moves to LocalColliders, so for collider objects the
  /// second pass wins.
  /// </summary>
  void SetCubeLayers(Transform root)
  {
    foreach (Transform child in root.GetComponentsInChildren<Transform>())
    {
      if (child.gameObject.layer == PhysicsLayers.Cubes)
      {
        child.gameObject.layer = PhysicsLayers.LocalCubes;
      }
    }

    foreach (Collider collider in root.GetComponentsInChildren<Collider>())
    {
      if (collider.gameObject.layer != PhysicsLayers.ExcludedColliders)
      {
        collider.gameObject.layer = PhysicsLayers.LocalColliders;
      }
    }
  }

  void RegisterMovementSettings(MovementSettings movementSettings)
  {
    // Builds an asset handle from the settings' label, level and movement categories and passes
    // it, together with the label, to RegisterIfMissing.
    MachineRegistry.RegisterIfMissing(
      new AssetHandle(movementSettings.label, (uint)movementSettings.level, movementSettings.movementCategories),
      movementSettings.label);
  }
}
