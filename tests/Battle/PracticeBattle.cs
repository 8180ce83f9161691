using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The running practice battle the battle tests run in, reached as the player goes: the player's robot
// saved in the stand-in's account, the log-in (whose loading fetches the cube data from the stand-in), the
// garage's practice button, and the practice scene as the program holds it. Start returns once the player's
// robot is placed on the level's spawn point. Its set-up and clean-up also serve the test-mode scene's test.
namespace Tests.Battle
{
    sealed class PracticeBattle : IDisposable
    {
        public static readonly string Scene = GameScenes.Practice;
        // cubes of the stand-in's cube list
        public const uint Laser = 2, Chassis = GameScenes.Chassis, Jet = GameScenes.Jet;

        public PracticeBattle()
        {
            GameServicesServer.Start();
            PlayerEvriVexServer.Start();
            EngineHost.Reset();
            GameScenes.Hold();
        }

        public void Dispose()
        {
            // The battle scene is left as a switch back to the garage leaves it: its tasks stopped and
            // the scene destroyed, so its root lets go of what it listened to.
            global::Svelto.Tasks.TaskRunner.Instance.StopAllTasksAndDestroy();
            UnityContext context = UnityEngine.Object.FindObjectOfType<UnityContext>();
            if (context != null) UnityEngine.Object.DestroyImmediate(context.gameObject);
            GameConnections.CloseAll();
            EngineHost.Reset();
        }

        public string User { get; private set; }
        // the weapon order the player's robot was saved with (the weapon keys' slots)
        public WeaponOrder WeaponOrder { get; set; }
        public UnityContext Context { get; private set; }
        public MainSimulation Root { get; private set; }
        public MachineViewContext Mine { get; private set; }
        // the scene's views a test reads
        public readonly Dictionary<Type, Component> Views = new Dictionary<Type, Component>();

        /// <summary>
        /// A robot's saved form: the cube count, then each cube's type, cell (x, y, z) and rotation.
        /// </summary>
        public static byte[] Robot(params (uint type, byte x, byte y, byte z)[] cubes)
        {
            MemoryStream robot = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(robot);
            writer.Write(cubes.Length);
            foreach (var cube in cubes)
            {
                writer.Write(cube.type);
                writer.Write(cube.x); writer.Write(cube.y); writer.Write(cube.z);
                writer.Write((byte)0);
            }
            return robot.ToArray();
        }

        /// <summary>
        /// The player's account on the stand-in, with its selected garage robot: two chassis cubes, the robot
        /// Start places (or the one it is given) and the practice opponent the single-player service sends.
        /// </summary>
        public byte[] SignIn(string user)
        {
            User = user;
            byte[] robot = Robot((Chassis, 1, 1, 1), (Chassis, 1, 2, 1));
            PlayerAccount account = GameServicesServer.State.AccountOf(user);
            // The stand-in's garage slot (its name is also one of the game's classes).
            dynamic slot = Activator.CreateInstance(account.Slots.GetType().GetGenericArguments()[1], 2);
            slot.Name = "opponent";
            slot.RobotData = robot;
            slot.ColorData = new byte[0];
            lock (account.Slots) ((System.Collections.IDictionary)account.Slots)[2] = slot;
            account.SelectedSlot = 2;
            return robot;
        }

        /// <summary>
        /// Saves the player's robot (with the weapon order) in its selected garage slot, logs the player in (the
        /// log-in's loading fetches the cube list, the palette and the event data from the stand-in), opens the
        /// garage's planet dialogue, clicks its practice button and runs until the robot is placed in the practice
        /// scene; the scene's views a test names are its Views.
        /// </summary>
        public void Start(byte[] robot, params Type[] views)
        {
            PlayerAccount account = GameServicesServer.State.AccountOf(User);
            lock (account.Slots)
            {
                account.Slots[account.SelectedSlot].RobotData = robot;
                if (WeaponOrder != null) account.Slots[account.SelectedSlot].WeaponOrder = WeaponOrder.Serialise();
            }
            AuthServer.Start();
            GameConnections.Renew();
            GameScenes.Hold();
            Hold(Scene, views);
            Tests.Garage.GarageLogIn.LogIn(User);
            Tests.Garage.GarageRoot.WaitUntilOpen();
            // the planet key opens the planet dialogue, whose practice button the player clicks
            Tests.Garage.GarageRoot.Press(-700118661);
            UIStandIn.Click(Tests.Social.GarageScene.Find<EnterPlanetSinglePlayerButton>().gameObject);
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<SimulationContextSinglePlayerAI>() != null, 40), "no practice battle: " + EngineHost.CurrentScene);
            Enter(User);
        }

        /// <summary>
        /// Names the views of the battle scene (as the program holds them) that a test reads from Views.
        /// </summary>
        public void Hold(string battle, Type[] views, params Type[] more)
        {
            _views.AddRange(views);
            _views.AddRange(more);
        }

        readonly List<Type> _views = new List<Type>();

        /// <summary>
        /// Takes the loaded battle scene's context, root and views and runs until the user's robot is placed
        /// (the practice level holds its AI path whether aiPath is given or not).
        /// </summary>
        public void Enter(string user, bool aiPath = false)
        {
            User = user;
            Context = UnityEngine.Object.FindObjectOfType<UnityContext>();
            Root = (MainSimulation)Context.GetType().BaseType.GetField("_applicationRoot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Context);
            foreach (Type view in _views)
            {
                Views[view] = Array.Find(Context.GetComponentsInChildren<Component>(true), view.IsInstanceOfType);
            }
            Assert.True(Frames.RunUntil(() => (Mine = Root.container.Build<ApplicationEvents>().GetMachineView(User)) != null, 10), "the player's robot was not placed");
        }

        /// <summary>
        /// A laser shot of the shooter's machine at the target machine's cube in cell (1, y, 1), sent as the
        /// weapon sends it.
        /// </summary>
        public void Shoot(int target, int shooter, int damage, byte y)
        {
            DamageData shot = new DamageData();
            List<ChunkInfo> hits = new List<ChunkInfo> { new ChunkInfo { Id = target, Position = new Byte3(1, y, 1), Level = damage } };
            shot.Fill(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.up, shooter, new WeaponSubCategory(WeaponCategory.LaserCannon, WeaponSize.Small), hits, 1f);
            Root.container.Build<NetworkSender>().SendEvent(NetworkEvents.NetworkEvent.FireWeaponAtPlayer, shot);
        }
    }
}
