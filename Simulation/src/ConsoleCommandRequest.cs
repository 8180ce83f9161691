/// <summary>
/// Service request that answers with CallerRoles.
/// </summary>
internal interface ConsoleCommandRequest : Svelto.ServiceLayer.IAnswerOnComplete<CallerRoles>, Svelto.ServiceLayer.IServiceRequest
{
}
