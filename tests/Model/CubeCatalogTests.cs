using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

namespace Tests.Model
{
    // The cube list the loading routine fetches becomes the garage's cube types (jobs 4 and 6): the
    // cube selector's tabs sort weapons as hardware, modules as special and the rest as chassis,
    // and whoever waits for the catalog runs once the list is there.
    public class CubeCatalogTests
    {
        public CubeCatalogTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void ServerCubeListBecomesTheGaragesCubeTypes()
        {
            Dictionary<CubeTypeID, WeaponStats> saved = CachedGameData.cubeStats;
            try
            {
                CachedGameData.cubeStats = null;
                CubeCatalog2 catalog = new CubeCatalog2();
                bool ready = false;
                catalog.RunWhenCubeCatalogReady(() => ready = true);
                Assert.False(ready);

                Dictionary<string, Hashtable> table = new Dictionary<string, Hashtable>
                {
                    { "A1", new Hashtable { { ResourceStrings.Lookup(-700084814), 200 } } },
                    { "A2", new Hashtable { { ResourceStrings.Lookup(-700084814), 800 } } },
                    { "A3", new Hashtable() }
                };
                CachedGameData.cubeStats = CubeStatsFactory.ConvertStatsTable(table);

                Assert.Equal(3, catalog.cubeKeys.Count);
                Assert.True(ready);
                Assert.Equal(CubeCategory.Hardware, catalog.CubeTypeDataOf(new CubeTypeID(0xA1)).cubeData.category);
                Assert.Equal(CubeCategory.Special, catalog.CubeTypeDataOf(new CubeTypeID(0xA2)).cubeData.category);
                Assert.Equal(CubeCategory.Chassis, catalog.CubeTypeDataOf(new CubeTypeID(0xA3)).cubeData.category);
                Assert.False(catalog.IsCubeValid(new CubeTypeID(0xA4)));
                GameObject placed = Object.Instantiate(catalog.CubeTypeDataOf(new CubeTypeID(0xA2)).prefab);
                Assert.Equal(new CubeTypeID(0xA2), catalog.GetCubeType(placed));
            }
            finally
            {
                CachedGameData.cubeStats = saved;
            }
        }
    }
}
