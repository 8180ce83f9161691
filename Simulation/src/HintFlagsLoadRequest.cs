/// <summary>
/// Service request that answers with List&lt;byte&gt;.
/// </summary>
internal interface HintFlagsLoadRequest : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.List<byte>>, Svelto.ServiceLayer.IServiceRequest
{
}
