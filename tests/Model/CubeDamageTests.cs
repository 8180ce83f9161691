using Simulation;
using UnityEngine;
using Xunit;

// A hit on a robot (weapons damage cubes, cubes are lost): the struck cube takes
// the damage up to its health and the weapon's conducted share of the rest spreads over its
// neighbours; a listener such as an electroplate shield absorbs part of a hit before the cube's
// health drops.
namespace Tests.Model
{
    public class CubeDamageTests
    {
        sealed class Stats : IProjectileDamageStatsComponent
        {
            public int damage { get; set; }
            public float damageRatioPassedToChassis { get; set; }
            public float damageRatioConducted { get; set; }
            public float protoniumDamageScale { get; set; }
            public float damageBuff { get; set; }
            public float overclockBoost { get; set; }
            public float initialProtonivity { get; set; }
            public float shieldDamageScale { get; set; }
        }

        static Cube Place(MachineGrid grid, Byte3 cell, int health)
        {
            PersistentCubeData data = new PersistentCubeData();
            data.health = health;
            BuildingNode node = new BuildingNode();
            Cube cube = new Cube(node, data, cell, 0);
            node.SetElement(cube);
            grid.AttachToChunk(cell, cube, new GameObject());
            return cube;
        }

        [Fact]
        public void DamageBeyondTheStruckCubeIsConductedToItsNeighbours()
        {
            MachineGrid grid = new MachineGrid();
            Cube struck = Place(grid, new Byte3(5, 0, 5), 10);
            Cube side = Place(grid, new Byte3(6, 0, 5), 10);
            Cube above = Place(grid, new Byte3(5, 1, 5), 3);
            Place(grid, new Byte3(8, 0, 5), 10);
            Stats stats = new Stats();
            stats.damageRatioConducted = 0.5f;

            var damaged = new CallbackRegistry().ApplyDamageToCubes(struck, 30, stats, grid, null, TargetType.Player);

            Assert.Equal(3, damaged.Count);
            Assert.Equal(10, damaged[struck]);
            Assert.Equal(5, damaged[side]);
            Assert.Equal(3, damaged[above]);
        }

        [Fact]
        public void AbsorbedPartOfAHitLeavesTheCubesHealth()
        {
            MachineGrid grid = new MachineGrid();
            Cube cube = Place(grid, new Byte3(1, 1, 1), 20);
            CallbackRegistry registry = new CallbackRegistry();
            int heardMachine = -1;
            registry.AddCubeDamagedListener((machineId, hit, args) =>
            {
                heardMachine = machineId;
                args.actualHitValue = 4;
            });

            registry.ApplyDamage(7, cube, 10, true, 10f, 0);
            Assert.Equal(7, heardMachine);
            Assert.Equal(14, cube.health);

            registry.ApplyDamage(7, cube, 40, true, 40f, 0);
            Assert.Equal(0, cube.health);
            Assert.True(cube.IsDestroyed());
        }
    }
}
