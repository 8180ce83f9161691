/*
 * Service request with an Initialize step that completes with a string array.
 */
using Svelto.ServiceLayer;

internal interface IRequestMarker3 : Svelto.ServiceLayer.IAnswerOnComplete<string[]>, Svelto.ServiceLayer.IServiceRequest
{
    void Initialize();
}
