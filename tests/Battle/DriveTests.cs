using System;
using Tests.Garage;
using UnityEngine;
using Xunit;

// Drive the robot, in the running practice battle: the player holds a movement key; the battle's
// input engine hands it to the robot's machine controls, the robot's jet reads the direction it fires on
// (a jet facing forward fires on the forward key) and pushes the robot along the jet's forward axis, up to
// the jet's top speed. The other movement parts go their own ways from the controls: hover blades push
// the robot themselves, rotors through the rotor driver the battle gives the player's robot, wheels,
// tracks and skis through their managers, which drive or steer their wheel colliders (a wheel's torque ramps up
// while the key is held and it coasts against its free-wheel brake once let go; wheels on the chassis's sides drive the
// robot straight on and steer it; a robot stands level on its track's
// stiff suspension, drives on it and turns as its wheels steer about a point to the side; it rests level on skis on
// the chassis's four sides and slides on them), and wings flap on the keys their place on the robot gives them and,
// on their edges, lift it at speed; legs, mech or insect, stand the robot on the ground and walk it through the
// controller the battle builds for them (the mech legs of a row lifted in turn; mech legs turn the robot by the turn
// key's hold; an insect leg let go stops the robot where it is).
namespace Tests.Battle
{
    public class DriveTests : IDisposable
    {
        readonly PracticeBattle _battle = new PracticeBattle();

        // the keys bound to the character input's jump, vertical (forward) and horizontal (right) axes
        static readonly string Up = ResourceStrings.Lookup(-700097325), Forward = ResourceStrings.Lookup(-700097312), Right = ResourceStrings.Lookup(-700097293);

        public void Dispose()
        {
            EngineHost.SetAxis(Up, 0f);
            EngineHost.SetAxis(Forward, 0f);
            EngineHost.SetAxis(Right, 0f);
            _battle.Dispose();
        }

        /// <summary>
        /// The player's robot in the running battle: a chassis cube (of 10 mass) on top of the movement cube;
        /// returns its body once it has stood half a second with no key held.
        /// </summary>
        Rigidbody StartWith(uint part)
        {
            _battle.SignIn("drive-" + Guid.NewGuid().ToString("N"));
            _battle.Start(PracticeBattle.Robot((PracticeBattle.Chassis, 1, 2, 1), (part, 1, 1, 1)));
            Rigidbody robot = _battle.Mine.moduleList[0].rigidBody;
            Frames.RunUntil(() => false, 0.5f);
            Assert.Equal(0f, robot.velocity.z, 1);
            return robot;
        }

        /// <summary>
        /// From a new account's garage, as the player builds: the movement parts bought in the depot (under the chassis
        /// category; the account owns its jets), each placed in build mode on the face the centre key and the part's aim
        /// bring under the crosshair (a part of no name: the cube there deleted), the robot saved as build mode is left and
        /// the planet dialogue's practice button clicked; returns the robot's body once it has stood a second on the spawn
        /// point with no key held.
        /// </summary>
        Rigidbody BuiltAndPractised(params (uint type, string name, Action aim)[] parts)
        {
            int cubes = 1;
            Array.ForEach(parts, p => cubes += p.name != null ? 1 : -1);
            return BuiltAndPractised(Array.ConvertAll(Array.FindAll(parts, p => p.type != GameScenes.Jet && p.name != null), p => p.type), cubes, () =>
            {
                foreach (var part in parts)
                {
                    if (part.name != null) GarageRoot.PlaceOnTop(part.name, part.aim);
                    else
                    {
                        part.aim();
                        Frames.RunUntil(() => false, 0.5f);
                        GarageRoot.Click(1);
                    }
                }
            });
        }

