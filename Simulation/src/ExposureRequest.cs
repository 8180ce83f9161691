/// <summary>
/// Service request that takes float and answers with bool.
/// </summary>
internal interface ExposureRequest : Svelto.ServiceLayer.IServiceRequest<float>, Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
