/// <summary>
/// Service request that answers with RequestOptions.
/// </summary>
internal interface axx : Svelto.ServiceLayer.IAnswerOnComplete<RequestOptions>, Svelto.ServiceLayer.IServiceRequest
{
}
