using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// Take damage, lose cubes, die (job 19): the battle server's destroy-cube event reaches the
// player command handler, which strikes the hit cubes of the target robot; a cube whose health
// runs out is lost from the robot's count, and when the robot's cubes are gone the robot dies:
// its body is hidden and the shooter is credited with the kill.
namespace Tests.Battle
{
    public class CubeLossTests : IDisposable
    {
        const int Shooter = 1, ShooterMachine = 11, Target = 2, TargetMachine = 12;

        readonly Dictionary<CubeTypeID, WeaponStats> _savedStats = CachedGameData.cubeStats;
        readonly FloatValue _savedThreshold = CachedGameData.eventData;
        readonly Tests.Svelto.ContainerTests.Notifier _notifier = new Tests.Svelto.ContainerTests.Notifier();
        readonly ContextContainer _container;
        readonly MachineGrid _grid = new MachineGrid();
        readonly GameObject _root;

        public CubeLossTests()
        {
            EngineHost.Reset();
            _root = new GameObject("Robot");
            CachedGameData.cubeStats = CubeStatsFactory.ConvertStatsTable(new Dictionary<string, Hashtable>
            {
                { "B1", new Hashtable { { ResourceStrings.Lookup(-700066289), 10 } } }
            });
            // The robot's cube count at which it dies, as the loading screen caches it: none left.
            CachedGameData.eventData = new FloatValue(0f);
            _container = new ContextContainer(_notifier);
            _container.Bind<IGameObjectFactory>().AsSingle<IGameObjectFactory>(new GameObjectFactory(new Tests.Svelto.ContainerTests.Hierarchy()));
            _container.Bind<CommandFactory2>().AsSingle<global::Svelto.IoC.CommandFactory>();
            _container.Bind<ICubeCatalog>().AsSingle<CubeCatalog2>();
            _container.Bind<IWorldGrid>().AsSingle<MachineGrid>();
            _container.Bind<IServiceRequestFactory>().AsSingle<RequestRelationsFactory>();
            _container.Bind<IDispatchWorldSwitching>().AsSingle<WorldSwitcher>();
            foreach (Type type in new[] { typeof(CubeEffectsController), typeof(HitDispatcher), typeof(TimedEffectScheduler),
                typeof(TargetHierarchyMap), typeof(TargetRegistry), typeof(TargetRegistry2), typeof(TargetViewRegistry),
                typeof(RigidbodyRegistry), typeof(ComponentAssignService), typeof(MachineTeleporter), typeof(EntityEventHub),
                typeof(IntCounterMap), typeof(WorldSwitcher), typeof(DriveOptions), typeof(GameObjectPool), typeof(EventBus),
                typeof(ShieldTargetRegistry), typeof(TargetTracker), typeof(DamageHandler), typeof(BoardService),
                typeof(CubeGroupSelector), typeof(CubeCountTracker), typeof(CallbackRegistry), typeof(CubeCatalog),
                typeof(CubeCatalog2), typeof(CubePrefabProvider), typeof(AudioLocator) })
            {
                typeof(ContextContainer).GetMethod("BindSelf").MakeGenericMethod(type).Invoke(_container, null);
            }
        }

        public void Dispose()
        {
            CachedGameData.cubeStats = _savedStats;
            CachedGameData.eventData = _savedThreshold;
        }

        Cube Place(Byte3 cell)
        {
            PersistentCubeData data = new PersistentCubeData();
            data.cubeType = 0xB1;
            data.health = 10;
            BuildingNode node = new BuildingNode();
            Cube cube = new Cube(node, data, cell, 0);
            node.SetElement(cube);
            _grid.AttachToChunk(cell, cube, new GameObject());
            return cube;
        }

        void Hit(Cube cube, int damage)
        {
            WeaponStateSnapshot snapshot = new WeaponStateSnapshot();
            List<ChunkInfo> hits = new List<ChunkInfo> { new ChunkInfo { Id = TargetMachine, Position = cube.gridPosition, Level = damage } };
            snapshot.Configure(ShooterMachine, Vector3.zero, Vector3.up, new WeaponSubCategory(WeaponCategory.LaserCannon, WeaponSize.Small), hits, 0f);
            _container.Build<CommandFactory2>().Build<PlayerCommandHandler>().Inject(snapshot).Execute();
        }

        [Fact]
        public void AStruckCubeLeavesTheRobotAndTheLastCubesLossKillsIt()
        {
            Cube first = Place(new Byte3(5, 0, 5));
            Cube second = Place(new Byte3(6, 0, 5));
            GameObject body = new GameObject("Body");
            body.transform.parent = _root.transform;
            Rigidbody rigidbody = body.AddComponent<Rigidbody>();

            TargetHierarchyMap machines = _container.Build<TargetHierarchyMap>();
            machines.Register(TargetType.Player, Shooter, ShooterMachine);
            machines.Register(TargetType.Player, Target, TargetMachine);
            machines.SetStored(TargetType.Player, Target, TargetMachine);
            TargetRegistry teams = _container.Build<TargetRegistry>();
            teams.AddTarget(TargetType.Player, Target, 2);
            teams.AddTarget(TargetType.Player, Shooter, 1);
            teams.SetPlayerId(Target);
            _container.Build<TargetRegistry2>().AddTarget(TargetType.Player, Target);
            IntCounterMap kills = _container.Build<IntCounterMap>();
            kills.Add(Shooter, 0);
            kills.Add(Target, 0);
            _container.Build<TargetViewRegistry>().RegisterView(TargetType.Player, TargetMachine, _grid);
            _container.Build<RigidbodyRegistry>().Register(TargetType.Player, TargetMachine, rigidbody);
            _container.Build<ComponentAssignService>().Assign(TargetType.Player, TargetMachine, new PhysicsColliderCache(null, new Dictionary<int, ColliderBoundsGroup>(), null));
            DeadCubeEffectData effects = new GameObject("Effects").AddComponent<DeadCubeEffectData>();
            effects.debrisPrefabPlayer = new GameObject("Debris");
            effects.deadCubePrefabPlayer = new GameObject("DeadCube");
            effects.protoniumDestroy = new GameObject("Protonium");
            effects.protoniumDestroy_N = new GameObject("ProtoniumN");
            effects.protoniumDestroy_E = new GameObject("ProtoniumE");
            _container.Inject(effects);
            _container.Build<MachineTeleporter>().deadCubeProtonumPrefab = new GameObject("Explosion");
            MachineViewContext robot = new MachineViewContext();
            robot.pendingEvents = new FasterList<Cube>(new[] { first, second });
            _container.Build<EventBus>().abzn(new PlayerInfo(Target, "target", 2, true, robot, true));
            _notifier.NotifyFrameworkInitialized();

            Hit(first, 30);
            Assert.Equal(0, first.health);
            Assert.Equal(10, second.health);
            Assert.True(_root.activeSelf);

            Hit(second, 30);
            Assert.Equal(0, second.health);
            Assert.False(_root.activeSelf);
            Assert.Equal(1, kills.Get(Shooter));
        }
    }
}
