/// <summary>
/// A request factory injected under its own name.
/// </summary>
internal interface LocalServiceFactory : Svelto.ServiceLayer.IServiceRequestFactory
{
}
