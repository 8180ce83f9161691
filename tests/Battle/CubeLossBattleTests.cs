using System;
using Simulation.SinglePlayer;
using Tests.Garage;
using UnityEngine;
using Xunit;

// Take damage, lose cubes, die and respawn (issue 28, job 19), from a new account's garage: the player buys a laser in
// the depot, places it on the robot's chassis in build mode (the new weapon kind's loadout screen takes it in its first
// slot) and leaves build mode, which saves the robot; the planet dialogue's practice button starts the practice
// battle, whose opponent is the same robot, armed. Neither robot drives (the player's: with one weapon kind the weapon
// switch throws every frame; the opponent's chassis and laser have nothing to drive on, and its shots go where its
// robot faces), so the test holds the opponent 30 behind the robot, facing it. Its AI sees the robot and holds its
// fire: its laser's shots go to the practice loopback as the weapon sends them, which destroys the cubes they take:
// the robot whose last cube is lost dies (its body hidden, the AI credited with the kill). Three seconds on, its
// respawn countdown asks for the respawn, which brings the robot back whole, its centre of mass on the level's spawn
// point.
namespace Tests.Battle
{
    public class CubeLossBattleTests : IDisposable
    {
        const int Opponent = 1;
        const int DepotKey = -700118695, GarageKey = -700118362, BuildModeKey = -700118394, CubeSelectorKey = -700118679, CentreKey = -700111318, PlanetKey = -700118661;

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
            GarageDepot.Confirm(depot);
            Assert.True(Frames.RunUntil(() => { lock (account.Cubes) return account.Cubes.ContainsKey(PracticeBattle.Laser); }, 20), "the laser was never bought\n" + GarageDepot.Errors());

            WeaponReorderView loadout = UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<WeaponReorderView>(true);
            GarageRoot.Press(GarageKey);
            GarageRoot.Press(BuildModeKey);
            GarageRoot.Press(CubeSelectorKey);
            GameObject laser = null;
            Assert.True(Frames.RunUntil(() => (laser = GameObject.Find("laser/buttonRoot")) != null, 5), "no button of the laser");
            UIStandIn.Click(laser);
            GarageRoot.Press(CentreKey);
            GarageRoot.Click(0);
            Assert.True(Frames.RunUntil(() => loadout.IsActive(), 5), "the loadout screen never opened for the laser");
            UIStandIn.Click(loadout.buttons[0].gameObject);
            UIStandIn.Click(Array.Find(loadout.GetComponentsInChildren<UIGenericButtonBroadcaster>(true), b => b.buttonType == ButtonType.Confirm).gameObject);
            GarageRoot.Press(PlanetKey);
            Assert.True(Frames.RunUntil(() => new MachineModel(account.Slots[0].RobotData).GetCubes().GetCubeCount() == 2, 20), "the robot was never saved with its laser");
            UIStandIn.Click(Tests.Social.GarageScene.Find<EnterPlanetSinglePlayerButton>().gameObject);
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<SimulationContextSinglePlayerAI>() != null, 40), "no practice battle: " + EngineHost.CurrentScene);

            _battle.Enter(user);
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<AIMind>() != null, 10), "no AI opponent");
            Rigidbody opponent = UnityEngine.Object.FindObjectOfType<AIMind>().GetComponent<Rigidbody>();
            GameObject robot = _battle.Mine.machineObject;
            Rigidbody body = _battle.Mine.moduleList[0].rigidBody;
            Assert.Equal(2, _battle.Mine.pendingEvents.Count);
            Cube chassis = _battle.Mine.pendingEvents[0], laserCube = _battle.Mine.pendingEvents[1];
            Assert.Equal(100, chassis.health);
            Vector3 spawn = GameObject.Find("spawn").transform.position;

            // the opponent held 30 behind the robot, facing it
            opponent.isKinematic = true;
            opponent.position = body.position - new Vector3(0f, 0f, 30f);
            opponent.transform.position = opponent.position;
            Assert.True(Frames.RunUntil(() => !robot.activeSelf, 15), "the opponent's shots never killed the robot");
            Assert.Equal(0, chassis.health);
            Assert.Equal(0, laserCube.health);
            Assert.Equal(1, _battle.Root.container.Build<IntCounterMap>().Get(Opponent));

            // the respawn countdown (three seconds from the death) asks for the respawn
            Assert.False(Frames.RunUntil(() => robot.activeSelf, 2.5f), "the robot respawned before its countdown");
            Assert.True(Frames.RunUntil(() => robot.activeSelf, 2), "the dead robot did not respawn");
            Assert.Equal(100, chassis.health);
            Assert.Equal(100, laserCube.health);
            // its centre of mass on the level's spawn point
            Assert.Equal(spawn.x, body.worldCenterOfMass.x, 0);
            Assert.Equal(spawn.z, body.worldCenterOfMass.z, 0);
        }
    }
}
