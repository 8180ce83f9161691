using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Garage
{
    // A garage test's start: the servers up, a fresh engine, and the player logged in on the log-in scene
    // until the garage scene's context has woken (the scenes as the program holds them: GameScenes). As in
    // a new program, the game's service connections are made again under this player's name (they are made
    // once a program).
    static class GarageLogIn
    {
        public static void Start()
        {
            PlayerEvriVexServer.Start();
            AuthServer.Start();
            GameServicesServer.Start();
            GameConnections.Renew();
            EngineHost.Reset();
            GameScenes.Hold();
            // as a new program, no world switch is behind it: the player's character stands where the scene puts it.
            // The world switcher keeps its state in a static for the process's life (the first garage start arms it,
            // every later one moves the character to where the last switch out left it, the origin if none did), and
            // the game has no member that clears it, so a test, a new program start in the same process, clears it here
            FieldInfo world = typeof(WorldSwitcher).GetField("currentState", BindingFlags.Static | BindingFlags.NonPublic);
            world.SetValue(null, System.Activator.CreateInstance(world.FieldType, true));
        }

        public static void LogIn(string user)
        {
            LogInUntilTheGarageWakes(user);
            Frames.RunUntil(() => false, 2);
        }

        /// <summary>
        /// The player logs in until the garage's context wakes, before the garage's services have connected.
        /// </summary>
        public static void LogInUntilTheGarageWakes(string user)
        {
            EngineHost.LoadScene("Login");
            global::Login.Login login = GameObject.Find("Login").GetComponent<global::Login.Login>();
            Assert.True(Frames.RunUntil(() => !login.loadingScreen.gameObject.activeSelf, 40));
            UIStandIn.Type(login.username, user);
            UIStandIn.Type(login.password, "secret");
            UIStandIn.Click(GameObject.Find("LoginButton"));
            Assert.True(Frames.RunUntil(() => Object.FindObjectOfType<EditorContext>() != null || login.EmailCapture.CaptureEmailDialog.gameObject.activeSelf, 40));
            if (login.EmailCapture.CaptureEmailDialog.gameObject.activeSelf) UIStandIn.Click(GameObject.Find("LaterButton"));
            Assert.True(Frames.RunUntil(() => Object.FindObjectOfType<EditorContext>() != null, 40), "the garage never woke");
        }
    }
}
