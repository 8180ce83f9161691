/// <summary>
/// Service request that takes ulong and answers when it is done.
/// </summary>
internal interface IServiceMarker : Svelto.ServiceLayer.IServiceRequest<ulong>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
}
