/// <summary>
/// Service request that answers with PackedDataTable.
/// </summary>
internal interface IRequestTask : Svelto.ServiceLayer.IAnswerOnComplete<PackedDataTable>, Svelto.ServiceLayer.IServiceRequest
{
}
