/// <summary>
/// The handler factory of the chat service's events.
/// </summary>
internal interface ContextInterface : IHandlerFactory2
{
}
