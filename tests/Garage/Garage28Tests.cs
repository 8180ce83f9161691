using System;
using Mothership;
using UnityEngine;
using Xunit;

// Level-up (job 28): the player comes back to the garage with a level-up and a new league badge that the game
// services hold. At the garage's start its badge controller takes in the badge's unlocks and tells the level-up
// screen, which asks for the level-up; at the next change of screen (the player's garage key) it opens through the
// screen manager on the level reached, and its CPU counter counts up to the new CPU maximum.
namespace Tests.Garage
{
public class Garage28Tests : IDisposable
{
    const int GarageKey = -700118362;
    public Garage28Tests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    /// <summary>
    /// The player, awarded a league badge not yet seen, in the garage, who presses the garage key once the
    /// level-up screen has had its answer.
    /// </summary>
    static LevelUpScreenPresenter BackInTheGarage(string user)
    {
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        account.AwardedBadge = 1;
        account.BadgeSeen = false;
        GarageLogIn.LogIn(user);
        LevelUpScreenPresenter presenter = GarageRoot.Get<LevelUpScreenPresenter>();
        Assert.True(Frames.RunUntil(() => presenter.IsPopupDone(), 20), "the level-up was never asked for");
        GarageRoot.Press(GarageKey);
        return presenter;
    }

    [Fact]
    public void ALevelUpTheServicesHoldOpensTheLevelUpScreen()
    {
        string user = "levelup-" + Guid.NewGuid().ToString("N");
        LevelUps.Grant(user, 5, 1200, 3);

        Assert.True(BackInTheGarage(user).IsActive());
        LevelUpMothershipWidget widget = Tests.Social.GarageScene.Find<LevelUpMothershipWidget>();
        Assert.Equal("5", widget.levelLabel.text);
        Assert.True(widget.cpuPage.activeSelf);
        Assert.True(Frames.RunUntil(() => widget.cpuLabel.text == "1200", 5), "the CPU counter stopped at " + widget.cpuLabel.text);
    }

    [Fact]
    public void WithNoLevelUpTheScreenStaysClosed()
    {
        Assert.False(BackInTheGarage("levelup-" + Guid.NewGuid().ToString("N")).IsActive());
    }
}
}
