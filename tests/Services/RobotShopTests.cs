using System;
using System.Threading;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// The robot shop (job 11): a robot the player uploads from a garage slot, through the game's upload and
// search requests over the lobby's room messages, is found by the shop's search under its title.
namespace Tests.Services
{
public class RobotShopTests
{
    public RobotShopTests()
    {
        PlayerEvriVexServer.Start();
        EngineHost.Reset();
    }

    static void RunUntil(Func<bool> done)
    {
        Assert.True(Frames.RunUntil(() => done(), 20), "no answer from the lobby");
    }

    [Fact]
    public void UploadedRobotIsFoundByTheShopSearch()
    {
        // The log-in names the build and connects the player before the garage is reached.
        string user = "shop-user-" + Guid.NewGuid().ToString("N");
        AchievementTracker.SetBuild("test", user);
        bool connected = false;
        ServiceLocator.GetInstance().BasicConnect(user, "secret", c => connected = true, e => Assert.Fail(e.Message));
        RunUntil(() => connected);

        string title = "robot-" + Guid.NewGuid().ToString("N");
        bool? uploaded = null;
        SaveLevelRequest upload = new SaveLevelRequest();
        upload.Inject(new ItemRecord(0, title, "built in a test", new Texture2D(2, 2)));
        upload.SetAnswer(new ServiceAnswer<bool>(ok => uploaded = ok, failure => Assert.Fail(failure.errorBody))).Execute();
        RunUntil(() => uploaded.HasValue);
        Assert.True(uploaded.Value);

        EntryCollection found = null;
        WorldDataRequest search = new WorldDataRequest();
        search.Inject(new MachineRequestData { pageNumber = 1, pageSize = 100, filterText = title });
        search.SetAnswer(new ServiceAnswer<EntryCollection>(entries => found = entries, failure => Assert.Fail(failure.errorBody))).Execute();
        RunUntil(() => found != null);
        RobotCostInfo robot = Assert.Single(found.PendingEntries);
        Assert.Equal(title, robot.GetItemData().GetName());
        Assert.Equal("built in a test", robot.GetItemData().GetDescription());
    }
}
}
