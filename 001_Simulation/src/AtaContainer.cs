/// <summary>
/// The handler factory of the web services' events: the data-integrity message.
/// </summary>
internal sealed class AtaContainer : ListenerFactoryBase, AtaDependencyContainer
{
    public AtaContainer()
    {
        RegisterRelation<IInternetConnectionService, DataIntegrityEventHandler>();
    }
}
