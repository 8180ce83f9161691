/// <summary>
/// A request factory injected under its own name.
/// </summary>
internal interface ServiceRequestProvider : Svelto.ServiceLayer.IServiceRequestFactory
{
}
