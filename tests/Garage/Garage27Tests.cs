using System;
using Mothership;
using Svelto.Context;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// Leagues (job 27): the league screen, bound as the garage binds it, shows the player's league and stars as the
// game services hold them, once its league request has been answered.
namespace Tests.Garage
{
public class Garage27Tests : IDisposable
{
    public Garage27Tests()
    {
        GameServicesServer.Start();
        PlayerEvriVexServer.Start();
        EngineHost.Reset();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    static GameObject[] Children(int count)
    {
        GameObject[] children = new GameObject[count];
        for (int i = 0; i < count; i++) children[i] = new GameObject();
        return children;
    }

    [Fact]
    public void TheLeagueScreenShowsTheLeagueAndStarsTheServicesHold()
    {
        string user = "league-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        account.League = 2;
        account.LeagueScore = 3;
        account.LeagueExperience = 40;
        GaragePlayer.SignIn(user);

        var notifier = new Tests.Svelto.ContainerTests.Notifier();
        var container = new ContextContainer(notifier);
        container.Bind<IServiceRequestFactory>().AsSingle<RequestRelationsFactory>();
        container.Bind<ILeagueChangeNotifier>().AsSingle<LeagueChangeNotifier>();
        container.Bind<ILeagueScreenController>().AsSingle<LeagueScreenPresenter>();
        container.BindSelf<LeagueScreenPresenter>();
        LeagueScreenPresenter presenter = container.Build<LeagueScreenPresenter>();

        LeagueScreen screen = new GameObject("LeagueScreen").AddComponent<LeagueScreen>();
        screen.leagues = Children(5);
        screen.stars = Children(5);
        screen.panelStars = new GameObject();
        screen.panelLeague = new GameObject();
        screen.panelWarningMessage = new GameObject();
        container.Inject<MonoBehaviour>(screen);
        notifier.NotifyFrameworkInitialized();

        Assert.True(Frames.RunUntil(() => presenter.IsDataLoaded(), 20), "no league standing ");
        presenter.GetNavigationConfig();

        Assert.True(presenter.IsActive());
        Assert.Equal(new[] { false, false, true, false, false }, Array.ConvertAll(screen.leagues, l => l.activeSelf));
        Assert.Equal(new[] { true, true, true, false, false }, Array.ConvertAll(screen.stars, s => s.activeSelf));
        Assert.True(screen.panelLeague.activeSelf);
    }
}
}
