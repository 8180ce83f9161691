/// <summary>
/// A request factory injected under its own name.
/// </summary>
internal interface RequestFactoryProxy : Svelto.ServiceLayer.IServiceRequestFactory
{
}
