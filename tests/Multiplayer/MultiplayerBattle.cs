using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    // The running two-player battle the multiplayer jobs are tested in: the player logged in to the garage and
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

        public void Enter()
        {
            SaveRobot(User, Robot);
            SaveRobot(Opponent.User, OpponentRobot);
            Tests.Garage.GarageLogIn.LogIn(User);
            Opponent.Queue(Mode);

            Tests.Garage.GarageRoot.WaitUntilOpen();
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
