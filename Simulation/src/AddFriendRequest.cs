/// <summary>
/// Service request that takes string and answers with IList&lt;PayloadEnvelope&gt;.
/// </summary>
internal interface AddFriendRequest : Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.IList<PayloadEnvelope>>, Svelto.ServiceLayer.IServiceRequest
{
}
