using System;
using UnityEngine;

public static partial class GameScenes
{
    // The garage scene's objects that its start needs: the garage view, the paint tool, the robot shop's views,
    // the league screen, the platoon and friend layouts, the props, the character motor, the thumbnail camera,
    // the camera preview limits and the upload trigger.
    static partial void BuildGarage(GameObject root)
    {
        foreach (Type view in new[] { typeof(Mothership.GarageView), typeof(Mothership.PaintToolView), typeof(RobotShopMainView), typeof(Mothership.LeagueScreen), typeof(RobotShopCommunityListView), typeof(PlatoonLayout), typeof(Mothership.MothershipPropActivator), typeof(Mothership.FriendLayout), typeof(CharacterMotorEx), typeof(Mothership.Garage.Thumbnail.ThumbnailCreator), typeof(CameraPreviewView), typeof(Mothership.TriggerUploadView) })
        {
            EngineHost.AddSceneObject(root, view);
        }
    }
}
