/// <summary>
/// A request factory injected under its own name.
/// </summary>
internal interface RequestFactory : Svelto.ServiceLayer.IServiceRequestFactory
{
}