        /// <summary>
        /// From a new account's garage: the cubes bought in the depot (under the chassis category), the robot built in build
        /// mode as the player's lines do and saved with its cubes as build mode is left, and the planet dialogue's practice
        /// button clicked; returns the robot's body once it has stood a second on the spawn point with no key held.
        /// </summary>
        Rigidbody BuiltAndPractised(uint[] bought, int cubes, Action build)
        {
            GarageLogIn.Start();
            string user = "drive-" + Guid.NewGuid().ToString("N");
            PlayerAccount account = GameServicesServer.State.AccountOf(user);
            GarageLogIn.LogIn(user);
            GarageRoot.WaitUntilOpen();
            CubeDepot depot = GarageDepot.Open();
            GarageDepot.ShowCategory(depot, CubeCategory.Chassis);
            foreach (uint type in bought) GarageDepot.AddToCart(depot, type);
            GarageDepot.Confirm(depot);
            Assert.True(Frames.RunUntil(() => { lock (account.Cubes) return Array.TrueForAll(bought, t => account.Cubes.ContainsKey(t)); }, 20), "the parts were never bought\n" + GarageDepot.Errors());
            // the cube selector lays out the cubes the garage holds as it opens: once the garage holds the bought ones
            Assert.True(Frames.RunUntil(() => Array.TrueForAll(bought, t => GarageRoot.Get<CubeInventory>().HasCube(new CubeTypeID(t))), 20), "the garage never held the bought parts");
            GarageRoot.Press(-700118362);
            GarageRoot.Press(-700118394);
            build();
            GarageRoot.Press(-700118661);
            Assert.True(Frames.RunUntil(() => new MachineModel(account.Slots[0].RobotData).GetCubes().GetCubeCount() == cubes, 20), "the robot was never saved with its parts");
            UIStandIn.Click(Tests.Social.GarageScene.Find<EnterPlanetSinglePlayerButton>().gameObject);
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<SimulationContextSinglePlayerAI>() != null, 40), "no practice battle: " + EngineHost.CurrentScene);
            _battle.Enter(user);
            Rigidbody robot = _battle.Mine.moduleList[0].rigidBody;
            Frames.RunUntil(() => false, 1f);
            return robot;
        }

        // the rotor's levelling takes the body's centre of mass from its start: the robot stands level, and the up key lifts it
        [Fact]
        public void ARotorOnTheChassisLiftsTheRobotOffTheGround()
        {
            Rigidbody robot = BuiltAndPractised((GameScenes.Rotor, "rotor", null));
            float start = robot.worldCenterOfMass.y;
            Assert.True(Vector3.Angle(robot.transform.up, Vector3.up) < 5f, "the rotor tipped the robot: " + robot.rotation.eulerAngles);

            EngineHost.SetAxis(Up, 1f);

            Assert.True(Frames.RunUntil(() => robot.worldCenterOfMass.y - start > 1f, 3), "the rotor did not lift the robot: " + robot.worldCenterOfMass);
            Assert.True(Vector3.Angle(robot.transform.up, Vector3.up) < 5f, "the rotor tipped the robot: " + robot.rotation.eulerAngles);
        }

        // the account's two jets on the robot's centre line: the first on the chassis's top, the second on the first's
        // front, which a nudge right (the crosshair's ray, along the bay's diagonal, meets the robot's column on its edge)
        // brings under the crosshair, then the chassis deleted (the centre key and a nudge up bring its side): their thrust
        // at their centre of mass pushes the robot straight on (above the chassis, the ground's friction under it tips
        // the robot onto its nose)
        [Fact]
        public void HoldingForwardFiresTheRobotsTwoJetsAndPushesItStraightOn()
        {
            Rigidbody robot = BuiltAndPractised((GameScenes.Jet, "jet", null), (GameScenes.Jet, "jet", () => GarageRoot.Press(-700111284)), (GameScenes.Chassis, null, () => { GarageRoot.Press(-700111318); GarageRoot.Press(-700110959); }));
            float spin = 0f;

            EngineHost.SetAxis(Forward, 1f);

            Assert.True(Frames.RunUntil(() => (spin = Mathf.Max(spin, Mathf.Abs(robot.angularVelocity.y))) >= 0f && robot.velocity.z > 9f, 3), "the jets did not push the robot: " + robot.velocity + " " + robot.angularVelocity);
            Assert.True(spin < 0.5f && robot.velocity.z < 10.5f, "the jets turned the robot: " + spin + " " + robot.velocity);
        }

        [Fact]
        public void HoldingForwardDrivesTheRobotOnItsHoverBlade()
        {
            Rigidbody robot = BuiltAndPractised((GameScenes.HoverBlade, "hoverblade", null));

            EngineHost.SetAxis(Forward, 1f);

            // up to the blade's top speed (2) and a quarter more before its brake holds it back, held over the level's
            // ground at its hover height; the turn key turns it
            Assert.True(Frames.RunUntil(() => robot.velocity.z > 1.5f, 3), "the hover blade did not drive the robot: " + robot.velocity);
            Frames.RunUntil(() => false, 2f);
            Assert.InRange(robot.velocity.z, 1.5f, 2.5f);
            Assert.InRange(robot.position.y, 1.4f, 2f);

            EngineHost.SetAxis(Forward, 0f);
            EngineHost.SetAxis(Right, 1f);

            Assert.True(Frames.RunUntil(() => robot.transform.forward.x > 0.7f, 2), "the hover blade did not turn the robot: " + robot.rotation.eulerAngles);
            Assert.InRange(robot.position.y, 1.4f, 2f);
        }

        [Fact]
        public void HoldingForwardFliesTheRobotForwardOnItsRotor()
        {
            Rigidbody robot = StartWith(GameScenes.Rotor);

            EngineHost.SetAxis(Forward, 1f);

            Assert.True(Frames.RunUntil(() => robot.velocity.z > 0.5f, 3), "the rotor did not fly the robot forward: " + robot.velocity);
        }

        // the wheel's collider is the wheel physics', which takes the robot's wheels on the battle's next tick
        [Fact]
        public void HoldingForwardPutsDriveTorqueOnTheRobotsWheel()
        {
            _battle.SignIn("drive-" + Guid.NewGuid().ToString("N"));
            _battle.Start(PracticeBattle.Robot((PracticeBattle.Chassis, 1, 2, 1), (GameScenes.Wheel, 1, 1, 1)));
            WheelCollider collider = null;
            Assert.True(Frames.RunUntil(() => (collider = _battle.Mine.moduleList[0].rigidBody.GetComponentInChildren<WheelCollider>()) != null, 1), "the wheel has no collider");

            EngineHost.SetAxis(Forward, 1f);

            Assert.True(Frames.RunUntil(() => collider.motorTorque > 0f, 1), "the wheel was not driven");
            // the torque ramps up while the key is held
            float first = collider.motorTorque;
            Assert.True(Frames.RunUntil(() => collider.motorTorque > first, 1), "the wheel's torque did not ramp up: " + collider.motorTorque);
            Assert.Equal(0f, collider.brakeTorque);

            // let go, the wheel coasts against its free-wheel brake
            EngineHost.SetAxis(Forward, 0f);
            Assert.True(Frames.RunUntil(() => collider.motorTorque == 0f && collider.brakeTorque == 5f, 1), "the wheel did not coast: " + collider.motorTorque + " " + collider.brakeTorque);
        }

        // the track on the chassis's top, as the player places it, then the chassis deleted (the centre key and a nudge up
        // bring its side): the track's wheel colliders, under its cell-sized box, reach the ground (not past a chassis)
        [Fact]
        public void HoldingForwardDrivesTheRobotOnItsTrack()
        {
            Rigidbody robot = BuiltAndPractised((GameScenes.Track, "track", null), (GameScenes.Chassis, null, () => { GarageRoot.Press(-700111318); GarageRoot.Press(-700110959); }));
            // it stands level on the level's ground (its top at 0) on its track's suspension
            Frames.RunUntil(() => false, 1f);
            Vector3 start = robot.worldCenterOfMass;
            Assert.True(start.y > 0f && start.y < 1f && robot.velocity.magnitude < 0.1f && Vector3.Angle(robot.transform.up, Vector3.up) < 1f, start + " " + robot.velocity + " " + robot.rotation.eulerAngles);

            EngineHost.SetAxis(Forward, 1f);

            // straight forward on the ground, level
            Assert.True(Frames.RunUntil(() => robot.worldCenterOfMass.z - start.z > 3f, 3), "the track did not drive the robot: " + robot.worldCenterOfMass + " " + robot.velocity);
            Assert.True(robot.worldCenterOfMass.y > 0f && Vector3.Angle(robot.transform.up, Vector3.up) < 10f && Mathf.Abs(robot.transform.forward.x) < 0.05f, robot.worldCenterOfMass + " " + robot.rotation.eulerAngles);

            // the turn key steers the track's wheels about a point to the right: the robot turns right, level
            EngineHost.SetAxis(Right, 1f);
            Assert.True(Frames.RunUntil(() => robot.rotation.eulerAngles.y > 30f && robot.rotation.eulerAngles.y < 180f, 6), "the track did not turn the robot: " + robot.rotation.eulerAngles);
            Assert.True(Vector3.Angle(robot.transform.up, Vector3.up) < 10f, robot.rotation.eulerAngles.ToString());
        }

        // a wheel on each side of the chassis, the rotate key turning each to the orientation whose up axis, the wheel's
        // axle, is across the robot and whose forward is up: the +x side under the crosshair by a nudge up, the +z side by
        // a turn of the view a degree right, the -x and -z sides, with the robot nudged back down and the view turned
        // back, from past the robot, the view turned back onto it
        [Fact]
        public void HoldingForwardDrivesTheRobotOnItsWheelsStraightOnAndTheTurnKeyTurnsItEachWay()
        {
            const int Rotate = -700111335, NudgeUp = -700110959, NudgeDown = -700110963, Walk = -700097312, Look = -700097379;
            Rigidbody robot = BuiltAndPractised(
                (GameScenes.Wheel, "wheel", () => { for (int i = 0; i < 6; i++) GarageRoot.Press(Rotate); GarageRoot.Press(NudgeUp); }),
                (GameScenes.Wheel, "wheel", () => GarageRoot.Hold(Look, 0.5f, 0.04f)),
                (GameScenes.Wheel, "wheel", () => { GarageRoot.Hold(Look, -0.5f, 0.04f); GarageRoot.Press(NudgeDown); GarageRoot.Hold(Walk, 1f, 0.9f); GarageRoot.Hold(Look, -0.5f, 7.28f); }),
                (GameScenes.Wheel, "wheel", () => GarageRoot.Hold(Look, 0.5f, 0.16f)));

            EngineHost.SetAxis(Forward, 1f);

            // up to several m/s (slowly: at the end of their travel the wheels stand level with the boxes, which drag on
            // the ground), its heading kept
            Assert.True(Frames.RunUntil(() => robot.velocity.z > 5f, 10), "the wheels did not drive the robot: " + robot.velocity);
            Assert.True(Mathf.Abs(robot.transform.forward.x) < 0.05f && Vector3.Angle(robot.transform.up, Vector3.up) < 10f, robot.rotation.eulerAngles.ToString());

            // the wheels steer: right, then left past the start's heading
            EngineHost.SetAxis(Right, 1f);
            Assert.True(Frames.RunUntil(() => robot.transform.forward.x > 0.5f, 3), "the wheels did not turn the robot right: " + robot.rotation.eulerAngles);
            EngineHost.SetAxis(Right, -1f);
            Assert.True(Frames.RunUntil(() => robot.transform.forward.x < -0.5f, 3), "the wheels did not turn the robot left: " + robot.rotation.eulerAngles);
            Assert.True(Vector3.Angle(robot.transform.up, Vector3.up) < 10f, robot.rotation.eulerAngles.ToString());
        }

        // build mode's centre and rotate keys, the character's walk forward and the mouse's axes (degrees a frame right, up)
        const int CentreKey = -700111318, RotateKey = -700111335, ForwardKey = -700097312, MouseX = -700097379, MouseY = -700097394;

        /// <summary>
        /// In build mode: the cube picked in the cube selector, the keys and mouse axes held (each at its value for its
        /// seconds) and the left button placing the cube on the face under the crosshair.
        /// </summary>
        static void Place(string cube, params (int key, float value, float seconds)[] holds)
        {
            GarageRoot.Select(cube);
            foreach (var hold in holds) GarageRoot.Hold(hold.key, hold.value, hold.seconds);
            GarageRoot.Click(0);
        }

        // four skis on the chassis's sides and the account's jets on the front and back skis' ends (on the robot's centre line,
        // level with its centre of mass): from the view of the chassis's top after the centre key, the view lowered and turned
        // left onto the +x side, right onto the +z side and further right onto the +z ski's front, then turned back, the
        // character walked past the robot and its view turned back onto the -x side, right onto the -z side, and further right
        // and lower onto the -z ski's back. The robot rests level on its skis' springs, the jets slide it straight on and the
        // turn key steers its skis (the front ones right, the back one left)
        [Fact]
        public void TheRobotRestsLevelOnItsSkisSlidesOnThemAndTheTurnKeySteersThem()
        {
            Rigidbody robot = BuiltAndPractised(new[] { GameScenes.Ski, GameScenes.Ski, GameScenes.Ski, GameScenes.Ski }, 7, () =>
            {
                GarageRoot.Press(CentreKey);
                Place("ski", (MouseY, -0.5f, 0.12f), (MouseX, -0.5f, 0.06f));
                Place("ski", (MouseX, 0.5f, 0.12f));
                Place("jet", (MouseX, 0.5f, 0.14f));
                Place("ski", (MouseX, -0.5f, 0.2f), (MouseY, 0.5f, 0.12f), (ForwardKey, 1f, 0.9f), (MouseX, -0.5f, 7.28f));
                Place("ski", (MouseX, 0.5f, 0.16f));
                Place("jet", (MouseX, 0.5f, 0.1f), (MouseY, -0.5f, 0.08f));
            });
            // the chassis (its middle a cell's half over its bottom) held off the ground
            Vector3 start = robot.worldCenterOfMass;
            Assert.True(start.y > 0.11f && robot.velocity.magnitude < 0.1f && Vector3.Angle(robot.transform.up, Vector3.up) < 1f, start + " " + robot.velocity + " " + robot.rotation.eulerAngles);

            EngineHost.SetAxis(Forward, 1f);

            Assert.True(Frames.RunUntil(() => robot.worldCenterOfMass.z - start.z > 3f, 3), "the jets did not slide the robot: " + robot.worldCenterOfMass + " " + robot.velocity);
            Assert.True(Vector3.Angle(robot.transform.up, Vector3.up) < 5f && Mathf.Abs(robot.transform.forward.x) < 0.05f, robot.rotation.eulerAngles.ToString());

            EngineHost.SetAxis(Right, 1f);
            Assert.True(Frames.RunUntil(() => robot.rotation.eulerAngles.y > 30f && robot.rotation.eulerAngles.y < 180f, 2), "the skis did not turn the robot: " + robot.rotation.eulerAngles);
            Assert.True(Vector3.Angle(robot.transform.up, Vector3.up) < 10f, robot.rotation.eulerAngles.ToString());
            // the ski manager's steps ran through, their drag read from the skis' forces
            lock (EngineHost.Log) Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error") || line.StartsWith("Exception"));
        }

        /// <summary>
        /// The player's robot in the running battle on the level's ground: one leg cube (of 10 mass); returns its
        /// body once the leg has stood it up for a second with no key held, the cube over a cell above the ground and
        /// within the leg's reach (0.6 m).
        /// </summary>
        Rigidbody StandOn(uint leg)
        {
            _battle.SignIn("drive-" + Guid.NewGuid().ToString("N"));
            _battle.Start(PracticeBattle.Robot((leg, 1, 1, 1)));
            Rigidbody robot = _battle.Mine.moduleList[0].rigidBody;
            Frames.RunUntil(() => false, 1f);
            Assert.InRange(robot.worldCenterOfMass.y, 0.2f, 0.6f);
            Assert.Equal(0f, robot.velocity.z, 0);
            return robot;
        }

        [Fact]
        public void HoldingForwardWalksTheRobotOnItsMechLeg()
        {
            Rigidbody robot = StandOn(GameScenes.MechLeg);

            EngineHost.SetAxis(Forward, 1f);

            // forward (the leg faces the robot's front), up to the leg's top lateral speed (8), still standing
            Assert.True(Frames.RunUntil(() => robot.velocity.z > 6f, 3), "the mech leg did not walk the robot: " + robot.velocity);
            Frames.RunUntil(() => false, 1f);
            Assert.True(robot.velocity.z < 9f && robot.worldCenterOfMass.y > 0.2f, robot.worldCenterOfMass + " " + robot.velocity);
        }

        // the turn key held on legs turns the robot by the hold: a tap a little, a longer hold more, and it settles
        [Fact]
        public void HoldingRightTurnsTheRobotOnItsMechLegByTheHold()
        {
            Rigidbody robot = StandOn(GameScenes.MechLeg);
            float start = robot.rotation.eulerAngles.y;

            EngineHost.SetAxis(Right, 1f);
            Frames.RunUntil(() => false, 0.14f);
            EngineHost.SetAxis(Right, 0f);
            Frames.RunUntil(() => false, 2f);
            float tapped = robot.rotation.eulerAngles.y - start;
            Assert.InRange(tapped, 5f, 30f);

            EngineHost.SetAxis(Right, 1f);
            Frames.RunUntil(() => false, 0.7f);
            EngineHost.SetAxis(Right, 0f);
            Frames.RunUntil(() => false, 2f);
            Assert.InRange(robot.rotation.eulerAngles.y - start - tapped, 70f, 110f);
        }

        // two mech legs side by side, on either side of a chassis cube: a row, whose legs the gait controller gives
        // alternate frames, so the first leg lifted is lifted alone and the other on a later tick
        [Fact]
        public void TheRobotsMechLegsInARowAreLiftedInTurn()
        {
            _battle.SignIn("drive-" + Guid.NewGuid().ToString("N"));
            _battle.Start(PracticeBattle.Robot((GameScenes.MechLeg, 0, 1, 1), (PracticeBattle.Chassis, 1, 1, 1), (GameScenes.MechLeg, 2, 1, 1)));
            Simulation.CubeMechLeg[] legs = _battle.Mine.moduleList[0].rigidBody.GetComponentsInChildren<Simulation.CubeMechLeg>();
            Assert.Equal(2, legs.Length);

            Assert.True(Frames.RunUntil(() => Array.Exists(legs, l => l.legGraphics.Up), 1), "no leg was lifted");
            Assert.Single(legs, l => l.legGraphics.Up);
            Assert.True(Frames.RunUntil(() => Array.TrueForAll(legs, l => l.legGraphics.Up), 1), "the other leg was not lifted");
        }

        [Fact]
        public void HoldingForwardWalksTheRobotOnItsInsectLeg()
        {
            Rigidbody robot = StandOn(GameScenes.InsectLeg);

            EngineHost.SetAxis(Forward, 1f);

            // forward (the leg faces the robot's front), up to the leg's top lateral speed (8), still standing
            Assert.True(Frames.RunUntil(() => robot.velocity.z > 6f, 3), "the leg did not walk the robot: " + robot.velocity);
            Frames.RunUntil(() => false, 1f);
            Assert.True(robot.velocity.z < 9f && robot.worldCenterOfMass.y > 0.2f, robot.worldCenterOfMass + " " + robot.velocity);

            // let go, it stops where it is: the leg holds its foot where it stands
            EngineHost.SetAxis(Forward, 0f);
            Vector3 walked = robot.position;
            Frames.RunUntil(() => false, 1f);
            Assert.True(Vector3.Distance(robot.position, walked) < 2f && robot.velocity.magnitude < 0.5f, walked + " " + robot.position + " " + robot.velocity);
        }

        [Fact]
        public void HoldingRightFlapsTheRobotsWingsAndPushesItRight()
        {
            _battle.SignIn("drive-" + Guid.NewGuid().ToString("N"));
            // a wing on each side of the jet
            _battle.Start(PracticeBattle.Robot((GameScenes.Wing, 0, 1, 1), (PracticeBattle.Jet, 1, 1, 1), (GameScenes.Wing, 2, 1, 1)));
            Rigidbody robot = _battle.Mine.moduleList[0].rigidBody;
            EngineHost.SetAxis(Forward, 1f);
            Assert.True(Frames.RunUntil(() => robot.velocity.z > 9f, 3), "the jet did not push the robot: " + robot.velocity);
            Assert.Equal(0f, robot.velocity.x, 1);

            EngineHost.SetAxis(Right, 1f);

            // (the wings carry the robot once their controller has counted them, within a second)
            Assert.True(Frames.RunUntil(() => robot.velocity.x > 0.1f, 2), "the wings did not push the robot right: " + robot.velocity);
        }

        // a wing on each of the chassis's sides, turned by the rotate key onto its edge (the robot's forward along it, its
        // face to the side), and the account's jets on the chassis's front and back, placed as the skis and jets above: held
        // forward, the jets push the robot, and past half the wings' optimum speed their lift raises it off the ground
        [Fact]
        public void TheJetsSpeedLiftsTheRobotOnItsWings()
        {
            Rigidbody robot = BuiltAndPractised(new[] { GameScenes.Wing, GameScenes.Wing }, 5, () =>
            {
                GarageRoot.Press(RotateKey);
                GarageRoot.Press(CentreKey);
                Place("wing", (MouseY, -0.5f, 0.12f), (MouseX, -0.5f, 0.06f));
                Place("jet", (MouseX, 0.5f, 0.12f));
                Place("wing", (MouseX, -0.5f, 0.06f), (MouseY, 0.5f, 0.12f), (ForwardKey, 1f, 0.9f), (MouseX, -0.5f, 7.28f));
                Place("jet", (MouseX, 0.5f, 0.16f));
            });
            float ground = robot.worldCenterOfMass.y;

            EngineHost.SetAxis(Forward, 1f);

            Assert.True(Frames.RunUntil(() => robot.worldCenterOfMass.y - ground > 0.1f, 3), "the wings did not lift the robot: " + robot.worldCenterOfMass + " " + robot.velocity);
            Assert.True(robot.velocity.z > 5f, "the robot rose before its speed: " + robot.velocity);
            Assert.True(Frames.RunUntil(() => robot.worldCenterOfMass.y - ground > 2f, 2), "the wings did not raise the robot: " + robot.worldCenterOfMass + " " + robot.velocity);
        }
    }
}
