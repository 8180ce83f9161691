/// <summary>
/// Service request that answers with Dictionary&lt;uint, VersionedName2&gt;.
/// </summary>
internal interface IInventoryAnswer : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.Dictionary<uint, VersionedName2>>, Svelto.ServiceLayer.IServiceRequest
{
}
