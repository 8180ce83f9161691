/// <summary>
/// Service request that takes MachineRequestData and answers with EntryCollection.
/// </summary>
internal interface MachineServiceRequest : Svelto.ServiceLayer.IServiceRequest<MachineRequestData>, Svelto.ServiceLayer.IAnswerOnComplete<EntryCollection>, Svelto.ServiceLayer.IServiceRequest
{
}
