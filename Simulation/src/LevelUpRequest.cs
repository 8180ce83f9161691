/// <summary>
/// Service request that answers with List&lt;LevelUpData&gt;.
/// </summary>
internal interface LevelUpRequest : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.List<LevelUpData>>, Svelto.ServiceLayer.IServiceRequest
{
}
