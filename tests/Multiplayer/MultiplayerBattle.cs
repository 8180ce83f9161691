using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    // The running two-player battle the multiplayer tests run in: the player logged in to the garage and
    // an opponent (BattleOpponent), each with a saved robot (of two chassis cubes unless a test says); the player
    // presses the battle button of the garage's planet dialogue and both are matched and sent to the battle server,
    // whose map is the program's (GameScenes), with the cubes of the game services' cube list as the program's cube
    // assets hold them.
    // Enter returns once the battle's root is up.
    sealed class MultiplayerBattle : IDisposable
    {
        public readonly string User = "multi-" + Guid.NewGuid().ToString("N");
        public readonly BattleOpponent Opponent = new BattleOpponent("rival-" + Guid.NewGuid().ToString("N"));
        public MainSimulation Root { get; private set; }
        // the game mode both queue for, and how the player picks it in the garage (by default the planet dialogue's
        // battle button)
        public GameModeType Mode = GameModeType.Normal;
        public Action ChooseMode;
        // the garage's key that opens the planet dialogue
        public const int PlanetKey = -700118661;
        // the opponent's saved robot, when it is not the player's
        public byte[] OpponentRobot;
        // the player's saved robot, when it is not the two chassis cubes
        public byte[] Robot;

        public MultiplayerBattle()
        {
            // a match of two players
            Environment.SetEnvironmentVariable("STANDIN_MATCH_PLAYERS", "2");
            BattleServer.Start();
            Tests.Garage.GarageLogIn.Start();
        }

        public void Dispose()
        {
            Opponent.Dispose();
            // Bolt's run ends with the battle's scene still there, as a program's end would end it; the battle's tasks
            // end as a switch out of the battle ends them
            BoltLauncher.Shutdown();
            global::Svelto.Tasks.TaskRunner.Instance.StopAllTasksAndDestroy();
            GameConnections.CloseAll();
            EngineHost.Reset();
            Environment.SetEnvironmentVariable("STANDIN_MATCH_PLAYERS", null);
            // the switch to the match's level and the match's robots are left behind, as a new program has neither
            MachineRegistry.Clear();
            FieldInfo world = typeof(WorldSwitcher).GetField("currentState", BindingFlags.Static | BindingFlags.NonPublic);
            world.SetValue(null, Activator.CreateInstance(world.FieldType, true));
        }

        public void Enter(BattleOpponent third = null)
        {
            SaveRobot(User, Robot);
            SaveRobot(Opponent.User, OpponentRobot);
            Tests.Garage.GarageLogIn.LogIn(User);
            Opponent.Queue(Mode);

            Tests.Garage.GarageRoot.WaitUntilOpen();
            // a third player queues after the opponent and before the player's battle button
            if (third != null) third.Queue(Mode);
            if (ChooseMode == null)
            {
                Tests.Garage.GarageRoot.Press(PlanetKey);
                UIStandIn.Click(UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<Mothership.EnterPlanetDialogue>(true).battleOnlineButton.gameObject);
            }
            else ChooseMode();

            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<SimulationContextMultiplayer>() != null, 30), "the battle never started\n" + Errors());
            UnityContext context = UnityEngine.Object.FindObjectOfType<UnityContext>();
            Root = (MainSimulation)context.GetType().BaseType.GetField("_applicationRoot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
        }

        // the player's saved robot, in the selected garage slot: two chassis cubes one above the other
        static void SaveRobot(string user, byte[] robot = null)
        {
            PlayerAccount account = GameServicesServer.State.AccountOf(user);
            lock (account.Slots) account.Slots[account.SelectedSlot].RobotData = robot ?? Tests.Battle.PracticeBattle.Robot((GameScenes.Chassis, 1, 1, 1), (GameScenes.Chassis, 1, 2, 1));
        }

        // the player's saved robot: the game services' laser cube (type 2, a medium laser, as the program's cube assets
        // arm it) on its chassis, in its weapon order
        public void ArmWithLaser()
        {
            Robot = Tests.Battle.PracticeBattle.Robot((GameScenes.Chassis, 1, 1, 1), (2, 1, 2, 1));
            PlayerAccount account = GameServicesServer.State.AccountOf(User);
            lock (account.Slots) account.Slots[account.SelectedSlot].WeaponOrder = new[] { (int)WeaponCategory.LaserCannon * WeaponOrder.WEAPON_ORDER_MULTIPLIER + (int)WeaponSize.Medium };
        }

        // once the weapon's stats have loaded, the player's robot held still with its laser 3 m right of the
        // crosshair's line (wherever the robot spawned) or where given, and the fire input handed to its control as
        // the character input does (the fire key stops at the weapon switch's hidden axis name)
        public void FireTheLaser(Vector3? laserAt = null)
        {
            MachineViewContext mine = Root.container.Build<ApplicationEvents>().GetMachineView(User);
            Frames.RunUntil(() => false, 1.5f);
            Rigidbody body = mine.moduleList[0].rigidBody;
            body.isKinematic = true;
            body.position += (laserAt ?? Camera.main.transform.position + Vector3.right * 3f) - mine.machineObject.GetComponentInChildren<Simulation.LaserWeaponMonoBehaviour>().transform.position;
            body.transform.position = body.position;
            InputCharacterData fire = new InputCharacterData();
            fire[CharacterInputAxis.FIRE_1] = 1f;
            mine.machineObject.GetComponentInChildren<MachineInputWrapper>().HandleCharacterInput(fire);
        }

        // the opponent's robot held still, its lower cube in the player's crosshair 10 m out (short of the fusion tower
        // standing on the crosshair's line)
        public void HoldTheOpponentInTheCrosshair()
        {
            Rigidbody body = Root.container.Build<ApplicationEvents>().GetMachineView(Opponent.User).moduleList[0].rigidBody;
            body.isKinematic = true;
            body.position = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f)).GetPoint(10f) - body.rotation * VoxelMath.ToWorldPosition(new Byte3(1, 1, 1), TargetType.Player);
            body.transform.position = body.position;
        }

        // a view the battle's scene holds
        public static T View<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectOfType<SimulationContextMultiplayer>().GetComponentInChildren<T>(true);
        }

        // a compressed position's value along one axis, as the battle server sends positions
        public static float Position(short compressed)
        {
            return DataCompressor.DecompressVector3(new DataCompressor.V3Compressed { x = compressed }, DataCompressor.CompressionType.MachinePosition).x;
        }

        public static string Errors()
        {
            lock (EngineHost.Log) return EngineHost.CurrentScene + "\n" + string.Join("\n", EngineHost.Log.FindAll(l => !l.StartsWith("Log")));
        }
    }
}
