/// <summary>
/// A value container that hands out an IValueSource of T.
/// </summary>
internal interface IValueHolder<T> : IValueContainer
{
	IValueSource<T> GetValueSource();
}
