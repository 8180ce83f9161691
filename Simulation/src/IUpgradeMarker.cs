/// <summary>
/// Service request that takes OptionsData and answers with bool.
/// </summary>
internal interface IUpgradeMarker : Svelto.ServiceLayer.IServiceRequest<OptionsData>, Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
