/// <summary>
/// Service request that answers with Dictionary&lt;uint, OverclockerLevelData&gt;.
/// </summary>
internal interface IOverclockerLevelsRequest : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.Dictionary<uint, OverclockerLevelData>>, Svelto.ServiceLayer.IServiceRequest
{
}
