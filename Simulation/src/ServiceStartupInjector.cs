/*
 * Once its dependencies are injected, subscribes to the quit notifier so that
 * AnalyticsTracker.TrackPlainEvent runs when a quit is signalled.
 */
using Svelto.IoC;

internal sealed class ServiceStartupInjector : IDependencyAware
{
    public ServiceStartupInjector()
    {
    }

    [Inject]
    public QuitNotifier ServiceLocator { private get; set; }

    public void OnDependenciesInjected()
    {
        ServiceLocator.SubscribeQuit(() => AnalyticsTracker.TrackPlainEvent());
    }
}
