/// <summary>
/// Service request that answers with bool.
/// </summary>
internal interface IUploadCurrentStateRequest : Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
