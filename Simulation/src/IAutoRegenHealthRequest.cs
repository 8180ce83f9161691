/// <summary>
/// Service request that answers with AutoRegenHealthSettingsData.
/// </summary>
internal interface IAutoRegenHealthRequest : Svelto.ServiceLayer.IAnswerOnComplete<AutoRegenHealthSettingsData>, Svelto.ServiceLayer.IServiceRequest
{
}
