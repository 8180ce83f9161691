using UnityEngine;
using Xunit;

namespace Tests.Model
{
    // The robot's stored form (saved after each edit, loaded with the garage slot): the
    // robot data and the colour data of a robot built on the grid read back into the same blueprint.
    public class MachineModelTests
    {
        static MachineModel BuildOnGrid()
        {
            MachineGrid grid = new MachineGrid();
            for (byte i = 0; i < 3; i++)
            {
                PersistentCubeData data = new PersistentCubeData();
                data.cubeType = 100u + i;
                BuildingNode node = new BuildingNode();
                Cube cube = new Cube(node, data, new Byte3(i, (byte)(2 * i), 200), 0);
                node.SetElement(cube);
                cube.PaletteIndex = (byte)(i + 4);
                GameObject cubeObject = new GameObject();
                cubeObject.transform.rotation = OrientationCodec.GetOrientation(i * 5);
                grid.AttachToChunk(cube.gridPosition, cube, cubeObject);
            }
            return grid.GetMachineModel();
        }

        [Fact]
        public void RobotAndColourDataReadBackIntoTheSameBlueprint()
        {
            MachineModel saved = BuildOnGrid();

            MachineModel loaded = new MachineModel(saved.GetCompressedRobotData());
            loaded.SetColorData(saved.GetCompressedRobotColorData());

            Assert.Equal(3, loaded.GetCubes().GetCubeCount());
            for (int i = 0; i < 3; i++)
            {
                OrientationCodec expected = saved.GetCubes()[i];
                OrientationCodec actual = loaded.GetCubes()[i];
                Assert.Equal(expected.SessionId, actual.SessionId);
                Assert.Equal(expected.Position, actual.Position);
                Assert.Equal(expected.Kind, actual.Kind);
                Assert.Equal(expected.Subkind, actual.Subkind);
            }
            Assert.Contains(loaded.GetCubes().GetCubes(), c => c.SessionId == 102u && c.Kind == 10 && c.Subkind == 6);
        }

        [Fact]
        public void ColourDataOfAnotherRobotIsIgnored()
        {
            MachineModel saved = BuildOnGrid();
            MachineModel other = new MachineModel();
            other.GetCubes().AddCube(new OrientationCodec { Subkind = 9 });
            MachineModel loaded = new MachineModel(saved.GetCompressedRobotData());

            loaded.SetColorData(other.GetCompressedRobotColorData());

            Assert.All(loaded.GetCubes().GetCubes(), c => Assert.Equal(0, c.Subkind));
        }

        [Fact]
        public void CopyOfTheSlotsModelIsEditedApart()
        {
            MachineModel cached = BuildOnGrid();
            MachineModel copy = new MachineModel(cached);

            copy.GetCubes().RemoveCube(copy.GetCubes()[0]);
            copy.GetCubes()[0].Subkind = 1;

            Assert.Equal(3, cached.GetCubes().GetCubeCount());
            Assert.NotEqual(1, cached.GetCubes()[1].Subkind);
        }
    }
}
