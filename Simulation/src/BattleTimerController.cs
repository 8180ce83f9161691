using Svelto.IoC;
using UnityEngine;

internal sealed class BattleTimerController : IDependencyAware
{
    private GameTimer _gameTimer;
    private bool _timerShown;

    void IDependencyAware.OnDependenciesInjected()
    {
        BattleEvents.StopAction += OnCountdownStopped;
        GameTimeService.AddTimeListener((float time) =>
        {
            if (_gameTimer != null)
            {
                _gameTimer.SetTime(time);
            }
        });
    }

    [Inject]
    internal LobbyStartCountdown BattleEvents { private get; set; }

    [Inject]
    internal GameTimeProvider GameTimeService { private get; set; }

    public void SetTimer(GameTimer gameTimer)
    {
        _gameTimer = gameTimer;
    }

    /// <summary>
    /// Shows the timer once per controller, on the first countdown stop outside pit mode.
    /// </summary>
    private void OnCountdownStopped()
    {
        if (!GameModeChecks.IsPitMode(WorldSwitcher.GetGameMode()) && !_timerShown && _gameTimer.gameObject != null)
        {
            _gameTimer.gameObject.SetActive(true);
            _timerShown = true;
        }
    }
}
