/// <summary>
/// Supplies an ActionHandler to callers through GetHandler.
/// </summary>
internal interface IHandlerProvider
{
	ActionHandler GetHandler();
}
