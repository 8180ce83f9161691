/// <summary>
/// Service request that takes FrameCounters and answers with bool.
/// </summary>
internal interface PlacementSlot : Svelto.ServiceLayer.IServiceRequest<FrameCounters>, Svelto.ServiceLayer.IAnswerOnComplete<bool>, Svelto.ServiceLayer.IServiceRequest
{
}
