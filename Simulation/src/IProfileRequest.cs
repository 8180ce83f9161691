/// <summary>
/// Service request that answers with Party.
/// </summary>
internal interface IProfileRequest : Svelto.ServiceLayer.IAnswerOnComplete<Party>, Svelto.ServiceLayer.IServiceRequest
{
}
