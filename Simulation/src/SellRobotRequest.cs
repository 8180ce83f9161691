/// <summary>
/// Service request that takes uint and answers with uint.
/// </summary>
internal interface SellRobotRequest : Svelto.ServiceLayer.IServiceRequest<uint>, Svelto.ServiceLayer.IAnswerOnComplete<uint>, Svelto.ServiceLayer.IServiceRequest
{
}
