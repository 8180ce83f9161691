/// <summary>
/// Service request that takes Dictionary&lt;string, string&gt; and answers when it is done.
/// </summary>
internal interface MetadataRequest : Svelto.ServiceLayer.IServiceRequest<System.Collections.Generic.Dictionary<string, string>>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
