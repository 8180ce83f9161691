using System;
using Simulation.SinglePlayer;
using Svelto.DataStructures;
using Tests.Garage;
using UnityEngine;
using Xunit;

// Take damage, lose cubes, die and respawn, from a new account's garage: the player buys four tracks
// and a laser in the depot and builds a tank in build mode (a track's cell-sized wheels reach the ground beside a
// chassis cube, not from its top): three chassis cubes in a column, a track on each side of its back and front ones and
// the laser on its front (the cube selector shows the category the depot last showed: the laser after the depot's
// weapons; the new weapon kind's loadout screen takes it in its first slot), each on the face that nudging the robot
// brings under the crosshair (whose ray, along the bay's diagonal, meets a cube's top, +x or +z face: two chassis cubes
// placed to reach the -x side and the account's first chassis are deleted at the end), and leaves build mode, which
// saves the robot; the planet dialogue's practice button starts the practice battle, whose opponent is the same robot,
// armed. The player's robot stays on the spawn point (with one weapon kind the weapon switch throws every frame); the
// opponent drives its path on its tracks, sees the robot past the wall, steers to it and holds its fire: its laser's
// shots go to the practice loopback as the weapon sends them, which destroys the cubes they take and their neighbours
// and the pieces cut off: the robot dies once its cubes are all lost (the stand-in's cube count threshold is 0), its
// body hidden, the AI credited with the kill. Three seconds on, its respawn countdown asks for the respawn, which
// brings the robot back whole, its centre of mass on the level's spawn point, its body's mass back, standing still.
namespace Tests.Battle
{
    public class CubeLossBattleTests : IDisposable
    {
        const int Opponent = 1;
        const int GarageKey = -700118362, BuildModeKey = -700118394, PlanetKey = -700118661, CubeSelectorKey = -700118679, CentreKey = -700111318;
        // the nudge keys: the robot a cell along +x, -x, +y, +z, -z
        const int Right = -700111284, Left = -700110937, Up = -700110959, Forward = -700110873, Back = -700110884;

        // the battle scene's clean-up
        readonly PracticeBattle _battle = new PracticeBattle();

        public CubeLossBattleTests()
        {
            GarageLogIn.Start();
        }

        public void Dispose()
        {
            _battle.Dispose();
        }

        // in build mode, the cube picked in the cube selector (none: the one picked before), the robot nudged and the
        // mouse button clicked on the face under the crosshair (0 places the cube there, 1 deletes the cube)
        static void Build(string cube, int button, params int[] nudges)
        {
            if (cube != null)
            {
                GarageRoot.Press(CubeSelectorKey);
                GameObject pick = null;
                Assert.True(Frames.RunUntil(() => (pick = GameObject.Find(cube + "/buttonRoot")) != null, 5), "no button of the " + cube);
                UIStandIn.Click(pick);
            }
            Array.ForEach(nudges, GarageRoot.Press);
            GarageRoot.Click(button);
        }

