/// <summary>
/// Service request that takes string and answers with Party.
/// </summary>
internal interface ICachedProfileRequest : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<Party>, Svelto.ServiceLayer.IServiceRequest
{
}
