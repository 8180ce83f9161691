/// <summary>
/// Service request that answers with StateFlags.
/// </summary>
internal interface RewardDataRequest : Svelto.ServiceLayer.IAnswerOnComplete<StateFlags>, Svelto.ServiceLayer.IServiceRequest
{
}
