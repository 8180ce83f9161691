/// <summary>
/// Service request that takes IdHolder and answers with IdHolder.
/// </summary>
internal interface GarageSelectRequest : Svelto.ServiceLayer.IServiceRequest<IdHolder>, Svelto.ServiceLayer.IAnswerOnComplete<IdHolder>, Svelto.ServiceLayer.IServiceRequest
{
}
