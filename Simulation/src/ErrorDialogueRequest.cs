/// <summary>
/// Service request that answers with StatusResult.
/// </summary>
internal interface ErrorDialogueRequest : Svelto.ServiceLayer.IAnswerOnComplete<StatusResult>, Svelto.ServiceLayer.IServiceRequest
{
}
