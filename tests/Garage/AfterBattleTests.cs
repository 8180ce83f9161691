using System;
using UnityEngine;
using Xunit;

// Back in the garage: the player's selected robot has not won today, so the game
// services answer its slot as one that can be rewarded; in build mode the first-victory bonus panel shows.
namespace Tests.Garage
{
public class AfterBattleTests : IDisposable
{
    const int GarageKey = -700118362, BuildModeKey = -700118394;
    public AfterBattleTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void TheFirstVictoryBonusShowsInBuildModeWhenTheRobotHasNotWonToday()
    {
        GarageLogIn.LogIn("victory-" + Guid.NewGuid().ToString("N"));
        GarageRoot.WaitUntilOpen();
        GameObject panel = Tests.Social.GarageScene.Find<FirstVictoryBonusView>().gameObject;
        Assert.False(panel.activeSelf);
        GarageRoot.Press(GarageKey);
        GarageRoot.Press(BuildModeKey);

        Assert.Equal(GuiScreens.BuildMode, GarageRoot.Get<GuiScreenManager>().GetCurrentScreen());
        Assert.True(Frames.RunUntil(() => panel.activeSelf, 5), "the first-victory bonus panel stayed hidden");
    }
}
}
