/// <summary>
/// Service request that answers with SemanticVersion.
/// </summary>
internal interface IServiceAnswerable : Svelto.ServiceLayer.IAnswerOnComplete<SemanticVersion>, Svelto.ServiceLayer.IServiceRequest
{
}
