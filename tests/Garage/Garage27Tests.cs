using System;
using Mothership;
using UnityEngine;
using Xunit;

// Leagues (job 27): the player logs in and the garage's league screen, as the garage root binds it, shows the
// player's league and stars as the game services hold them, once its league request has been answered. Nothing in
// the code opens it by a button or key, so the test opens it through the garage's screen manager.
namespace Tests.Garage
{
public class Garage27Tests : IDisposable
{
    public Garage27Tests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void TheLeagueScreenShowsTheLeagueAndStarsTheServicesHold()
    {
        string user = "league-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        account.League = 2;
        account.LeagueScore = 3;
        account.LeagueExperience = 40;
        GarageLogIn.LogIn(user);

        LeagueScreenPresenter presenter = GarageRoot.Get<LeagueScreenPresenter>();
        Assert.True(Frames.RunUntil(() => presenter.IsDataLoaded(), 20), "no league standing ");
        GarageRoot.Get<GuiScreenManager>().SetScreenState(GuiScreens.LeagueScreen, GuiInputType.Show);

        Assert.True(presenter.IsActive());
        LeagueScreen screen = Tests.Social.GarageScene.Find<LeagueScreen>();
        Assert.Equal(new[] { false, false, true, false, false }, Array.ConvertAll(screen.leagues, l => l.activeSelf));
        Assert.Equal(new[] { true, true, true, false, false }, Array.ConvertAll(screen.stars, s => s.activeSelf));
        Assert.True(screen.panelLeague.activeSelf);
    }
}
}
