// Stand-in for the Unity engine: the engine's own part, driven by the host program or a test.
// It keeps the scene table, loads scenes, runs frames on a deterministic clock (Awake/OnEnable/Start,
// FixedUpdate and physics, Update, coroutines, LateUpdate, end of frame, destroys, level loads),
// feeds input, and keeps the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static readonly Dictionary<string, string> SceneTable = new Dictionary<string, string>();
        public static readonly List<string> Log = new List<string>();
        public static string CurrentScene { get; private set; }
        // Scenes are not in the sources: whoever runs the engine (a test) may put the objects a scene
        // holds under its root here, before the scene's start component wakes.
        public static Action<string, GameObject> SceneBuilding;
        // Prefabs are not in the sources either: the same may give a prefab that Resources.Load makes by its
        // path's last name what the prefab held.
        public static Action<string, GameObject> PrefabBuilding;

        // a scene object under the given one: a blank placeholder holding the component
        public static Component AddSceneObject(GameObject parent, Type component)
        {
            GameObject go = GameObject.CreatePlaceholder(component.Name, false, 0);
            go.transform.parent = parent.transform;
            return go.AddComponent(component);
        }
        public static bool QuitRequested { get; internal set; }
        public static bool HasQuit { get; private set; }
        public static string DataDir { get; private set; } = MakeDataDir(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "data");

        static string s_PendingScene;
        static readonly List<AsyncOperation> s_PendingOperations = new List<AsyncOperation>();
        static float s_FixedAccumulator;

        static string MakeDataDir(string path)
        {
            path = Path.GetFullPath(path);
            Directory.CreateDirectory(path);
            return path;
        }

        // fresh state for a test: no objects, clock at zero, input cleared, screen and gravity as at start,
        // a fresh data folder
        public static void Reset()
        {
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            GameObject.s_All.Clear();
            MonoBehaviour.s_All.Clear();
            Coroutine.Clear();
            Object.s_PendingDestroy.Clear();
            s_PendingScene = null;
            s_PendingOperations.Clear();
            s_FixedAccumulator = 0f;
            Time.s_Time = 0f;
            Time.s_LevelLoadTime = 0f;
            Time.s_FrameCount = 0;
            Input.Clear();
            Screen.SetResolution(1280, 720, false);
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            lock (Log) Log.Clear();
            SceneBuilding = null;
            PrefabBuilding = null;
            CurrentScene = null;
            QuitRequested = false;
            HasQuit = false;
            DataDir = MakeDataDir(Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N")));
            PlayerPrefs.Reload();
            Resources.Clear();
            PhysicsContacts.Clear();
            Random.InitState(0);
        }

        // what Application.LoadLevel(Async) call: the scene is loaded at the end of the frame
        internal static AsyncOperation RequestScene(string name)
        {
            AsyncOperation op = new AsyncOperation();
            s_PendingScene = name;
            s_PendingOperations.Add(op);
            return op;
        }

        // destroys the objects not kept across loads, makes the blank scene (a placeholder scene object
        // and, as in a new scene, a main camera) and adds the component that the scene table names as
        // the scene's start
        public static void LoadScene(string name)
        {
            foreach (GameObject go in GameObject.s_All.ToArray())
                if (Object.IsAlive(go) && ReferenceEquals(go.transform.parent, null) && !go.m_DontDestroyOnLoad) go.DestroyNow();
            CurrentScene = name;
            Time.s_LevelLoadTime = Time.s_Time;
            GameObject camera = GameObject.CreatePlaceholder("Main Camera", false, 0);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            GameObject root = GameObject.CreatePlaceholder(name, false, 0);
            string typeName;
            Type start = SceneTable.TryGetValue(name, out typeName) ? FindType(typeName) : null;
            if (start == null)
            {
                Debug.LogError("Level '" + name + "' (" + (typeName ?? "not in the scene table") + ") couldn't be loaded");
                return;
            }
            if (SceneBuilding != null) SceneBuilding(name, root);
            root.AddComponent(start);
        }

        static Type FindType(string fullName)
        {
            List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            for (int i = 0; i < assemblies.Count; i++)
            {
                Type t = assemblies[i].GetType(fullName, false);
                if (t != null) return t;
                foreach (AssemblyName reference in assemblies[i].GetReferencedAssemblies())
                {
                    if (assemblies.Exists(a => a.GetName().Name == reference.Name)) continue;
                    try { assemblies.Add(Assembly.Load(reference)); }
                    catch (Exception) { }
                }
            }
            return null;
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !HasQuit; i++) Frame();
        }

        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !HasQuit; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        static void Frame()
        {
            Time.s_FrameCount++;
            Time.s_Time += Time.deltaTime;
            CallStarts();
            s_FixedAccumulator += Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime * 0.999f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                SendAll(MonoBehaviour.FixedUpdate);
                Physics.Simulate(Time.fixedDeltaTime);
                Coroutine.Resume(Coroutine.Phase.Fixed);
            }
            CallStarts();
            WWW.WaitPending();
            SendAll(MonoBehaviour.Update);
            Coroutine.Resume(Coroutine.Phase.Update);
            SendAll(MonoBehaviour.LateUpdate);
            Coroutine.Resume(Coroutine.Phase.EndOfFrame);
            Object.ProcessPendingDestroys(false);
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                AsyncOperation[] operations = s_PendingOperations.ToArray();
                s_PendingScene = null;
                s_PendingOperations.Clear();
                LoadScene(scene);
                foreach (AsyncOperation op in operations) op.m_IsDone = true;
            }
            Input.EndFrame();
            if (QuitRequested && !HasQuit) Shutdown();
        }

        static void CallStarts()
        {
            foreach (MonoBehaviour mb in MonoBehaviour.s_All.ToArray())
            {
                if (mb.m_Started || !mb.m_Awoken || !Object.IsAlive(mb) || !mb.isActiveAndEnabled) continue;
                mb.m_Started = true;
                mb.Send(MonoBehaviour.Start);
            }
        }

        static void SendAll(int message)
        {
            foreach (MonoBehaviour mb in MonoBehaviour.s_All.ToArray())
                if (mb.m_Started && Object.IsAlive(mb) && mb.isActiveAndEnabled && mb.HasMessage(message)) mb.Send(message);
        }

        // the application's end: OnApplicationQuit to every script, the preferences saved, then every object destroyed
        public static void Shutdown()
        {
            if (HasQuit) return;
            HasQuit = true;
            foreach (MonoBehaviour mb in MonoBehaviour.s_All.ToArray())
                if (Object.IsAlive(mb)) mb.Send(MonoBehaviour.OnApplicationQuit);
            PlayerPrefs.Save();
            foreach (GameObject go in GameObject.s_All.ToArray())
                if (Object.IsAlive(go) && ReferenceEquals(go.transform.parent, null)) go.DestroyNow();
        }

        // the nth (from 1) shown object of the name or path: the player tells apart shown objects of one name by
        // their order (in which they were made, as the scene and the code made them)
        public static GameObject Find(string name, int nth) { return GameObject.Find(name, nth); }
        public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
        public static void SetMouseButton(int button, bool down) { Input.SetKey(KeyCode.Mouse0 + button, down); }
        public static void SetMousePosition(Vector3 position) { Input.s_MousePosition = position; }
        public static void SetAxis(string axisName, float value) { Input.s_Axes[axisName] = value; }
        public static void SetScreenSize(int width, int height) { Screen.SetResolution(width, height, false); }
    }
}
