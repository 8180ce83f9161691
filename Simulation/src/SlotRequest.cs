/// <summary>
/// Service request that answers with ConfigFlags.
/// </summary>
internal interface SlotRequest : Svelto.ServiceLayer.IAnswerOnComplete<ConfigFlags>, Svelto.ServiceLayer.IServiceRequest
{
}
