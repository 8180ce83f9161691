using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Xunit;

// Cubes destroyed in battle earn a bonus (job: battle): the ticker that batches them for the server
// sums the CPU cost of each cube's type from the server's cube stats, once per cube.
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
                Dictionary<string, Hashtable> table = new Dictionary<string, Hashtable>
                {
                    { "B1", new Hashtable { { ResourceStrings.Lookup(-700066289), 7 } } },
                    { "B2", new Hashtable { { ResourceStrings.Lookup(-700066289), 30 } } }
                };
                CachedGameData.cubeStats = CubeStatsFactory.ConvertStatsTable(table);
                BonusCubeTicker ticker = new BonusCubeTicker();
                ticker.CubeTypeService = new CubeCatalog();
                FasterList<Cube> destroyed = new FasterList<Cube>();
                destroyed.Add(MakeCube(0xB1));
                destroyed.Add(MakeCube(0xB1));
                destroyed.Add(MakeCube(0xB2));

                Assert.Equal(44u, ticker.CountCubes(3, destroyed));
            }
            finally
            {
                CachedGameData.cubeStats = saved;
            }
        }
    }
}
