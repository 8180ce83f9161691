using System;
using Mothership;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// The robot shop (job 11): from the garage the player goes to the shop and searches it for a robot's title; the
// shop's community list shows the robot the room server's shop holds under that title.
namespace Tests.Garage
{
public class Garage11Tests : IDisposable
{
    public Garage11Tests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void TheShopFromTheGarageListsAnUploadedRobot()
    {
        GarageLogIn.LogIn("shopper-" + Guid.NewGuid().ToString("N"));
        // a robot of this player's first slot in the shop, uploaded as the shop's upload presenter does
        string title = "robot-" + Guid.NewGuid().ToString("N");
        bool? uploaded = null;
        SaveLevelRequest upload = new SaveLevelRequest();
        upload.Inject(new ItemRecord(0, title, "built in a test", new Texture2D(2, 2)));
        upload.SetAnswer(new ServiceAnswer<bool>(ok => uploaded = ok, failure => Assert.Fail(failure.errorBody))).Execute();
        Assert.True(Frames.RunUntil(() => uploaded.HasValue, 20));

        Transform scene = GameObject.Find(GarageScene.Name).transform;
        RobotShopCommunityListView list = scene.Find(typeof(RobotShopCommunityListView).Name).GetComponent<RobotShopCommunityListView>();
        scene.Find(typeof(GarageView).Name).GetComponent<GarageView>().Listen(ButtonType.FromGarageToShop);
        list.searchInput.value = title;
        list.searchInput.Submit();
        Func<bool> listed = () =>
        {
            foreach (RobotShopCommunityItemView entry in list.itemTemplate.transform.parent.GetComponentsInChildren<RobotShopCommunityItemView>())
            {
                if (entry != list.itemTemplate && entry.crfItemData != null && entry.crfItemData.GetItemData().GetName() == title) return true;
            }
            return false;
        };
        Assert.True(Frames.RunUntil(listed, 20), "the robot is not listed\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
    }
}
}
