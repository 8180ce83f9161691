using System;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// The player's league, stars and whether any league game was played, as the league request
/// loads them; listeners hear when the league or the stars change.
/// </summary>
internal sealed class LeagueChangeNotifier : ILeagueChangeNotifier, IDependencyAware
{
    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    public void OnDependenciesInjected()
    {
        RefreshPlayerLeague();
    }

    public bool IsLoading()
    {
        return _loading;
    }

    public uint GetCurrentLeague()
    {
        return _league;
    }

    public uint GetCurrentStars()
    {
        return _stars;
    }

    public bool HasPlayedAnyLeagueGame()
    {
        return _playedAnyLeagueGame;
    }

    public void RegisterOnPlayerLeagueChanged(Action<uint> listener)
    {
        _onLeagueChanged += listener;
    }

    public void UnregisterOnPlayerLeagueChanged(Action<uint> listener)
    {
        _onLeagueChanged -= listener;
    }

    public void RegisterOnPlayerStarsChanged(Action<uint> listener)
    {
        _onStarsChanged += listener;
    }

    public void UnregisterOnPlayerStarsChanged(Action<uint> listener)
    {
        _onStarsChanged -= listener;
    }

    public void RefreshPlayerLeague()
    {
        _loading = true;
        IPhotonRequest request = RequestFactory.Create<IPhotonRequest>();
        request.SetAnswer(new ServiceAnswer<RangeRecord>(OnLeagueLoaded, OnLeagueFailed));
        request.Execute();
    }

    void OnLeagueLoaded(RangeRecord record)
    {
        _loading = false;
        _playedAnyLeagueGame = record.IsActive();

        if (record.Start() != _league)
        {
            _league = record.Start();
            _onLeagueChanged(_league);
        }

        if (record.End() != _stars)
        {
            _stars = record.End();
            _onStarsChanged(_stars);
        }
    }

    void OnLeagueFailed(ServiceBehaviour behaviour)
    {
        _loading = false;
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }

    Action<uint> _onLeagueChanged = delegate { };
    Action<uint> _onStarsChanged = delegate { };
    uint _league;
    uint _stars;
    bool _playedAnyLeagueGame;
    bool _loading;
}
