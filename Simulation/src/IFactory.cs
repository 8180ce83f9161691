/// <summary>
/// Creates a T, which must be an IListenerFactory.
/// </summary>
internal interface IFactory<T> where T : IListenerFactory
{
	T Create();
}
