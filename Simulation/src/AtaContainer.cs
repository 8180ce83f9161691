/// <summary>
/// The handler factory of the web services' events: the maintenance-mode message.
/// </summary>
internal sealed class AtaContainer : ListenerFactoryBase, AtaDependencyContainer
{
    public AtaContainer()
    {
        RegisterRelation<IInternetConnectionService, MaintenanceModeEventHandler, string>();
    }
}
