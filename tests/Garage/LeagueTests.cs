using System;
using Mothership;
using UnityEngine;
using Xunit;

// Leagues: the player logs in and clicks the garage's league button, which shows the league screen; once
// its league request has been answered, it shows the player's league and stars as the game services hold them.
namespace Tests.Garage
{
public class LeagueTests : IDisposable
{
    public LeagueTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void TheLeagueButtonShowsTheLeagueAndStarsTheServicesHold()
    {
        string user = "league-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        account.League = 2;
        account.LeagueScore = 3;
        account.LeagueExperience = 40;
        GarageLogIn.LogIn(user);

        UIStandIn.Click(GameObject.Find("LeagueButton"));
        LeagueScreen screen = Tests.Social.GarageScene.Find<LeagueScreen>();
        Assert.True(screen.gameObject.activeSelf, "the league button did not show the league screen");
        Assert.True(Frames.RunUntil(() => screen.panelLeague.activeSelf, 20), "no league standing");
        Assert.Equal(new[] { false, false, true, false, false }, Array.ConvertAll(screen.leagues, l => l.activeSelf));
        Assert.Equal(new[] { true, true, true, false, false }, Array.ConvertAll(screen.stars, s => s.activeSelf));
        Assert.False(screen.panelWarningMessage.activeSelf);
    }
}
}
