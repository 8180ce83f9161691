using System;
using System.Reflection;
using Svelto.Context.Legacy;
using UnityEngine;
using Xunit;

namespace Tests.Social
{
    // The garage scene as a log-in reaches it: the player logs in on the log-in scene, which loads the garage,
    // whose context builds the garage root (MainLevel); the social tests act through that root's container. The
    // game's service connections are made once a program, under the name of the player then logged in: they are
    // dropped first, so that the game makes them again under this player's name, and so are the caller's roles the
    // game keeps.
    static class GarageScene
    {
        static readonly string Scene = ResourceStrings.Lookup(-700061715);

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
            EngineHost.SceneTable[Scene] = "EditorContext";
            EngineHost.LoadScene("Login");
            global::Login.Login login = GameObject.Find("Login").GetComponent<global::Login.Login>();
            Assert.True(Frames.RunUntil(() => !login.loadingScreen.gameObject.activeSelf, 40));
            login.EmailCapture.CaptureEmailDialog.gameObject.SetActive(false);
            login.username.value = user;
            login.password.value = "secret";
            login.OnClickLoginButton();
            Assert.True(Frames.RunUntil(() => EngineHost.CurrentScene == Scene || login.EmailCapture.CaptureEmailDialog.gameObject.activeSelf, 40));
            if (EngineHost.CurrentScene != Scene) login.EmailCapture.CaptureEmailDialog.OnLaterClicked();
            Assert.True(Frames.RunUntil(() => EngineHost.CurrentScene == Scene, 40), "the garage never loaded");
            EditorContext context = null;
            Assert.True(Frames.RunUntil(() => (context = UnityEngine.Object.FindObjectOfType<EditorContext>()) != null, 10));
            Frames.RunUntil(() => false, 1);
            return (MainLevel)typeof(UnityContext<MainLevel>).GetField("_applicationRoot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
        }

        /// <summary>
        /// Hands a panel's scripts to the garage root, as the scene's context hands those of its own objects.
        /// </summary>
        public static void Add(MainLevel root, GameObject panel)
        {
            foreach (MonoBehaviour behaviour in panel.GetComponentsInChildren<MonoBehaviour>(true))
            {
                ((IUnityContextHierarchyChangedListener)root).OnMonobehaviourAdded(behaviour);
            }
        }

        /// <summary>
        /// A widget of a panel, on its own object under the panel's.
        /// </summary>
        public static T Child<T>(GameObject parent, string name) where T : Component
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child.AddComponent<T>();
        }

        /// <summary>
        /// Leaves the garage as the program does when its scene goes: the context is destroyed, so the garage root
        /// tells its parts the framework is gone (chat leaves its server channel), and the connections close.
        /// </summary>
        public static void Leave()
        {
            EditorContext context = UnityEngine.Object.FindObjectOfType<EditorContext>();
            if (context != null)
            {
                UnityEngine.Object.Destroy(context.gameObject);
                EngineHost.RunFrames(1);
            }
            GameConnections.CloseAll();
        }
    }
}
