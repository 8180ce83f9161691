/// <summary>
/// Service request that takes VersionedLabel and answers with string.
/// </summary>
internal interface RenameSlotRequest : Svelto.ServiceLayer.IServiceRequest<VersionedLabel>, Svelto.ServiceLayer.IAnswerOnComplete<string>, Svelto.ServiceLayer.IServiceRequest
{
}
