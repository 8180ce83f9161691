/// <summary>
/// A request factory injected under its own name.
/// </summary>
internal interface IRelationFactory : Svelto.ServiceLayer.IServiceRequestFactory
{
}
