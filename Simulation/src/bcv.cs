/// <summary>
/// Handler of a pushed event that carries no data of its own: it completes with an empty text.
/// </summary>
internal interface bcv : IEventHandler<string>, IEventHandler2
{
}
