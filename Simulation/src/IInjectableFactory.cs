/// <summary>
/// Makes the single-player service's event registry.
/// </summary>
internal interface IInjectableFactory : IFactory<IDataProvider>
{
}
