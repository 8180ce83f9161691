/// <summary>
/// Service request that answers with RobotStatusAnswer.
/// </summary>
internal interface IStatusRequest : Svelto.ServiceLayer.IAnswerOnComplete<RobotStatusAnswer>, Svelto.ServiceLayer.IServiceRequest
{
}
