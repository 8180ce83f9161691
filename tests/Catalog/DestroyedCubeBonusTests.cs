using System.Collections.Generic;
using Svelto.DataStructures;
using Xunit;

// Cubes destroyed in battle earn a bonus (job: battle): the ticker that batches them for the server
// sums the CPU cost of each cube's type from the server's cube list, once per cube.
namespace Tests.Catalog
{
    public class DestroyedCubeBonusTests
    {
        static Cube MakeCube(uint type)
        {
            PersistentCubeData data = new PersistentCubeData();
            data.cubeType = type;
            return new Cube(new BuildingNode(), data, new Byte3(0, 0, 0), 0);
        }

        [Fact]
        public void DestroyedCubesEarnTheirTypesCpuCost()
        {
            Dictionary<CubeTypeID, WeaponStats> saved = CachedGameData.cubeStats;
            try
            {
                // the stand-in's cube list (operation 2): the chassis costs 1, the laser 10
                CachedGameData.cubeStats = CubeStatsFactory.ConvertStatsTable(new GameServicesState().Table(2));
                BonusCubeTicker ticker = new BonusCubeTicker();
                ticker.CubeTypeService = new CubeCatalog();
                FasterList<Cube> destroyed = new FasterList<Cube>();
                destroyed.Add(MakeCube(GameScenes.Chassis));
                destroyed.Add(MakeCube(GameScenes.Chassis));
                destroyed.Add(MakeCube(2));

                Assert.Equal(12u, ticker.CountCubes(3, destroyed));
            }
            finally
            {
                CachedGameData.cubeStats = saved;
            }
        }
    }
}
