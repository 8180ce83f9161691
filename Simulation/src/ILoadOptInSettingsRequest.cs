/// <summary>
/// Service request that answers with Dictionary&lt;string, object&gt;.
/// </summary>
internal interface ILoadOptInSettingsRequest : Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.Dictionary<string, object>>, Svelto.ServiceLayer.IServiceRequest
{
}
