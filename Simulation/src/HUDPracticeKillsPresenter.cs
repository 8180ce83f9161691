/*
 * Counts the player's kills in the current life and writes every change to a registered view. It
 * subscribes to the event hub once injection completes and unsubscribes on framework destruction.
 * Owner-changed events reset the count when the player is the sender and add one otherwise;
 * entity-removed events for the player also reset it. The count is held here, so a view that
 * registers later starts from the current value.
 */
using Svelto.Context;
using Svelto.IoC;

public sealed class HUDPracticeKillsPresenter : IDependencyAware, IWaitForFrameworkDestruction
{
    private int currentPlayerKills;
    private HUDPracticeKillsUpdater _hudPracticeKillsUpdater;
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

    void IDependencyAware.OnDependenciesInjected()
    {
        SubscribeToEvents();
        currentPlayerKills = 0;
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        UnsubscribeToEvents();
    }

    public void RegisterView(HUDPracticeKillsUpdater view)
    {
        _hudPracticeKillsUpdater = view;
        _hudPracticeKillsUpdater.Show();
        // A view registering mid-run shows the current count, not zero.
        _hudPracticeKillsUpdater.UpdateKillsValue(currentPlayerKills);
    }

    public void UnregisterView()
    {
        // Only drops the reference; the view's visibility is left as it is.
        _hudPracticeKillsUpdater = null;
    }

    private void SubscribeToEvents()
    {
        KillEvents.SubscribeEntityRemoved(OnPlayerSpawnedEvent);
        KillEvents.SubscribeOwnerChanged(OnPlayerDiedEvent);
    }

    private void UnsubscribeToEvents()
    {
        if (KillEvents != null)
        {
            KillEvents.UnsubscribeEntityRemoved(OnPlayerSpawnedEvent);
            KillEvents.UnsubscribeOwnerChanged(OnPlayerDiedEvent);
        }
    }

    private void OnPlayerSpawnedEvent(int id)
    {
        if (TargetChecker.IsPlayer(TargetType.Player, id))
        {
            // Case for: When killed, respawned, and then killed again, without enemies scoring kills in between
            currentPlayerKills = 0;
            if (_hudPracticeKillsUpdater != null)
            {
                _hudPracticeKillsUpdater.UpdateKillsValue(currentPlayerKills);
            }
        }
    }

    private void OnPlayerDiedEvent(int senderId, int killerId)
    {
        // Example: after 3 kills, the player as sender resets the shown count to 0, while any
        // other sender makes it 4.
        if (TargetChecker.IsPlayer(TargetType.Player, senderId))
        {
            // Player has died
            currentPlayerKills = 0;
            if (_hudPracticeKillsUpdater != null)
            {
                _hudPracticeKillsUpdater.UpdateKillsValue(currentPlayerKills);
            }
        }
        else
        {
            // Enemy player has been killed
            currentPlayerKills++;
            if (_hudPracticeKillsUpdater != null)
            {
                _hudPracticeKillsUpdater.UpdateKillsValue(currentPlayerKills);
            }
        }
    }
}
