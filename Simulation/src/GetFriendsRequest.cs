/*
 * Service request with an Initialize step that completes with an IList of PayloadEnvelope.
 */
using Svelto.ServiceLayer;

internal interface GetFriendsRequest : global::Svelto.ServiceLayer.IAnswerOnComplete<global::System.Collections.Generic.IList<PayloadEnvelope>>, global::Svelto.ServiceLayer.IServiceRequest
{
    void Initialize();
}
