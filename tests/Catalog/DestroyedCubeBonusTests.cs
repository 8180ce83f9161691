using System;
using Svelto.DataStructures;
using Xunit;

// Cubes destroyed in battle earn a bonus: the ticker that batches them for the server sums the CPU cost of
// each cube's type from the cube list the log-in's loading fetched from the game services, once per cube.
namespace Tests.Catalog
{
    public class DestroyedCubeBonusTests : IDisposable
    {
        public DestroyedCubeBonusTests()
        {
            Tests.Garage.GarageLogIn.Start();
        }

        public void Dispose()
        {
            GameConnections.CloseAll();
        }

        static Cube MakeCube(uint type)
        {
            PersistentCubeData data = new PersistentCubeData();
            data.cubeType = type;
            return new Cube(new BuildingNode(), data, new Byte3(0, 0, 0), 0);
        }

        [Fact]
        public void DestroyedCubesEarnTheirTypesCpuCost()
        {
            Tests.Garage.GarageLogIn.LogIn("bonus-" + Guid.NewGuid().ToString("N"));
            // the stand-in's cube list (operation 2): the chassis costs 1, the laser 10
            BonusCubeTicker ticker = new BonusCubeTicker();
            ticker.CubeTypeService = new CubeCatalog();
            FasterList<Cube> destroyed = new FasterList<Cube>();
            destroyed.Add(MakeCube(GameScenes.Chassis));
            destroyed.Add(MakeCube(GameScenes.Chassis));
            destroyed.Add(MakeCube(2));

            Assert.Equal(12u, ticker.CountCubes(3, destroyed));
        }
    }
}
