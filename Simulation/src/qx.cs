/// <summary>
/// Handler of pushed event 6: it completes with an empty text.
/// </summary>
internal interface qx : IEventHandler<string>, IEventHandler2
{
}
