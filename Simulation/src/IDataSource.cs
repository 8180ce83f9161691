/// <summary>
/// The handler factory of the single-player service's events.
/// </summary>
internal interface IDataSource : IHandlerFactory2
{
}
