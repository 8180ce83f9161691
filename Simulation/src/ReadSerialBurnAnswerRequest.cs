/// <summary>
/// Service request that answers with ItemCountTable.
/// </summary>
internal interface ReadSerialBurnAnswerRequest : Svelto.ServiceLayer.IAnswerOnComplete<ItemCountTable>, Svelto.ServiceLayer.IServiceRequest
{
}
