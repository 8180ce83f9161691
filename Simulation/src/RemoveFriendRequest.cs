/// <summary>
/// Service request that takes string and answers with IList&lt;PayloadEnvelope&gt;.
/// </summary>
internal interface RemoveFriendRequest : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.IList<PayloadEnvelope>>, Svelto.ServiceLayer.IServiceRequest
{
}
