/// <summary>
/// Service request that answers with string.
/// </summary>
internal interface CubeDataRequest2 : Svelto.ServiceLayer.IAnswerOnComplete<string>, Svelto.ServiceLayer.IServiceRequest
{
}
