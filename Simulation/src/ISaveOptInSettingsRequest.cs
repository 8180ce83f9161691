/// <summary>
/// Service request that takes Dictionary&lt;string, object&gt; and answers when it is done.
/// </summary>
internal interface ISaveOptInSettingsRequest : Svelto.ServiceLayer.IServiceRequest<System.Collections.Generic.Dictionary<string, object>>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
