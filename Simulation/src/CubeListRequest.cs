/// <summary>
/// Service request that answers with IList&lt;string&gt;.
/// </summary>
internal interface CubeListRequest : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.IList<string>>, Svelto.ServiceLayer.IServiceRequest
{
}
