using System;
using Mothership;
using UnityEngine;
using Xunit;

// Level-up (job 28): the player logs in; a level-up the game services hold for the player is asked for by the
// garage's level-up screen, as the garage root binds it; once the level's unlocks are in, the screen opens
// through the screen manager on the level reached, and its CPU counter counts up to the new CPU maximum.
namespace Tests.Garage
{
public class Garage28Tests : IDisposable
{
    LevelUpMothershipWidget widget;

    public Garage28Tests()
    {
        GarageLogIn.Start();
        GarageScene.Build(root =>
        {
            widget = (LevelUpMothershipWidget)EngineHost.AddSceneObject(root, typeof(LevelUpMothershipWidget));
            widget.openingAnimationName = "open";
            widget.closingAnimationName = "close";
        });
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    static LevelUpScreenPresenter RequestLevelUp()
    {
        LevelUpScreenPresenter presenter = GarageRoot.Get<LevelUpScreenPresenter>();
        presenter.RequestLevelUp();
        Assert.True(Frames.RunUntil(() => presenter.IsPopupDone(), 20), "the level-up never settled");
        presenter.ShowLevelUp();
        return presenter;
    }

    [Fact]
    public void ALevelUpTheServicesHoldOpensTheLevelUpScreen()
    {
        string user = "levelup-" + Guid.NewGuid().ToString("N");
        LevelUps.Grant(user, 5, 1200, 3);
        GarageLogIn.LogIn(user);

        Assert.True(RequestLevelUp().IsActive());
        Assert.Equal("5", widget.levelLabel.text);
        Assert.True(widget.cpuPage.activeSelf);
        Assert.True(Frames.RunUntil(() => widget.cpuLabel.text == "1200", 5), "the CPU counter stopped at " + widget.cpuLabel.text);
    }

    [Fact]
    public void WithNoLevelUpTheScreenStaysClosed()
    {
        GarageLogIn.LogIn("levelup-" + Guid.NewGuid().ToString("N"));

        Assert.False(RequestLevelUp().IsActive());
    }
}
}
