/// <summary>
/// The handler factory of the web services' events.
/// </summary>
internal interface AtaDependencyContainer : IHandlerFactory2
{
}
