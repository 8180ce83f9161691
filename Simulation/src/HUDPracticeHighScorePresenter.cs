/*
 * Counts the player's kills since the last reset and keeps the best count in a PlayerPrefs-backed
 * integer store, pushing each new best to a registered view. Once injection completes it
 * subscribes to the event hub, loads the stored best and zeroes the count; framework destruction
 * unsubscribes. Owner-changed events whose sender is not the player add a kill, and entity-removed
 * events for the player reset the count. An owner-changed event with the player as sender changes
 * nothing here.
 */
using Svelto.Context;
using Svelto.IoC;

public sealed class HUDPracticeHighScorePresenter : IDependencyAware, IWaitForFrameworkDestruction
{
    private int currentPlayerKills;
    private PlayerPrefsIntStore _practiceHighScorePrefs;
    private HUDPracticeHighScoreUpdater _hudPracticeHighScoreUpdater;
    private EntityEventHub _killEvents;
    private TargetRegistry _targetChecker;

    [Inject]
    internal EntityEventHub KillEvents
    {
        private get
        {
            return _killEvents;
        }
        set
        {
            _killEvents = value;
        }
    }

    [Inject]
    internal TargetRegistry TargetChecker
    {
        private get
        {
            return _targetChecker;
        }
        set
        {
            _targetChecker = value;
        }
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        UnsubscribeToEvents();
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        SubscribeToEvents();
        _practiceHighScorePrefs = new PlayerPrefsIntStore();
        _practiceHighScorePrefs.Load();
        currentPlayerKills = 0;
    }

    public void RegisterView(HUDPracticeHighScoreUpdater view)
    {
        _hudPracticeHighScoreUpdater = view;
        _hudPracticeHighScoreUpdater.Show();
        // The view is shown at once with the stored best, which is only loaded on injection, so
        // registration must come after OnDependenciesInjected.
        _hudPracticeHighScoreUpdater.UpdateHighScore(_practiceHighScorePrefs.GetValue());
    }

    public void UnregisterView()
    {
        // The guard lets UnregisterView run when no view is registered; the reference is cleared
        // either way.
        if (_hudPracticeHighScoreUpdater != null)
        {
            _hudPracticeHighScoreUpdater.Hide();
        }

        _hudPracticeHighScoreUpdater = null;
    }

    private void SubscribeToEvents()
    {
        KillEvents.SubscribeOwnerChanged(OnPlayerDiedEvent);
        KillEvents.SubscribeEntityRemoved(OnPlayerSpawnedEvent);
    }

    private void UnsubscribeToEvents()
    {
        if (KillEvents != null)
        {
            KillEvents.UnsubscribeOwnerChanged(OnPlayerDiedEvent);
            KillEvents.UnsubscribeEntityRemoved(OnPlayerSpawnedEvent);
        }
    }

    private void OnPlayerDiedEvent(int senderId, int killerId)
    {
        if (!TargetChecker.IsPlayer(TargetType.Player, senderId))
        {
            currentPlayerKills++;
            // Example: with a stored best of 5, the sixth kill in this run makes the count 6,
            // which is saved at once and shown; counts up to 5 change nothing.
            if (currentPlayerKills > _practiceHighScorePrefs.GetValue())
            {
                // Player has a new personal best!
                _practiceHighScorePrefs.SetValue(currentPlayerKills);
                _practiceHighScorePrefs.Save();
                if (_hudPracticeHighScoreUpdater != null)
                {
                    _hudPracticeHighScoreUpdater.UpdateHighScore(currentPlayerKills);
                }
            }
        }
    }

    private void OnPlayerSpawnedEvent(int id)
    {
        bool playerHasJustSpawned = TargetChecker.IsPlayer(TargetType.Player, id);
        if (playerHasJustSpawned)
        {
            currentPlayerKills = 0;
        }
    }
}
