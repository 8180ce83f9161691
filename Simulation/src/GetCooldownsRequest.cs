/// <summary>
/// Service request that answers with Dictionary&lt;uint, uint&gt;.
/// </summary>
internal interface GetCooldownsRequest : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.Dictionary<uint, uint>>, Svelto.ServiceLayer.IServiceRequest
{
}
