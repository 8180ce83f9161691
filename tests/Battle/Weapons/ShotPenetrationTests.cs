using UnityEngine;
using Xunit;

namespace Tests.Battle.Weapons
{
    // Taking damage and losing cubes rests on which cubes a shot reaches: the shot walks on
    // through the machine's grid from where it struck, passes cells whose cube is already
    // destroyed, and skips the one cell a caller excludes (a leg's own cube).
    public class ShotPenetrationTests
    {
        readonly MachineGrid _grid = new MachineGrid();
        readonly Rigidbody _body;

        public ShotPenetrationTests()
        {
            EngineHost.Reset();
            _body = new GameObject("Machine").AddComponent<Rigidbody>();
        }

        [Fact]
        public void ShotPassesDestroyedCubesAndTheExcludedCell()
        {
            Place(new Byte3(5, 0, 5)).health = 0;
            Place(new Byte3(6, 0, 5));
            Place(new Byte3(7, 0, 5));

            Assert.Equal(new Byte3(6, 0, 5), FirstHit(null));
            Assert.Equal(new Byte3(7, 0, 5), FirstHit(new Byte3(6, 0, 5)));
        }

        Byte3 FirstHit(Byte3? excludedCell)
        {
            Vector3 hitPoint = VoxelMath.ToWorldPosition(new Byte3(5, 0, 5), TargetType.Player);
            var query = new HitCollector.HitQuery();
            query.Initialize(hitPoint, _body, hitPoint - Vector3.right, Vector3.right, 10f, _grid, TargetType.Player, excludedCell);

            var hits = new HitResult[1];
            Assert.Equal(1, HitCollector.CollectHits(query, hits));
            return hits[0].hitInfo.voxel;
        }

        Cube Place(Byte3 cell)
        {
            PersistentCubeData data = new PersistentCubeData();
            data.health = 10;
            BuildingNode node = new BuildingNode();
            Cube cube = new Cube(node, data, cell, 0);
            node.SetElement(cube);
            _grid.AttachToChunk(cell, cube, new GameObject());
            return cube;
        }
    }
}
