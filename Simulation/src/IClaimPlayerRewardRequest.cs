/// <summary>
/// Service request that answers with bool.
/// </summary>
internal interface IClaimPlayerRewardRequest : Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
