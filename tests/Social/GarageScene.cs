using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Social
{
    // The garage scene as a log-in reaches it: the player logs in on the log-in scene, which loads the garage with
    // the objects the scene holds (Tests.Garage.GarageScene), whose context builds the garage root (MainLevel); the
    // social tests act through the scene's objects and that root's container. The game's service connections are
    // made once a program, under the name of the player then logged in: they are dropped first, so that the game
    // makes them again under this player's name, and so are the caller's roles the game keeps.
    static class GarageScene
    {
        public static MainLevel Enter(string user)
        {
            PlayerEvriVexServer.Start();
            AuthServer.Start();
            GameServicesServer.Start();
            GameConnections.CloseAll();
            FieldInfo client = typeof(ConnectionBase).GetField("client", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (ConnectionBase connection in new ConnectionBase[] { ProfileServiceSingleton.Instance(), ConnectionService.GetInstance(), NetworkSession.GetInstance(), SessionManager.GetInstance() })
            {
                client.SetValue(connection, null);
            }
            CachedGameData.lastState = null;
            EngineHost.Reset();
            EngineHost.SceneTable["Login"] = "Login.Login";
            Tests.Garage.GarageScene.Hold();
            EngineHost.LoadScene("Login");
            global::Login.Login login = GameObject.Find("Login").GetComponent<global::Login.Login>();
            Assert.True(Frames.RunUntil(() => !login.loadingScreen.gameObject.activeSelf, 40));
            login.EmailCapture.CaptureEmailDialog.gameObject.SetActive(false);
            login.username.value = user;
            login.password.value = "secret";
            login.OnClickLoginButton();
            string scene = Tests.Garage.GarageScene.Name;
            Assert.True(Frames.RunUntil(() => EngineHost.CurrentScene == scene || login.EmailCapture.CaptureEmailDialog.gameObject.activeSelf, 40));
            if (EngineHost.CurrentScene != scene) login.EmailCapture.CaptureEmailDialog.OnLaterClicked();
            Assert.True(Frames.RunUntil(() => EngineHost.CurrentScene == scene, 40), "the garage never loaded");
            EditorContext context = null;
            Assert.True(Frames.RunUntil(() => (context = UnityEngine.Object.FindObjectOfType<EditorContext>()) != null, 10));
            Frames.RunUntil(() => false, 1);
            return (MainLevel)typeof(UnityContext<MainLevel>).GetField("_applicationRoot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
        }

        /// <summary>
        /// The scene's object of the type, shown or hidden.
        /// </summary>
        public static T Find<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentsInChildren<T>(true)[0];
        }

        /// <summary>
        /// The panel's button that sends the signal up the panel's chain when clicked, as the scene wires it.
        /// </summary>
        public static GameObject Button(Component panel, GameObject button, ButtonType signal)
        {
            UIGenericButtonBroadcaster broadcaster = button.AddComponent<UIGenericButtonBroadcaster>();
            broadcaster.listener = panel.transform;
            broadcaster.buttonType = signal;
            return button;
        }
    }
}
