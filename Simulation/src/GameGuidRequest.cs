/// <summary>
/// Service request that answers with Dictionary&lt;string, string&gt;.
/// </summary>
internal interface GameGuidRequest : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.Dictionary<string, string>>, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.ITask
{
}
