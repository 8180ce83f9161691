// Stand-in for the Unity engine: Resources. The build's assets are not in the sources: a text asset is read
// from the Resources folder of the run's data folder when a file stands there (path plus .txt, .bytes, .json,
// .xml or none), else from the build's Resources folder beside the program, a prefab or an asset of another
// kind is a blank placeholder with the path's last name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly string[] TextExtensions = { ".txt", ".bytes", ".json", ".xml", "" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            Object found;
            if (s_Loaded.TryGetValue(key, out found) && Object.IsAlive(found)) return found;
            found = LoadNew(path, systemTypeInstance);
            if (found != null) s_Loaded[key] = found;
            return found;
        }

        internal static void Clear() { s_Loaded.Clear(); }

        static Object LoadNew(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string folder in new[] { EngineHost.DataDir, AppContext.BaseDirectory })
                {
                    foreach (string ext in TextExtensions)
                    {
                        string file = Path.Combine(folder, "Resources", path + ext);
                        if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = name };
                    }
                }
                if (type == typeof(TextAsset)) return null;
            }
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                GameObject prefab = GameObject.CreatePlaceholder(name, true, 0);
                if (EngineHost.PrefabBuilding != null) EngineHost.PrefabBuilding(name, prefab);
                return prefab;
            }
            if (typeof(Component).IsAssignableFrom(type))
                return type.IsAbstract ? null : GameObject.CreatePlaceholder(name, true, 0).GetComponent(type);
            if (type.IsAbstract) return null;
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

    }
}
