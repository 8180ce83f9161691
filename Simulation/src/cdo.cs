/// <summary>
/// Service request that answers with the fusion towers' data.
/// </summary>
internal interface cdo : Svelto.ServiceLayer.IAnswerOnComplete<FusionTowersData>, Svelto.ServiceLayer.IServiceRequest
{
}
