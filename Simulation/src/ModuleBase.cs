/// <summary>
/// The handler factory of the social service's events (friends and platoons).
/// </summary>
internal interface ModuleBase : IHandlerFactory2
{
}
