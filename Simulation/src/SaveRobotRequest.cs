/// <summary>
/// Service request that takes SaveRobotArgs and answers with IdTimestamp.
/// </summary>
internal interface SaveRobotRequest : Svelto.ServiceLayer.IServiceRequest<SaveRobotArgs>, Svelto.ServiceLayer.IAnswerOnComplete<IdTimestamp>, Svelto.ServiceLayer.IServiceRequest
{
}
