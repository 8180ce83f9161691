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

// Destroy a team base's cubes (job 20): the battle server's destroy-base-cube events reach the
// team-base command handler, which strikes the hit cubes of the base. Base cubes the local player
// destroys are reported to the server as protonium destroyed. (A robot's cubes and death, job 19:
// CubeLossBattleTests, in the running practice battle.)
namespace Tests.Battle
{
    public class CubeLossTests : IDisposable
    {
        const int Shooter = 1, ShooterMachine = 11, Target = 2, TargetMachine = 12, EnemyBase = 2;

        readonly Dictionary<CubeTypeID, WeaponStats> _savedStats = CachedGameData.cubeStats;
        readonly FloatValue _savedThreshold = CachedGameData.eventData;
        readonly Tests.Svelto.ContainerTests.Notifier _notifier = new Tests.Svelto.ContainerTests.Notifier();
        readonly SentEvents _sender = new SentEvents();
        readonly ContextContainer _container;
        readonly MachineGrid _grid = new MachineGrid();
        readonly GameObject _root;
        readonly Rigidbody _body;

        public CubeLossTests()
        {
            EngineHost.Reset();
            _root = new GameObject("Target");
            GameObject body = new GameObject("Body");
            body.transform.parent = _root.transform;
            _body = body.AddComponent<Rigidbody>();
            CachedGameData.cubeStats = CubeStatsFactory.ConvertStatsTable(new Dictionary<string, Hashtable>
            {
                { "B1", new Hashtable { { ResourceStrings.Lookup(-700066289), 10 } } }
            });
            // The robot's cube count at which it dies, as the loading screen caches it: none left.
            CachedGameData.eventData = new FloatValue(0f);
            _container = new ContextContainer(_notifier);
            _container.Bind<IGameObjectFactory>().AsSingle<IGameObjectFactory>(new GameObjectFactory(new Tests.Svelto.ContainerTests.Hierarchy()));
            _container.Bind<NetworkSender>().AsSingle<NetworkSender>(_sender);
            _container.Bind<CommandFactory2>().AsSingle<global::Svelto.IoC.CommandFactory>();
            _container.Bind<ICubeCatalog>().AsSingle<CubeCatalog2>();
            _container.Bind<IWorldGrid>().AsSingle<MachineGrid>();
            _container.Bind<IServiceRequestFactory>().AsSingle<RequestRelationsFactory>();
            _container.Bind<IDispatchWorldSwitching>().AsSingle<WorldSwitcher>();
            _container.Bind<GameplayEventListener>().AsSingle<GameplayEventListener>();
            foreach (Type type in new[] { typeof(CubeEffectsController), typeof(HitDispatcher), typeof(TimedEffectScheduler),
                typeof(TargetHierarchyMap), typeof(TargetRegistry), typeof(TargetRegistry2), typeof(TargetViewRegistry),
                typeof(RigidbodyRegistry), typeof(ComponentAssignService), typeof(MachineTeleporter), typeof(EntityEventHub),
                typeof(IntCounterMap), typeof(WorldSwitcher), typeof(DriveOptions), typeof(GameObjectPool), typeof(EventBus),
                typeof(ShieldTargetRegistry), typeof(TargetTracker), typeof(DamageHandler), typeof(BoardService),
                typeof(CubeGroupSelector), typeof(CubeCountTracker), typeof(CallbackRegistry), typeof(CubeCatalog),
                typeof(CubeCatalog2), typeof(CubePrefabProvider), typeof(AudioLocator), typeof(EntityDispatcher),
                typeof(h), typeof(ct), typeof(BaseBonusTracker), typeof(HealCubesBonusTracker), typeof(BonusCubeTicker),
                typeof(KillsAssistsMapper), typeof(HealthService), typeof(RadarSpottingTracker), typeof(NameIdRegistry),
                typeof(ProfanityFilter), typeof(JammerManager), typeof(CubeEnemyRadarNotifier), typeof(EventBusService),
                typeof(AbilityService) })
            {
                typeof(ContextContainer).GetMethod("BindSelf").MakeGenericMethod(type).Invoke(_container, null);
            }

            _container.Build<TargetHierarchyMap>().Register(TargetType.Player, Shooter, ShooterMachine);
            TargetRegistry teams = _container.Build<TargetRegistry>();
            teams.AddTarget(TargetType.Player, Shooter, 1);
            teams.AddTarget(TargetType.Player, Target, 2);
            IntCounterMap kills = _container.Build<IntCounterMap>();
            kills.Add(Shooter, 0);
            kills.Add(Target, 0);
            DeadCubeEffectData effects = new GameObject("Effects").AddComponent<DeadCubeEffectData>();
            effects.debrisPrefabPlayer = Effect("Debris");
            effects.deadCubePrefabPlayer = Effect("DeadCube");
            effects.protoniumDestroy = Effect("Protonium");
            effects.protoniumDestroy_N = Effect("ProtoniumN");
            effects.protoniumDestroy_E = Effect("ProtoniumE");
            _container.Inject(effects);
            _container.Build<MachineTeleporter>().deadCubeProtonumPrefab = new GameObject("Explosion");
        }

