/// <summary>
/// The single-player service's event registry: events arriving on the single-player connection go
/// to the handlers made by the given factory.
/// </summary>
internal sealed class DataProvider : NetworkEventHandler, IDataProvider
{
    public DataProvider(IDataSource handlerFactory)
        : base(handlerFactory, ConnectionService.GetInstance().GetConnection())
    {
    }
}
