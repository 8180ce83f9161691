/// <summary>
/// Handler of a pushed event whose data is one value of the given type.
/// </summary>
internal interface IStringListener<T> : IEventHandler<T>, IEventHandler2
{
}
