using UnityEngine;
using Xunit;

namespace Tests.Battle.Weapons
{
    // Firing at other machines: a shot traced through the world reports the machine
    // and cube it struck, and whether that machine is on the shooter's side.
    public class ShotRaycasterTests
    {
        const int Shooter = 1;
        const int Enemy = 2;
        const int Ally = 3;

        readonly BoardService _board = new BoardService();
        readonly TargetRegistry _players = new TargetRegistry();
        readonly TargetHierarchyMap _owners = new TargetHierarchyMap();
        readonly TargetViewRegistry _views = new TargetViewRegistry();

        public ShotRaycasterTests()
        {
            EngineHost.Reset();
            _players.SetPlayerId(Shooter);
            _players.AddTarget(TargetType.Player, Shooter, 0);
            _players.AddTarget(TargetType.Player, Ally, 0);
            _players.AddTarget(TargetType.Player, Enemy, 1);
            AddMachine(Enemy, new Vector3(0f, 0f, 10f));
            AddMachine(Ally, new Vector3(0f, 0f, -10f));
        }

        [Fact]
        public void ShotReportsTheMachineItStruckAndWhetherItIsAnAlly()
        {
            HitResult enemyHit = Shoot(Vector3.forward);
            Assert.Equal(TargetType.Player, enemyHit.targetType);
            Assert.Equal(Enemy, enemyHit.hitTargetMachineId);
            Assert.Equal(new Byte3(0, 0, 0), enemyHit.hitInfo.voxel);
            Assert.False(enemyHit.hitAlly);

            HitResult allyHit = Shoot(Vector3.back);
            Assert.Equal(Ally, allyHit.hitTargetMachineId);
            Assert.True(allyHit.hitAlly);
        }

        HitResult Shoot(Vector3 direction)
        {
            var ray = new ShotRaycaster.RayData { origin = new Vector3(0.1f, 0.1f, 0f), direction = direction, distance = 50f };
            var context = new ShotRaycaster.ShotContext
            {
                linking = _board,
                players = _players,
                playerMachineIdProvider = _owners,
                machineIdLookup = _views
            };
            context.Setup(Shooter, false, ShotRaycaster.TeamTag);

            var hit = new HitResult();
            Assert.True(ShotRaycaster.Raycast(ref ray, ref context, ref hit));
            return hit;
        }

        // A machine of one cube at cell (0, 0, 0), its collider on the other players' layer.
        void AddMachine(int machineId, Vector3 position)
        {
            GameObject root = new GameObject("Machine");
            root.transform.position = position;
            root.layer = PhysicsLayers.RemotePlayerLayer;
            root.AddComponent<Rigidbody>();

            Byte3 cell = new Byte3(0, 0, 0);
            GameObject cubeObject = new GameObject("Cube");
            cubeObject.layer = PhysicsLayers.RemotePlayerLayer;
            cubeObject.transform.parent = root.transform;
            cubeObject.transform.localPosition = VoxelMath.ToWorldPosition(cell, TargetType.Player);
            BoxCollider box = cubeObject.AddComponent<BoxCollider>();
            box.size = Vector3.one * GameSettings.gridScales[TargetType.Player].cellSize;

            PersistentCubeData data = new PersistentCubeData();
            data.health = 10;
            BuildingNode node = new BuildingNode();
            Cube cube = new Cube(node, data, cell, 0);
            node.SetElement(cube);
            var grid = new MachineGrid();
            grid.AttachToChunk(cell, cube, cubeObject);

            _board.RegisterObject(TargetType.Player, machineId, root);
            _owners.Register(TargetType.Player, machineId, machineId);
            _views.RegisterView(TargetType.Player, machineId, grid);
        }
    }
}
