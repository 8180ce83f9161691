/// <summary>
/// Service request that answers with PowerBarSettingsData.
/// </summary>
internal interface IPowerBarSettingsRequest : Svelto.ServiceLayer.IAnswerOnComplete<PowerBarSettingsData>, Svelto.ServiceLayer.IServiceRequest
{
}
