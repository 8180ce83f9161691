/// <summary>
/// Service request that takes Dictionary&lt;uint, uint&gt; and answers with IndexMap.
/// </summary>
internal interface IItemCountsRequest : Svelto.ServiceLayer.IServiceRequest<System.Collections.Generic.Dictionary<uint, uint>>, Svelto.ServiceLayer.IAnswerOnComplete<IndexMap>, Svelto.ServiceLayer.IServiceRequest
{
}
