using System;
using UnityEngine;

namespace Tests.Garage
{
    // The garage scene's objects that its start needs, put under the scene's root as the scene holds
    // them (scenes are not in the sources): the garage view, the paint tool, the thumbnail camera, the camera preview limits and the upload trigger.
    static class GarageScene
    {
        public static readonly string Name = ResourceStrings.Lookup(-700061715);

        public static void Hold(params Type[] more)
        {
            EngineHost.SceneTable[Name] = "EditorContext";
            EngineHost.SceneBuilding = (scene, root) =>
            {
                if (scene != Name) return;
                foreach (Type view in new[] { typeof(Mothership.GarageView), typeof(Mothership.PaintToolView), typeof(RobotShopMainView), typeof(Mothership.LeagueScreen), typeof(RobotShopCommunityListView), typeof(PlatoonLayout), typeof(Mothership.MothershipPropActivator), typeof(Mothership.FriendLayout), typeof(CharacterMotorEx), typeof(Mothership.Garage.Thumbnail.ThumbnailCreator), typeof(CameraPreviewView), typeof(Mothership.TriggerUploadView) })
                {
                    EngineHost.AddSceneObject(root, view);
                }
                foreach (Type view in more)
                {
                    EngineHost.AddSceneObject(root, view);
                }
            };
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
