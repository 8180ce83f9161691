/// <summary>
/// Service request that answers with ItemGroupTable.
/// </summary>
internal interface IRequestWithAnswer : Svelto.ServiceLayer.IAnswerOnComplete<ItemGroupTable>, Svelto.ServiceLayer.IServiceRequest
{
}
