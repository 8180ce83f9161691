/// <summary>
/// The single-player service's event registry the battle's opponents are spawned through.
/// </summary>
internal interface IDataProvider : IListenerFactory
{
}
