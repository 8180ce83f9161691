using UnityEngine;
using Xunit;

// The robot model's grid rules (a robot is built, saved and spawned through
// them): a placed cube covers the cells its connection points reach, and the grid gives back the
// blueprint of what stands on it.
namespace Tests.Model
{
    public class MachineGridTests
    {
        static Cube MakeCube(uint type, Byte3 cell, params Vector3[] connectionOffsets)
        {
            PersistentCubeData data = new PersistentCubeData();
            data.cubeType = type;
            data.health = 10;
            foreach (Vector3 offset in connectionOffsets)
            {
                data.connectionPoints.Add(new ConnectionPoint(offset, offset.normalized));
            }
            BuildingNode node = new BuildingNode();
            Cube cube = new Cube(node, data, cell, 0);
            node.SetElement(cube);
            return cube;
        }

        [Fact]
        public void PlacedCubeCoversItsConnectionCellsUntilRemoved()
        {
            MachineGrid grid = new MachineGrid();
            Cube cube = MakeCube(7, new Byte3(10, 0, 10), new Vector3(0f, 1f, 0f), new Vector3(-1f, 0f, 0f));
            GameObject cubeObject = new GameObject();

            grid.AttachToChunk(cube.gridPosition, cube, cubeObject);

            Assert.Same(cube, grid.GetChunkData(new Byte3(10, 0, 10)).GetOwner());
            PlacementInfo above = grid.GetChunkData(new Byte3(10, 1, 10));
            Assert.False(above.IsActive());
            Assert.Equal(new Byte3(10, 0, 10), above.GetPosition());
            Assert.Same(cube, grid.GetChunkData(new Int3(9, 0, 10)).GetOwner());
            Assert.Null(grid.GetChunkData(new Byte3(11, 0, 10)));
            Assert.Equal(1, grid.GetLoadedChunkCount());

            grid.AttachToChunk(cube.gridPosition, cube, null);

            Assert.Null(grid.GetChunkData(new Byte3(10, 0, 10)));
            Assert.Null(grid.GetChunkData(new Byte3(10, 1, 10)));
            Assert.Null(grid.GetChunkData(new Byte3(9, 0, 10)));
            Assert.Equal(0, grid.GetLoadedChunkCount());
        }

        [Fact]
        public void ConnectionCellNeverHidesARealCube()
        {
            MachineGrid grid = new MachineGrid();
            Cube lower = MakeCube(1, new Byte3(5, 0, 5), new Vector3(0f, 1f, 0f));
            Cube upper = MakeCube(2, new Byte3(5, 1, 5));
            grid.AttachToChunk(upper.gridPosition, upper, new GameObject());
            grid.AttachToChunk(lower.gridPosition, lower, new GameObject());

            Assert.Same(upper, grid.GetChunkData(new Byte3(5, 1, 5)).GetOwner());
            Assert.True(grid.GetChunkData(new Byte3(5, 1, 5)).IsActive());
        }

        [Fact]
        public void BlueprintFromTheGridHoldsEachCubeOnce()
        {
            MachineGrid grid = new MachineGrid();
            Cube cube = MakeCube(42, new Byte3(3, 4, 5), new Vector3(1f, 0f, 0f));
            cube.PaletteIndex = 6;
            grid.AttachToChunk(cube.gridPosition, cube, new GameObject());

            MachineModel model = grid.GetMachineModel();

            Assert.Equal(1, model.GetCubes().GetCubeCount());
            OrientationCodec entry = model.GetCubes()[0];
            Assert.Equal(42u, entry.SessionId);
            Assert.Equal(new Byte3(3, 4, 5), entry.Position);
            Assert.Equal(0, entry.Kind);
            Assert.Equal(6, entry.Subkind);
        }

        [Fact]
        public void OffsetMovesTheModelToTheGridCentre()
        {
            MachineGrid grid = new MachineGrid();
            grid.SetActiveRegion(40, 40, 40);
            MachineModel model = new MachineModel();
            model.GetCubes().AddCube(new OrientationCodec { Position = new Byte3(10, 0, 2) });
            model.GetCubes().AddCube(new OrientationCodec { Position = new Byte3(14, 3, 2) });

            Vector3 offset = grid.GetWorldPosition(model);

            Assert.Equal(new Vector3(7f, 0f, 17f), offset);
        }
    }
}
