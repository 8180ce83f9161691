using System;
using Simulation.SinglePlayer;
using Svelto.DataStructures;
using Tests.Garage;
using UnityEngine;
using Xunit;

// Take damage, lose cubes, die and respawn (issue 28, job 19), from a new account's garage: the player buys a track and
// a laser in the depot and builds them onto the robot's chassis in build mode (the cube selector shows the category the
// depot last showed: the track goes on the chassis's top, the laser, after the depot's weapons, on the track's side;
// the new weapon kind's loadout screen takes it in its first slot) and leaves build mode, which saves the robot; the
// planet dialogue's practice button starts the practice battle, whose opponent is the same robot, armed. The player's
// robot stays on the spawn point (with one weapon kind the weapon switch throws every frame); the opponent drives its
// path on its track, sees the robot past the wall, steers to face it and holds its fire: its laser's shots go to the
// practice loopback as the weapon sends them, which destroys the cubes they take: the robot dies once the cubes its
// count goes by (the laser alone: the chassis and track count for nothing) are lost, those still on it with it (its
// body hidden, the AI credited with the kill). Three seconds on, its respawn countdown asks for the respawn,
// which brings the robot back whole, its centre of mass on the level's spawn point, its body's mass back, standing still.
namespace Tests.Battle
{
    public class CubeLossBattleTests : IDisposable
    {
        const int Opponent = 1;
        const int GarageKey = -700118362, BuildModeKey = -700118394, PlanetKey = -700118661;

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

        // the cube placed from build mode's cube selector on the face under the crosshair
        static void Place(string cube)
        {
            GarageRoot.Press(GarageKey);
            GarageRoot.Press(BuildModeKey);
            GarageRoot.PlaceOnTop(cube);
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
            GarageDepot.AddToCart(depot, GameScenes.Track);
            GarageDepot.Confirm(depot);
            Assert.True(Frames.RunUntil(() => { lock (account.Cubes) return account.Cubes.ContainsKey(PracticeBattle.Laser) && account.Cubes.ContainsKey(GameScenes.Track); }, 20), "the track and laser were never bought\n" + GarageDepot.Errors());
            // the cube selector lays out the cubes the garage holds as it opens: once the garage holds the bought ones
            Assert.True(Frames.RunUntil(() => GarageRoot.Get<CubeInventory>().HasCube(new CubeTypeID(PracticeBattle.Laser)) && GarageRoot.Get<CubeInventory>().HasCube(new CubeTypeID(GameScenes.Track)), 20), "the garage never held the bought track and laser");

            WeaponReorderView loadout = UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<WeaponReorderView>(true);
            Place("track");
            GarageDepot.ShowCategory(GarageDepot.Open(), CubeCategory.Hardware);
            Place("laser");
            Assert.True(Frames.RunUntil(() => loadout.IsActive(), 5), "the loadout screen never opened for the laser");
            UIStandIn.Click(loadout.buttons[0].gameObject);
            UIStandIn.Click(Array.Find(loadout.GetComponentsInChildren<UIGenericButtonBroadcaster>(true), b => b.buttonType == ButtonType.Confirm).gameObject);
            GarageRoot.Press(PlanetKey);
            Assert.True(Frames.RunUntil(() => new MachineModel(account.Slots[0].RobotData).GetCubes().GetCubeCount() == 3, 20), "the robot was never saved with its track and laser");
            UIStandIn.Click(Tests.Social.GarageScene.Find<EnterPlanetSinglePlayerButton>().gameObject);
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<SimulationContextSinglePlayerAI>() != null, 40), "no practice battle: " + EngineHost.CurrentScene);

            _battle.Enter(user);
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<AIMind>() != null, 10), "no AI opponent");
            GameObject robot = _battle.Mine.machineObject;
            Rigidbody body = _battle.Mine.moduleList[0].rigidBody;
            FasterList<Cube> cubes = _battle.Mine.pendingEvents;
            Assert.Equal(3, cubes.Count);
            Vector3 spawn = GameObject.Find("spawn").transform.position;
            float mass = body.mass;

            // the opponent drives its path, past the wall's end, and turns to the robot as it fires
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
