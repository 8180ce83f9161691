using System;
using UnityEngine;
using Xunit;

namespace Tests.Model
{
    // The cube list the log-in's loading fetches from the game services becomes the garage's cube types:
    // the cube selector's tabs sort weapons as hardware, modules as special and the rest as chassis, a
    // cube not in the list is not valid, and a cube built from a type's prefab is known as that type.
    public class CubeCatalogTests : IDisposable
    {
        public CubeCatalogTests()
        {
            Tests.Garage.GarageLogIn.Start();
        }

        public void Dispose()
        {
            GameConnections.CloseAll();
        }

        [Fact]
        public void TheServicesCubeListBecomesTheGaragesCubeTypes()
        {
            Tests.Garage.GarageLogIn.LogIn("catalog-" + Guid.NewGuid().ToString("N"));
            Tests.Garage.GarageRoot.WaitUntilOpen();
            CubeCatalog2 catalog = Tests.Garage.GarageRoot.Get<CubeCatalog2>();

            // the stand-in's laser (2), shield module (0xA) and chassis (1) cubes
            Assert.Equal(CubeCategory.Hardware, catalog.CubeTypeDataOf(new CubeTypeID(2)).cubeData.category);
            Assert.Equal(CubeCategory.Special, catalog.CubeTypeDataOf(new CubeTypeID(0xA)).cubeData.category);
            Assert.Equal(CubeCategory.Chassis, catalog.CubeTypeDataOf(new CubeTypeID(GameScenes.Chassis)).cubeData.category);
            Assert.False(catalog.IsCubeValid(new CubeTypeID(0xA4)));
            GameObject placed = UnityEngine.Object.Instantiate(catalog.CubeTypeDataOf(new CubeTypeID(0xA)).prefab);
            Assert.Equal(new CubeTypeID(0xA), catalog.GetCubeType(placed));
        }
    }
}