        public void Dispose()
        {
            CachedGameData.cubeStats = _savedStats;
            CachedGameData.eventData = _savedThreshold;
        }

        static GameObject Effect(string name)
        {
            GameObject effect = new GameObject(name);
            effect.AddComponent<ParticleSystem>();
            return effect;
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

        // The target as its spawn registers it: its machine under its owner, its grid, body and colliders.
        void Spawn(TargetType type, int owner, int machine)
        {
            _container.Build<TargetHierarchyMap>().Register(type, owner, machine);
            _container.Build<TargetRegistry2>().AddTarget(type, owner);
            _container.Build<TargetViewRegistry>().RegisterView(type, machine, _grid);
            _container.Build<RigidbodyRegistry>().Register(type, machine, _body);
            _container.Build<ComponentAssignService>().Assign(type, machine, new PhysicsColliderCache(null, new Dictionary<int, ColliderBoundsGroup>(), null));
        }

        void Hit<TCommand>(int machine, Cube cube, int damage) where TCommand : global::Svelto.Command.IInjectableCommand<object>, new()
        {
            WeaponStateSnapshot snapshot = new WeaponStateSnapshot();
            List<ChunkInfo> hits = new List<ChunkInfo> { new ChunkInfo { Id = machine, Position = cube.gridPosition, Level = damage } };
            snapshot.Configure(ShooterMachine, Vector3.zero, Vector3.up, new WeaponSubCategory(WeaponCategory.LaserCannon, WeaponSize.Small), hits, 0f);
            _container.Build<CommandFactory2>().Build<TCommand>().Inject(snapshot).Execute();
        }

        [Fact]
        public void BaseCubesTheLocalPlayerDestroysAreReportedAsProtoniumDestroyed()
        {
            Cube first = Place(new Byte3(5, 0, 5));
            Place(new Byte3(6, 0, 5));
            Place(new Byte3(7, 0, 5));
            Spawn(TargetType.TeamBase, EnemyBase, EnemyBase);
            _container.Build<TargetRegistry>().AddTarget(TargetType.TeamBase, EnemyBase, 2);
            _container.Build<TargetRegistry>().SetPlayerId(Shooter);
            _container.Build<GameplayEventListener>();
            _notifier.NotifyFrameworkInitialized();

            Hit<TeamBaseCommand>(EnemyBase, first, 30);

            Assert.Equal(0, first.health);
            int report = _sender.events.IndexOf(NetworkEvents.NetworkEvent.AwardTeamBaseProtoniumDestroyedRequest);
            PlayerStatsMessage2 stats = (PlayerStatsMessage2)_sender.payloads[report];
            Assert.Equal(1, stats.GetIdentifier());
            Assert.Equal(EnemyBase, stats.GetKind());
        }
    }
}
