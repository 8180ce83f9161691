using System;
using UnityEngine;

namespace Tests.Garage
{
    // The garage scene as the program holds it (GameScenes), and the more views a job's test still puts there
    // (one the program's scene holds already is not put there twice).
    static class GarageScene
    {
        public static readonly string Name = ResourceStrings.Lookup(-700061715);

        public static void Hold(params Type[] more)
        {
            GameScenes.Hold();
            Build(root =>
            {
                foreach (Type view in more)
                {
                    if (Array.Exists(root.GetComponentsInChildren<Component>(true), c => c.GetType() == view && c.transform.parent == root.transform)) continue;
                    EngineHost.AddSceneObject(root, view);
                }
            });
        }

        /// <summary>
        /// Has each load of the garage scene also build what a job's test needs, after what Hold puts there.
        /// </summary>
        public static void Build(Action<GameObject> build)
        {
            Action<string, GameObject> scene = EngineHost.SceneBuilding;
            EngineHost.SceneBuilding = (name, root) =>
            {
                scene(name, root);
                if (name == Name) build(root);
            };
        }
    }
}
