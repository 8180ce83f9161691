/*
 * Follows the world's mode across world switches and reports it to analytics. Once dependencies
 * are injected it subscribes to the switch event, which picks Building, Multiplayer or
 * Singleplayer, caches their strings, sends an open event and resets that mode's time counter.
 * Each Tick sends a share event with the cached strings about every six seconds and adds the
 * elapsed time to the static singleplayer or multiplayer counter. Building mode accumulates no
 * time. The counters are static, so every instance shares them.
 */
using Svelto.IoC;
using Svelto.Ticker;

internal sealed class GameModeTracker : IDependencyAware, ITickable
{
    void IDependencyAware.OnDependenciesInjected()
    {
        WorldSwitcher.OnWorldJustSwitched += OnWorldJustSwitched;
    }

    [Inject]
    public IDispatchWorldSwitching WorldSwitcher
    {
        private get
        {
            return _dispatchWorldSwitching;
        }
        set
        {
            _dispatchWorldSwitching = value;
        }
    }

    public void Tick(float deltaSec)
    {
        _timer += deltaSec;

        // Subtracting instead of zeroing carries the overshoot over: a timer at 6.5 sends once and
        // keeps 0.5. A single delta of 13 sends only once, leaving 7, which sends again on the
        // next tick.
        if (_timer > sendingCoolDown)
        {
            _timer -= sendingCoolDown;
            AnalyticsTracker.TrackLinkShare(_gameModeStr, _gameModeTypeStr);
        }

		if (_gameMode == GameMode.Singleplayer)
		{
			SetBuildingTime(GetBuildingTime() + deltaSec);
		}
		else if (_gameMode == GameMode.Multiplayer)
		{
			SetMultiplayerTime(GetMultiplayerTime() + deltaSec);
		}
    }

    void OnWorldJustSwitched(bool firstInit)
    {
        // An active world wins over a pending switch, so both being true gives Building.
        if (global::WorldSwitcher.IsWorldActive)
        {
            _gameMode = GameMode.Building;
            _gameModeType = null;
        }
        else if (global::WorldSwitcher.IsPendingSwitch())
        {
            _gameMode = GameMode.Multiplayer;
            _gameModeType = global::WorldSwitcher.GetGameMode();
        }
        else
        {
            _gameMode = GameMode.Singleplayer;
            _gameModeType = null;
        }
        _gameModeStr = _gameMode.ToString();
        // Modes without a type report an empty string, never null.
        _gameModeTypeStr = _gameModeType == null ? string.Empty : _gameModeType.ToString();

        AnalyticsTracker.TrackLinkOpen(_gameModeStr, _gameModeTypeStr);

        // Only the counter of the newly entered mode restarts from zero; the other keeps its last
        // total.
        if (_gameMode == GameMode.Singleplayer)
        {
            SetBuildingTime(0f);
        }
        else if (_gameMode == GameMode.Multiplayer)
        {
            SetMultiplayerTime(0f);
        }
    }

    static public float GetBuildingTime() { return _bonusTimeSpan; }
    static void SetBuildingTime(float value) { _bonusTimeSpan = value; }
	static public float GetMultiplayerTime() { return _multiplayerTimeSpan; }
	static void SetMultiplayerTime(float value) { _multiplayerTimeSpan = value; }
    /// <summary>
    /// Seconds between share events, compared with the summed deltaSec.
    /// </summary>
    const float sendingCoolDown = 6f;
    float _timer;
    GameMode _gameMode;
    GameModeType? _gameModeType;
    /// <summary>
    /// Static, so GetBuildingTime and GetMultiplayerTime read totals shared by all instances.
    /// </summary>
    static float _bonusTimeSpan;
    static float _multiplayerTimeSpan;
    string _gameModeStr;
    string _gameModeTypeStr;
    IDispatchWorldSwitching _dispatchWorldSwitching;
}
