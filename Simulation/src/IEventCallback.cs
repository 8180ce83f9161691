/// <summary>
/// A network task's handler of the one result it reports.
/// </summary>
internal interface IEventCallback<T> : IEventHandler<T>
{
}
