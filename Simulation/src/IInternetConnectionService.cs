/// <summary>
/// Handler of the data-integrity event: the message to show.
/// </summary>
internal interface IInternetConnectionService : IEventHandler<string>, IEventHandler2
{
}
