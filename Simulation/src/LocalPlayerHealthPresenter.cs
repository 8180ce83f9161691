using Svelto.Context;
using Svelto.IoC;

/// <summary>
/// Routes health events for the local player to the health bar view.
/// </summary>
internal sealed class LocalPlayerHealthPresenter : IDependencyAware, IWaitForFrameworkDestruction
{
    private Simulation.LocalPlayerHealthBarView localPlayerHealthBar;

    private TargetRegistry targetLookup;

    private CubeCountTracker healthEvents;

    void IDependencyAware.OnDependenciesInjected()
    {
        HealthEvents.AddCountListener(new System.Action<int, uint>(HandleFullHealth));
        HealthEvents.AddTargetListener(new System.Action<int, TargetType, int, float>(HandleHealthDelta));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Removal passes new delegates, which match the added ones by method and target.
        HealthEvents.RemoveCountListener(new System.Action<int, uint>(HandleFullHealth));
        HealthEvents.RemoveTargetListener(new System.Action<int, TargetType, int, float>(HandleHealthDelta));
    }

    [Inject]
    internal TargetRegistry TargetLookup
    {
        private get { return targetLookup; }
        set { targetLookup = value; }
    }

    [Inject]
    internal CubeCountTracker HealthEvents
    {
        private get { return healthEvents; }
        set { healthEvents = value; }
    }

    public void SetView(Simulation.LocalPlayerHealthBarView view)
    {
        localPlayerHealthBar = view;
    }

    public void ClearView(Simulation.LocalPlayerHealthBarView view)
    {
        localPlayerHealthBar = null;
    }

    private void HandleHealthDelta(int id, TargetType targetType, int playerId, float health)
    {
        // The bar must be set through SetView before events arrive, since it is not null-checked.
        if (TargetLookup.IsPlayer(TargetType.Player, playerId))
        {
            localPlayerHealthBar.UpdateHealth(health);
        }
    }

    private void HandleFullHealth(int id, uint deltaTime)
    {
        if (TargetLookup.IsPlayer(TargetType.Player, id))
        {
            localPlayerHealthBar.InitializeHealth();
        }
    }
}
