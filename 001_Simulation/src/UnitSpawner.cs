using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Starts the single-player battle's opponents: once its dependencies are in, it asks the
/// single-player service for the first AI robot, which the service then sends to be spawned. A
/// failed request shows the standard error window.
/// </summary>
internal sealed class UnitSpawner : IDependencyAware
{
    [Inject]
    internal IRelationFactory SinglePlayerRequests { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        SinglePlayerRequests.Create<IRequestMarker>().SetAnswer(new ServiceAnswer(OnFailed)).Execute();
    }

    void OnFailed(ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }
}
