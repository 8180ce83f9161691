/// <summary>
/// The handler factory of the web services' events. No web-services event has a handler class in
/// the game, so it registers no relation.
/// </summary>
internal sealed class AtaContainer : ListenerFactoryBase, AtaDependencyContainer
{
}
