/// <summary>
/// Service request that answers with Dictionary&lt;CubeTypeID, CubeInfo&gt;.
/// </summary>
internal interface ICubeTypesRequest : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.Dictionary<CubeTypeID, CubeInfo>>, Svelto.ServiceLayer.IServiceRequest
{
}