        [Fact]
        public void TheArmedOpponentsShotsTakeTheRobotsCubesUntilItDiesAndItRespawns()
        {
            string user = "hit-" + Guid.NewGuid().ToString("N");
            PlayerAccount account = GameServicesServer.State.AccountOf(user);
            GarageLogIn.LogIn(user);
            GarageRoot.WaitUntilOpen();
            CubeDepot depot = GarageDepot.Open();
            GarageDepot.ShowCategory(depot, CubeCategory.Hardware);
            GarageDepot.AddToCart(depot, PracticeBattle.Laser);
            GarageDepot.ShowCategory(depot, CubeCategory.Chassis);
            for (int i = 0; i < 4; i++) GarageDepot.AddToCart(depot, GameScenes.Track);
            GarageDepot.Confirm(depot);
            Assert.True(Frames.RunUntil(() => { lock (account.Cubes) return account.Cubes.ContainsKey(PracticeBattle.Laser) && account.Cubes.ContainsKey(GameScenes.Track) && account.Cubes[GameScenes.Track] == 4; }, 20), "the tracks and laser were never bought\n" + GarageDepot.Errors());
            // the cube selector lays out the cubes the garage holds as it opens: once the garage holds the bought ones
            Assert.True(Frames.RunUntil(() => GarageRoot.Get<CubeInventory>().HasCube(new CubeTypeID(PracticeBattle.Laser)) && GarageRoot.Get<CubeInventory>().HasCube(new CubeTypeID(GameScenes.Track)), 20), "the garage never held the bought track and laser");

            WeaponReorderView loadout = UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<WeaponReorderView>(true);
            GarageRoot.Press(GarageKey);
            GarageRoot.Press(BuildModeKey);
            // the account's chassis centred and nudged up: the crosshair meets the +z face of the cube in cell (25, 1, 24)
            // and the +x face of the one in (24, 1, 24); the robot's cells from the first chassis (0, 0)
            Build("track", 0, CentreKey, Up, Right);            // (0, 1) on the first chassis's front
            Build("chassis", 0, Left, Back);                    // (1, 1) on its side
            Build("track", 0, Left);                            // (2, 1)
            Build("chassis", 0, Right, Right);                  // (0, 2), deleted at the end
            Build(null, 0, Left, Back);                         // (1, 2)
            Build("track", 0, Right);                           // (0, 3)
            Build("chassis", 0, Left, Back);                    // (1, 3)
            Build("track", 0, Left);                            // (2, 3)
            Build("chassis", 0, Right, Right);                  // (0, 4), deleted at the end
            GarageDepot.ShowCategory(GarageDepot.Open(), CubeCategory.Hardware);
            GarageRoot.Press(GarageKey);
            GarageRoot.Press(BuildModeKey);
            Build("laser", 0, Left, Back);                      // (1, 4)
            Assert.True(Frames.RunUntil(() => loadout.IsActive(), 5), "the loadout screen never opened for the laser");
            UIStandIn.Click(loadout.buttons[0].gameObject);
            UIStandIn.Click(Array.Find(loadout.GetComponentsInChildren<UIGenericButtonBroadcaster>(true), b => b.buttonType == ButtonType.Confirm).gameObject);
            // the crosshair on the top of the cube in (25, 1, 25)
            Build(null, 1, Right, Forward);                     // (0, 4)
            Build(null, 1, Forward, Forward);                   // (0, 2)
            Build(null, 1, Forward, Forward);                   // the first chassis
            GarageRoot.Press(PlanetKey);
            Assert.True(Frames.RunUntil(() => new MachineModel(account.Slots[0].RobotData).GetCubes().GetCubeCount() == 8, 20), "the robot was never saved as the tank");
            UIStandIn.Click(Tests.Social.GarageScene.Find<EnterPlanetSinglePlayerButton>().gameObject);
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<SimulationContextSinglePlayerAI>() != null, 40), "no practice battle: " + EngineHost.CurrentScene);

            _battle.Enter(user);
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<AIMind>() != null, 10), "no AI opponent");
            GameObject robot = _battle.Mine.machineObject;
            Rigidbody body = _battle.Mine.moduleList[0].rigidBody;
            FasterList<Cube> cubes = _battle.Mine.pendingEvents;
            Assert.Equal(8, cubes.Count);
            Vector3 spawn = GameObject.Find("spawn").transform.position;
            float mass = body.mass;

            // the opponent drives its path, past the wall's end, and steers to the robot as it fires
            Assert.True(Frames.RunUntil(() => !robot.activeSelf, 60), "the opponent's shots never killed the robot");
            Assert.All(cubes, cube => Assert.Equal(0, cube.health));
            Assert.Equal(1, _battle.Root.container.Build<IntCounterMap>().Get(Opponent));

            // the respawn countdown (three seconds from the death) asks for the respawn
            Assert.False(Frames.RunUntil(() => robot.activeSelf, 2.5f), "the robot respawned before its countdown");
            Assert.True(Frames.RunUntil(() => robot.activeSelf, 2), "the dead robot did not respawn");
            Assert.All(cubes, cube => Assert.Equal(100, cube.health));
            // its centre of mass on the level's spawn point
            Assert.Equal(spawn.x, body.worldCenterOfMass.x, 0);
            Assert.Equal(spawn.z, body.worldCenterOfMass.z, 0);
            // the cubes it lost come back to the body in waves from those it died with, their mass with them: past its
            // settling second the robot stays on the level
            Assert.False(Frames.RunUntil(() => float.IsNaN(body.position.x), 2), "the respawned robot's body broke down");
            Assert.Equal(mass, body.mass);
            // the shots that met the level stopped there, no exception from looking them up as a machine's
            lock (EngineHost.Log) Assert.DoesNotContain(EngineHost.Log, line => line.Contains("KeyNotFoundException"));
            // it came back at rest (its body out of the simulation while it was dead) and stands still on the spawn point
            Assert.True(Frames.RunUntil(() => body.velocity.magnitude < 0.1f && body.angularVelocity.magnitude < 0.1f, 2), body.velocity + " " + body.angularVelocity);
            Assert.Equal(spawn.x, body.worldCenterOfMass.x, 0);
            Assert.Equal(spawn.z, body.worldCenterOfMass.z, 0);
        }
    }
}
